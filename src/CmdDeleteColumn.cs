/*
 * Deletes columns: each figure in the document's "VDRAW_PREVIOUS_SELSET" selection is highlighted
 * and then handed to operateColumn with the "delete" operation. When that set is empty, Select
 * runs first, and a failed Select ends the command with false.
 */
using BELSAZO.CAD.Command;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    class CmdDeleteColumn:AbstractColumnSelect
    {
        public CmdDeleteColumn()
        {
            strID = "SHCHZHZ";
            this.oType = "delete";
        }
        public override bool Execute()
        {
            vdSelection prevSelSet = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            if (prevSelSet.Count == 0)
            {
                if (!Select())
                    return false;
            }

            foreach (vdFigure figCur in prevSelSet)
                figCur.HighLight = VdConstHighLight.vdnmhighlight;
            foreach (vdFigure figCur in prevSelSet)
            {
                operateColumn(figCur,oType);
            }
            return true;
        }
    }
}
