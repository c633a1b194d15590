/*
 * Rotates the entities in the previous selection set through the drawing control's own rotate
 * command, with the base point and angle supplied interactively. Execute does nothing and returns
 * false when that set is empty. ConvertPrompt localizes each English prompt and sets nStep to 1
 * for the base point and 2 for the angle. InputDispose checks typed text against that step, and
 * while bSelect is set it hands input to SelectParameterDispose instead.
 */
using VDrawI5;
using BELSAZO.CAD.Gui;
using AxVDrawLib5;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// Summary description for CmdModifyRotate. 
	/// </summary>
	public class CmdModifyRotate : AbstractModifyCmd
	{
		/// <summary>
		/// 必须
		/// </summary>
		public CmdModifyRotate( )
		{
			strID = "Rotate";
		}

		/// <summary>
		/// 必须
		/// </summary>
        public override bool Execute()
        {
            // The set is looked up by name and assumed to exist; only its count is checked.
            vdSelection svr = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            if (svr.Count == 0)
            {
                return false;
            }
            // "USER" for both arguments leaves the base point and the angle to be entered by the
            // user.
            return axvdpro.CommandAction.CmdRotate(svr, "USER", "USER"); 
		}

        #region 数据输入

        public override void InputDispose(string strIn)
        {
            // While the base class is still in selection mode, the rotate checks below are skipped
            // entirely.
            if (bSelect == true)
            {
                SelectParameterDispose(strIn);
                return;
            }
            
            if (1 == nStep)
            {
                string strPattern = "Position";
                int nCheck = CheckRegEx(strIn, strPattern);
                if (nCheck < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}")+"\n");
                    return;
                }
            }
            else if (2 == nStep)
            {
                // At step 2 a number is tried first as an angle, and then a position is accepted
                // as a second point.
                string strPattern = "Double";
                int nCheck = CheckRegEx(strIn, strPattern);
                if (nCheck < 1)
                {
                    strPattern = "Position";
                    nCheck = CheckRegEx(strIn, strPattern);
                    if (nCheck < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Angle Or The Second Point}")+"\n");
                        return;
                    }
                }
            }
            axvdpro.PostCommandString(strIn);
        }

        #endregion

		#region AbstractDrawCmd 实现


        public override string ConvertPrompt(string strPrompt)
        {
            string strTemp = string.Empty;
            switch (strPrompt)
            {
                // The selection prompts leave nStep unchanged, so input during selection is not
                // checked as base point or angle.
                case "Select entities:":
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}");
                    break;
                case "Window select:":
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
                case "Base Point:":
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.Rotation.Base point}");
                    nStep = 1;
                    break;
                case "Rotation:":
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.Rotation.Angle}");
                    nStep = 2;
                    break;
                default:
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strTemp;
        }

		#endregion
	} //CmdModifyRotate end
}
