/*
 * Applies the column design/check switch to a set of columns. It reuses the previous selection set
 * and asks for a new selection only when that set is empty. It then highlights every figure and,
 * in a second pass, calls operateColumn on each one.
 */
using System;

using VDrawI5;
using BELSAZO.DrawLib;

namespace BELSAZO.CAD.Command
{
    // 柱设计、验算开关

    internal class CmdColumnFalseOrTrueSwitch : AbstractColumnSelect
    {
        ////////////////////////////////////////////////////////////////////
        //
        //        XSHBH
        //

        public CmdColumnFalseOrTrueSwitch()
        {
            strID = "XSHBH";
            // Operation key passed to operateColumn for each figure.
            oType = "falseOrTrue";
        }

        public override bool Execute()
        {
            vdSelection selSelect = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET") as vdSelection;
            if (0 == selSelect.Count)
            {
                if (false == Select())
                    return false;
            }

            foreach (vdFigure vdFig in selSelect)
            {
                vdFig.HighLight = VdConstHighLight.vdhlHighLight;
            }

            foreach (vdFigure vdFig in selSelect)
            {
                operateColumn(vdFig,oType);
            } 

            return true;
        }
    }
}
