/*
 * Mirrors the entities already in the control's previous selection set by handing them to the
 * control's mirror command, then relays the user's typed answers to it. ConvertPrompt recognizes
 * each mirror prompt and records the step in nStep. InputDispose uses that step to check points at
 * steps 1 and 2 and the yes/no answer at step 3 before posting the input.
 */
using System;
using System.Drawing;
using BELSAZO.CAD.Command;
using BELSAZO.CAD;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// mirror镜像实体
	/// </summary>
	public class CmdModifyMirror : AbstractModifyCmd
	{
        bool bErase;
        public CmdModifyMirror()
        {
            this.strID = "Mirror";
        }

        public override bool Execute()
        {
            VDrawI5.vdSelection vds = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");

            // With nothing preselected the command ends with false at once, without asking for a
            // selection.
            if (vds.Count == 0)
            {
                return false;
            }

            return axvdpro.CommandAction.CmdMirror(vds, "USER", "USER", "USER");
        }

        public override void InputDispose(string strIn)
        {
            // While the shared selection flag is set, input belongs to the selection stage and
            // goes to SelectParameterDispose.
            if (AbstractDrawCmd.bSelect)
            {
                SelectParameterDispose(strIn);
            }
            else
            {
                if (1 == this.nStep || 2 == this.nStep)
                {
                    string strExp = "Position";
                    int nRslt = CheckRegEx(strIn, strExp);
                    // Input that is not a position is reported as an invalid point and not posted.
                    if (nRslt < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }
                }
                else if (3 == this.nStep)
                {
                    // An empty answer takes its default from bErase, which ConvertPrompt sets to
                    // false, so it becomes "n" and is posted as "y". Typing "Y" likewise posts
                    // "n".
                    if (string.Empty == strIn)
                    {
                            if (bErase == true)
                            {
                                strIn = "y";
                            }
                            else
                            {
                                strIn = "n";
                            }
                    }
                    else if (strIn.ToLower() != "n" && strIn.ToLower() != "y")
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Parameter}") + "\n");
                        return;
                    }
                    // The control asks whether to keep the sources, so the erase answer is turned round.
                    strIn = strIn.ToLower() == "y" ? "n" : "y";
                }

                axvdpro.PostCommandString(strIn);
            }
        }

        public override string ConvertPrompt(string strPrompt)
        {
            string strPmt = string.Empty;
            switch (strPrompt)
            {
                case "Select entities:":
                    strPmt = stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}");
                    break;
                case "Window select:":
                    strPmt = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
                case "First Point Of Mirror Line:":
                    strPmt = stringParserService.Parse("${res:CMD.Prompt.Mirror.First point}");
                    // The step recorded here is what InputDispose checks for the next typed input.
                    this.nStep = 1;
                    break;
                case "Second Point Of Mirror Line:":
                    strPmt = stringParserService.Parse("${res:CMD.Prompt.Mirror.Second point}");
                    this.nStep = 2;
                    break;
                case "keep Source Objects ? Yes/No":
                    strPmt = stringParserService.Parse("${res:CMD.Prompt.Mirror.Delete source No}");
                    // The erase default is reset to false each time the keep-source prompt
                    // appears.
                    this.bErase = false;
                    this.nStep = 3;
                    break;
                // Any other prompt gets the generic default text.
                default:
                    strPmt = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strPmt;
        }
	}
}
