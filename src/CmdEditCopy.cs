/*
 * Copies the entities of the previous selection set to the clipboard and localizes the selection
 * prompt.
 */
using System.Windows.Forms;

using VDrawI5;

namespace BELSAZO.CAD.Command
{
    public class CmdEditCopy : AbstractModifyCmd
    {
        public CmdEditCopy()
        {
            strID = @"CopyClip";

        }

        /// <summary>
        /// Returns false without copying when the set named VDRAW_PREVIOUS_SELSET is empty;
        /// otherwise it returns the result of CmdClipCopy.
        /// </summary>
        public override bool Execute()
        {
            vdSelection pVdSelection = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            if (pVdSelection.Count == 0)
            {
                return false;
            }

            return axvdpro.CommandAction.CmdClipCopy(pVdSelection);
        }

        public override string ConvertPrompt(string strPrompt)
        {
            string strResult = string.Empty;
            // Only the window-select prompt has its own text; every other prompt maps to the
            // default prompt resource.
            switch (strPrompt)
            {
                case "Window select:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
                default:
                    strResult = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strResult;
        }

    }




}
