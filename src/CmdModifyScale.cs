/*
 * Scales the entities of the previous selection set using the control's built-in scale command,
 * which asks for a base point and then a scale factor. The inherited PreExecute fills the set by
 * selection when it is empty. ConvertPrompt maps selection and scale prompts to resource text and
 * records the step in nStep. InputDispose uses that step to check typed input.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using BELSAZO.DrawLib;
using VDrawI5;
using BELSAZO.CAD.Property;
using BELSAZO.CAD;
using BELSAZO.Common;
using BELSAZO.CAD.Command;
using BELSAZO.CAD.Gui;


namespace BELSAZO.CAD.Command
{
	public class CmdModifyScale: AbstractModifyCmd
	{
		public CmdModifyScale()
		{
			this.strID = "Scale";
		}	

        public override bool Execute()
        {
            // Note:整体比例缩放
            vdSelection previous_set = axvdpro.ActiveDocument.Selections.FindName(
                "VDRAW_PREVIOUS_SELSET");
            // If the set is still empty after selection, the command ends with false and nothing
            // is scaled.
            if (previous_set.Count == 0)
            {
                return false;
            }
            // The command's result is whatever CmdScale returns for the selected set.
            return axvdpro.CommandAction.CmdScale(previous_set, "USER", "USER");
        }

		#region Override Methods 
		
		public override void InputDispose(string strIn)
		{
            if (AbstractDrawCmd.bSelect)
            {
                SelectParameterDispose(strIn);
                return;
            }
            // Note:基点－距离
            if (1 == nStep)
            {
                // Step 1 (base point) requires a point; anything else shows the invalid-point
                // message and is dropped.
                string check0 = @"Position";
                int check = this.CheckRegEx(strIn, check0);
                if (check < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    return;
                }
            }
            else if (2 == nStep)
            {
                // Step 2 (scale factor) tries the "Double" check first and falls back to
                // "Position", so either a number or a second point is accepted.
                string check0 = @"Double";
                int check = this.CheckRegEx(strIn, check0);
                if (check < 1)
                {
                    check0 = @"Position";
                    check = this.CheckRegEx(strIn, check0);
                    if (check < 1)
                    {
                        // This message names both accepted forms, unlike the plain invalid-point
                        // message used at step 1.
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Numerical Distance Or The Second Point}") + "\n");
                        return;
                    }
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
                case "Base Point:":
                    strPrompt1 = stringParserService.Parse("${res:CMD.Prompt.Scale.Base point}");
                    nStep = 1;
                    break;
                case "Scale Factor:":
                    strPrompt1 = stringParserService.Parse("${res:CMD.Prompt.Scale.Factor}");
                    nStep = 2;
                    break;
                default:
                    // Unlisted prompts show the generic default text and leave nStep unchanged.
                    strPrompt1 = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strPrompt1;
        }

		#endregion		
	}
}
