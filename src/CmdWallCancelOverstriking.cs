/*
 * Sets the line weight of the selected wall borders to the value -1. Execute takes the previous
 * selection set, or prompts for one when it is empty, clears the highlights, then sets each line
 * weight and invalidates the entity for redraw. Initialize clears the highlight of whatever is in
 * the previous set and then empties it before base initialisation. Typed input goes to the
 * selection handler while selecting and is otherwise posted as a command string.
 */
using VDrawI5;
using BELSAZO.CAD.Gui;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// [墙命令][墙类型][取消墙边线加粗]
	/// 
	/// </summary>

	class CmdWallCancelOverstriking : AbstractWallSelect
	{
		public CmdWallCancelOverstriking()
		{
			this.strID = "QUXJC";
		}

		public override bool Execute()
		{
            vdSelection ss = this.axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");

            if (ss.Count == 0 && !Select())
            {
                return false;
            }

            foreach (vdFigure shape in ss)
            {
                shape.HighLight = VdConstHighLight.VD_NODEHIGHLIGHT;
            }

            // Checked again after Select, so a set that is still empty returns false.
            if (ss.Count == 0)
            {
                return false;
            }

            foreach (vdFigure fig in ss)
            {
                fig.LineWeight = (VdConstLineWeight)(-1);
                // Invalidate makes the new line weight show on screen.
                fig.Invalidate();
            }
            return true;
		}

		public override void InputDispose(string strIn)
		{
			if (bSelect)
			{
				SelectParameterDispose(strIn);
				return;
			}

			this.axvdpro.PostCommandString(strIn);

		}


		public override void Initialize()
		{
			vdSelection ss = this.axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
			foreach (vdFigure shape in ss)
			{
				shape.HighLight = VdConstHighLight.VD_NODEHIGHLIGHT;
                shape.Invalidate();
			}
			// Emptying the set makes a following Execute find a count of 0 and call Select.
			ss.RemoveAll();

			base.Initialize();
		}

		public override string ConvertPrompt(string strPrompt)
		{
			string strTemp = string.Empty;
			switch (strPrompt)
			{
				// Selection prompts are replaced with resource text; any other prompt shows the
				// default command prompt.
				case "Select entities:":
					strTemp = stringParserService.Parse("${res:CMD.Prompt.Axis.Select WallBorder}");     //选择需要取消加粗的墙边线：
					break;
				case "Window select:":
					strTemp = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");  //窗口选择：
					break;
				default:
					strTemp = stringParserService.Parse("${res:CMD.Prompt.Default}");  // 命令：
					break;
			}

			return strTemp;
		}
	}
}
