/*
 * Hands line drawing to the control's built-in command named by strID and only adapts its prompts
 * and typed input. ConvertPrompt translates the three known prompts and counts each one in nStep.
 */
using System;

using VDrawI5;
using BELSAZO.DrawLib;
using BELSAZO.CAD.Gui;

namespace BELSAZO.CAD.Command
{
    public class CmdDrawLine2 : AbstractDrawCmd
    {
        ////////////////////////////////////////////////////////////////////
        //
        //        Line   dynamic
        //

        public CmdDrawLine2()
        {
            this.strID = "Line2";
        }

        public override bool Execute()
        {
            return CmdMgr.Instance.DefaultVDrawCmd(strID);
        }

        public override string ConvertPrompt(string strPrompt)
        {
            string strConvert = string.Empty;

            switch(strPrompt)
            {
                case "First point:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Line.First point}");
                    ++nStep;
                    break;
                case "Second point:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Line.Second point}");
                    ++nStep;
                    break;
                case "Line next point:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Line.Line next point}");
                    ++nStep;
                    break;
                default:
                    break;
            }

            return strConvert;
        }

        public override void InputDispose(string strIn)
        {
            // Once at least one known prompt has been translated, typing u in any case sends Esc
            // to the built-in command instead of posting the text. Any other text, and u before
            // the first prompt, is posted to the control unchanged.
            if (nStep > 0 && "u" == strIn.ToLower())
            {
                CmdMgr.Instance.DefaultVDrawCmd("Esc");
            }
            else
            {
                axvdpro.PostCommandString(strIn);
            }
        }

    }
}
