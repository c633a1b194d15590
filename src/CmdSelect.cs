/*
 * A selection command that runs the drawing control's built-in Select through CmdMgr and maps that
 * control's English prompts to localized resource strings.
 */
using AxVDrawLib5;
using VDrawI5;
using BELSAZO.CAD.Command;
using BELSAZO.CAD;
using BELSAZO.CAD.Gui;

namespace BELSAZO.CAD.Command
{
    public class CmdSelect : AbstractDrawCmd
    {
        public CmdSelect()
            : base()
        {
            strID = "Select";
        }

        public override bool Execute()
        {
            return (CmdMgr.Instance.DefaultVDrawCmd("Select"));
        }

        /// <summary>
        /// Prompts other than the two matched here map to an empty string.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string strRtn = string.Empty;
            switch (strPrompt)
            {
                case "Select entities:":
                    strRtn = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
                case "Window select:":
                    strRtn = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
            }
            return (strRtn);
        }
    }
}
