/*
 * Base for commands that act on wall borders. PreExecute installs a filter limiting selection to
 * line and arc entities on the two wall layers. InputDispose sends typed input to selection
 * handling while a selection is in progress and otherwise posts it to the drawing control.
 * ConvertPrompt maps the control's selection prompts to localized resource text.
 */
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    class AbstractWallSelect:AbstractParameterDesignCmd
    {
        public override void InputDispose(string strIn)
        {
            // While the shared static bSelect flag is set, input goes to selection handling and is
            // not posted as a command string.
            if (AbstractDrawCmd.bSelect)
            {
                SelectParameterDispose(strIn);
                return;
            }
            axvdpro.PostCommandString(strIn);
        }

        public override bool PreExecute()
        {
            if (!base.PreExecute())
            {
                return false;
            }
            //实体类型
            string[] strTypes = new string[] { "VDLINE", "VDARC" };
            // The filter pairs the entity types VDLINE and VDARC with these two layer names and is
            // stored in the inherited filterSelection field.
            string[] strLayers = new string[] { "墙", "墙_虚线" };
            filterSelection =this.axvdpro.ActiveDocument.Selections.CreateFilter(strTypes, strLayers);
            return true;
        }

        public override void Initialize()
        {
            vdSelection previous_set = axvdpro.ActiveDocument.Selections.FindName(
                "VDRAW_PREVIOUS_SELSET");
            // Previous highlights are cleared and redrawn before the set is emptied, so no entity
            // stays highlighted after the set is cleared.
            foreach (vdFigure f in previous_set)
            {
                f.HighLight = VdConstHighLight.vdhlNormal;
                f.Invalidate();
            }
            previous_set.RemoveAll();
            base.Initialize();
        }

        /// <summary>
        /// 命令提示信息转换（把Visual Scripting提示信息转换成自定义信息）
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string TmpString = string.Empty;
            switch (strPrompt)
            {
                case "Select entities:":
                    TmpString = stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}");
                    break;
                case "Window select:":
                    TmpString = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
                // Any prompt not listed above shows the generic default prompt text.
                default:
                    TmpString = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return TmpString;
        }
    }
}
