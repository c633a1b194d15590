/*
 * Cuts the current selection to the clipboard under the ID "CutClip". Execute takes the selection
 * set named "VDRAW_PREVIOUS_SELSET" and hands it to the library's CmdClipCut. ConvertPrompt
 * localizes the window-select prompt and gives the generic prompt for anything else.
 */
#region Using directives

using BELSAZO.MAF.Base;
using VDrawI5;

#endregion

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 执行指令--编辑-剪切
    /// </summary>
    public class CmdEditCut : AbstractModifyCmd
    {
        public CmdEditCut()
        {
            strID = "CutClip";
        }

        /// <summary>
        /// 编辑-剪切
        /// </summary>
        /// <returns></returns>
        public override bool Execute()
        {
            vdSelection previousSelection = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            // With nothing previously selected, nothing is cut and the command reports false.
            if (previousSelection.Count == 0)
            {
                return false;
            }
            return axvdpro.CommandAction.CmdClipCut(previousSelection);
        }

        public override string ConvertPrompt(string strPrompt)
        {
            string strRecive = string.Empty;

            switch (strPrompt)
            {
                case "Window select:":
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
                default:
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strRecive;
        }
    }
}
