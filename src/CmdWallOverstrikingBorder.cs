/*
 * Applies a thick line weight to selected wall borders. Execute takes the previous selection set,
 * which AbstractWallSelect's filter limits to wall lines and arcs, and calls Select if the set is
 * empty. It clears the highlight, then assigns m_ThickLineWeight to every selected figure and
 * redraws it. Initialize empties the set first, so each run starts with a new selection.
 */
using System.Windows.Forms;
using System.Drawing.Imaging;
using BELSAZO.CAD.Command;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    class CmdWallOverstrikingBorder : AbstractWallSelect 
    {
        public CmdWallOverstrikingBorder()
        {
            this.strID = "QXJC";
        }

        public override bool Execute()
        {
            vdSelection previous_set = axvdpro.ActiveDocument.Selections.FindName(
                "VDRAW_PREVIOUS_SELSET");
            if (previous_set.Count == 0)
            {
                // Select is tried only when the set is empty; if it returns false, the command
                // stops without changing anything.
                if (!Select())
                    return false;
            }
            foreach (vdFigure f in previous_set)
                f.HighLight = VdConstHighLight.vdhlNormal;
            // The set is checked again because a selection can finish with nothing chosen.
            if (previous_set.Count == 0)
                return false;
            //对选择单元的加粗赋值
            foreach (vdFigure f in previous_set)
            {
                // The inherited m_ThickLineWeight is cast to int and then to the control's
                // line-weight enum. Invalidate redraws each figure with its new weight.
                f.LineWeight = (VdConstLineWeight)(int)m_ThickLineWeight;
                f.Invalidate();
            }
            return true;
        }

        public override void InputDispose(string strIn)
        {
            if (AbstractDrawCmd.bSelect)
            {
                SelectParameterDispose(strIn);
                return;
            }
            axvdpro.PostCommandString(strIn);
        }

        public override void Initialize()
        {
            vdSelection previous_set = axvdpro.ActiveDocument.Selections.FindName(
                "VDRAW_PREVIOUS_SELSET");
            foreach (vdFigure f in previous_set)
            {
                f.HighLight = VdConstHighLight.vdhlNormal;
                f.Invalidate();
            }
            previous_set.RemoveAll();
            base.Initialize();
        }

        #region Override Methods

        /// <summary>
        /// 命令提示信息转换（把Visual Scripting提示信息转换成自定义信息）
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string TmpString = string.Empty;
            switch (strPrompt)
            {
                // The selection prompt uses wall-border-specific resource text instead of the
                // generic select-entities text used by the base class.
                case "Select entities:":
                    TmpString = stringParserService.Parse("${res:CMD.Prompt.Axis.Select WallBorder}");
                    break;
                case "Window select:":
                    TmpString = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
                default:
                    TmpString = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return TmpString;
        }

        #endregion
    }
}
