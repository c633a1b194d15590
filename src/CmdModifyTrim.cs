/*
 * Runs the library trim command on the previous selection set and handles its input and prompts.
 * Execute returns false without trimming when the set is empty. While a selection is in progress,
 * typed input goes to SelectParameterDispose; otherwise it is posted to the drawing control as a
 * command string.
 */
using VDrawI5;

namespace BELSAZO.CAD.Command
{
	public class CmdModifyTrim : AbstractModifyCmd
	{
		public CmdModifyTrim()
		{
			this.strID = "Trim";
		}

		public override bool Execute() //执行一次
		{
			vdSelection ss = this.axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");

			if (ss.Count == 0)
				return false;

			//执行裁剪命令
			return this.axvdpro.CommandAction.CmdTrim(ss, "USER");
		}

		public override void InputDispose(string strIn)
		{
			if (bSelect)
			{
				SelectParameterDispose(strIn);
				return;
			}

			// The switch has only a default case, so input is posted the same way at every step.
			switch (nStep)
			{
				default:
			
				this.axvdpro.PostCommandString(strIn);
				break;
			}

		}

		public override string ConvertPrompt(string strPrompt)
		{
			string strTemp = string.Empty;
			switch (strPrompt)
			{
				case "Select entities:":
					strTemp = stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}");     //选择对象：
					break;
				case "Window select:":
					strTemp = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");  //窗口选择：
					break;
				case "Select vdCurve to Trim:":
					strTemp = stringParserService.Parse("${res:CMD.Prompt.Trim.Select entity to trim}");  //选择待裁剪的边界：
					// nStep becomes 1 once the trim prompt appears.
					nStep = 1;
					break;
				
				// Any other prompt shows the default command prompt.
				default:
					strTemp = stringParserService.Parse("${res:CMD.Prompt.Default}");  // 命令：
					break;

			}

			return strTemp;
		}
	}
}
