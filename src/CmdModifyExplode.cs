/*
 * Explodes the entities of the selection set named "VDRAW_PREVIOUS_SELSET". Execute returns false
 * when that set is empty and otherwise returns what CmdExplode returns. While bSelect is set,
 * typed input goes to SelectParameterDispose; otherwise it is posted to the drawing control.
 * ConvertPrompt maps the two selection prompts to localized text and any other prompt to the
 * default resource.
 */
using AxVDrawLib5;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    public class CmdModifyExplode : AbstractModifyCmd
    {
        public CmdModifyExplode()
            : base()
        {
            strID = "Explode";
        }

        public override bool Execute()
        {
            vdSelection selectionSet = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            // An empty set ends the command without exploding anything.
            if (selectionSet.Count == 0) return false;

            return axvdpro.CommandAction.CmdExplode(selectionSet);
        }

        public override void InputDispose(string strIn)
        {
            // During selection, typed input is treated as a selection parameter and is not posted.
            if (bSelect)
            {
                SelectParameterDispose(strIn);
                return;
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
                // Every prompt other than the two above gets the default localized text.
                default:
                    strPrompt1 = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strPrompt1;
        }
    }
}
