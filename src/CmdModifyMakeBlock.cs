/*
 * Turns the previous selection set into a block through CmdMakeBlock with "USER" for both names,
 * and refuses when that set is empty. While the command runs, ConvertPrompt maps its prompts to
 * resource strings and moves to step 1 when the insertion point is asked for. InputDispose then
 * requires step-1 input to pass CheckRegEx against "Position" before posting it, and it hands
 * input to SelectParameterDispose while selecting.
 */
using AxVDrawLib5;
using VDrawI5;
using System.Drawing;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    ///<title type="Data.Class">将已选择的图元制作为块</title>
    /// </summary>
    public class CmdModifyMakeBlock : AbstractModifyCmd
    {
        public CmdModifyMakeBlock()
        {
            strID = "bbbbb1";
        }

        public override bool Execute()
        {
            // 选前选择集,为空返回
            vdSelection selSet = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            // An empty previous selection ends the command with false before any block is made.
            if (selSet.Count == 0)
            {
                return false;
            }

            return axvdpro.CommandAction.CmdMakeBlock("USER", "USER", selSet);
        }

        public override void InputDispose(string strIn)
        {
            if (bSelect)
            {
                this.SelectParameterDispose(strIn);
                return;
            }
            else if (1 == nStep)
            {
                string strinputPoint = "Position";
                int instatus = CheckRegEx(strIn, strinputPoint);
                // A result below 1 shows the invalid-point message, and the input is not posted.
                if (instatus < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    return;
                }
            }

            axvdpro.PostCommandString(strIn);
        }

        /// <summary>
        /// 转化提示词
        /// </summary>
        /// <param name="strPrompt"></param>
        /// <returns></returns>
        public override string ConvertPrompt(string strPrompt)
        {
            string strNewPrompt = string.Empty;
            switch (strPrompt)
            {
                case "Block Name:":
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.MakeBlock.Block name}");
                    break;
                case "Insertion Point:":
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.MakeBlock.Insertion point}");
                    // Step 1 starts here, so the point check in InputDispose applies only after
                    // this prompt has been shown.
                    nStep = 1;
                    break;
                case "Select entities:":
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}");
                    break;
                case "Window select:":
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;

                // Every unlisted prompt shows the default resource text.
                default:
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }

            return strNewPrompt;
        }
    }

}
