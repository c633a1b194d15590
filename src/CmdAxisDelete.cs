/*
 * Deletes lines and arcs found through a selection filter built from the type names VDLINE and
 * VDARC and the value 轴线. PreExecute sets up the filter. Execute erases what sits in the shared
 * VDRAW_PREVIOUS_SELSET selection set, asking for a selection first when that set is empty.
 * Initialize unhighlights and empties the set afterwards.
 */
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    /// <summary> 删除所选对象 </summary>
    class CmdAxisDelete : AbstractParameterDesignCmd
    {
        public CmdAxisDelete()
        {
            strID = "SHCHZHX";
        }

        public override bool PreExecute()
        {
            if (!base.PreExecute())
                return false;
            string[] filterNameArray = { "VDLINE", "VDARC" };
            string[] filterValueArray = { "轴线" };
            // The filter is kept in the inherited filterSelection field; when the base check
            // fails, PreExecute returns false before creating it.
            filterSelection = axvdpro.ActiveDocument.Selections.CreateFilter(filterNameArray, filterValueArray);
            return true;
        }

        /// <summary> 执行命令 </summary>
        public override bool Execute()
        {
            vdSelection mySel = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            if (mySel.Count == 0 && !Select())
                return false;
            foreach (vdFigure fig in mySel)
                fig.HighLight = VdConstHighLight.vdUnHighlighted;
            // The count is read again after any Select() call, so a selection that ends up empty
            // returns false and nothing is erased.
            if (mySel.Count == 0)
                return false;

            //删除图元
            return axvdpro.CommandAction.CmdErase(mySel);
        }
        public override void InputDispose(string strIn)
        {
            if (!bSelect)
                axvdpro.PostCommandString(strIn);
            else
            {
                SelectParameterDispose(strIn);
            }
        }

        public override void Initialize()
        {
            vdSelection mySel = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            foreach (vdFigure fig in mySel)
            {
                fig.HighLight = VdConstHighLight.vdUnHighlighted;
                fig.Invalidate();
            }
            // Emptying the set matters because Execute only asks for a selection when this set is
            // empty; leftover figures would otherwise be erased without a prompt.
            mySel.RemoveAll();
            base.Initialize();
        }

        public override string ConvertPrompt(string strPrompt)
        {
            string strNewPrompt = string.Empty;
            switch (strPrompt)
            {
                case "Select entities:":
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.Axis.Select Axis}");
                    break;
                case "Window select:":
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
                default:
                    // Any engine prompt not listed gets the generic default text.
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strNewPrompt;
        }
    }
}
