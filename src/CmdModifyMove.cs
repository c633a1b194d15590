/*
 * Moves the entities of the previous selection set using the control's built-in move command,
 * which asks for a from point and a to point. The inherited PreExecute fills the set by selection
 * when it is empty. ConvertPrompt maps selection and move prompts to resource text and records the
 * step in nStep. InputDispose uses that step to reject typed input that is not a point.
 */
using System.Windows.Forms;
using BELSAZO.DrawLib;
using VDrawI5;
using BELSAZO.CAD;
using BELSAZO.Common;
using BELSAZO.CAD.Gui;


namespace BELSAZO.CAD.Command
{
	public class CmdModifyMove: AbstractModifyCmd
	{
		public CmdModifyMove()
		{
			this.strID = "Move";
		}

        public override bool Execute()
        {
            // Note:整体移动
            vdSelection previous_set = axvdpro.ActiveDocument.Selections.FindName(
                "VDRAW_PREVIOUS_SELSET");
            // If the set is still empty after selection, the command ends with false and nothing
            // moves.
            if (previous_set.Count == 0)
            {
                return false;
            }
            // The command's result is whatever CmdMove returns for the selected set.
            return axvdpro.CommandAction.CmdMove(previous_set, "USER", "USER");

        }  

		#region Override Methods 

		public override void InputDispose(string strIn)
		{
            if (AbstractDrawCmd.bSelect)
            {
                SelectParameterDispose(strIn);
                return;
            }
            // Note:基点－留空－终点
            if (1 == nStep || 2 == nStep)
            {
                // Steps 1 (from point) and 2 (to point) require a point. Input at any other step
                // is posted without this check.
                string check0 = @"Position";
                int check = this.CheckRegEx(strIn, check0);
                if (check < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    return;
                }
            }
			axvdpro.PostCommandString(strIn);
		}

        public override string ConvertPrompt(string strPrompt)
        {
            string strPrompt1 = string.Empty;
            switch (strPrompt)
            {
                case "Select entities:":
                    strPrompt1 = stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}");
                    break;
                case "Window select:":
                    strPrompt1 = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
                case "From Point:":
                    strPrompt1 = stringParserService.Parse("${res:CMD.Prompt.Move.From point}");
                    nStep = 1;
                    break;
                case "To Point:":
                    strPrompt1 = stringParserService.Parse("${res:CMD.Prompt.Move.To point}");
                    nStep = 2;
                    break;
                // Unlisted prompts show the generic default text and leave nStep unchanged.
                default:
                    strPrompt1 = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strPrompt1;
        }
		#endregion	
	}
}
