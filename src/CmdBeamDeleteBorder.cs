/*
 * Erases the entities in the previous selection set after clearing their highlight, calling Select
 * first when that set is empty.
 */
using VDrawI5;
using AxVDrawLib5;
using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// [梁工具栏][删除钢梁边线][F6 功能区]
    /// </summary>
    class CmdBeamDeleteBorder : AbstractBeamSelect
    {
        public CmdBeamDeleteBorder()
        {
            this.strID = "SHCHLX";
        }
        public override bool Execute()
        {
            vdSelection ss = this.axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");

            if (ss.Count == 0 && !Select())
                return false;

            foreach (vdFigure fig in ss)
            {
                fig.HighLight = VdConstHighLight.VD_NODEHIGHLIGHT;
            }

            // Counted again after Select, so a set that is still empty returns false instead of
            // reaching CmdErase.
            if (ss.Count == 0)
                return false;

            // 删除选中的图元
            return this.axvdpro.CommandAction.CmdErase(ss);
        }
    }
}
