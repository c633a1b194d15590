/*
 * Lets the user pick a point, then moves both definition points of each selected aligned or linear
 * dimension onto a line through that point. Execute reads the point and runs the base Select().
 * SelectFilter removes unsupported figures from the named previous-selection set. Each remaining
 * dimension goes to justifydimDefPoint, and every processed figure loses its highlight. The line
 * runs along the dimension's rotation for linear dimensions, and along the current
 * def-point-1-to-def-point-2 direction for aligned ones.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BELSAZO.Common;
using BELSAZO.Common.Geometry2D;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 标注的里对齐
    /// 延长里的长短，匹配里端点的连线
    /// </summary>
    internal class CmdDimDefPointJustify : AbstractParameterDesignCmd
    {
        public CmdDimDefPointJustify()
        {
            strID = "CHDQQ";
        }
        /// <summary>
        /// Keeps only dimensions of the aligned or linear types, in either variant; every figure it
        /// drops is un-highlighted and redrawn.
        /// </summary>
        protected void SelectFilter(vdSelection selection)
        {
            // The figures are copied to a list first, so RemoveItem never changes the selection
            // while it is being enumerated.
            List<vdFigure> figures = new List<vdFigure>();
            foreach (vdFigure f in selection)
                figures.Add(f);
            foreach (vdFigure f in figures)
            {
                // && binds tighter than ||, so this reads: not a dimension, or a dimension of none
                // of the four types. The short-circuit on Type keeps the vdDimension casts away
                // from other figures.
                if (f.Type != "VDDIMENSION" || ((vdDimension)f).dimType != VdConstDimType.DIMALIGNED && ((vdDimension)f).dimType != VdConstDimType.DIMALIGNED_NEW && ((vdDimension)f).dimType != VdConstDimType.DIMLINEAR && ((vdDimension)f).dimType != VdConstDimType.DIMLINEAR_NEW)
                {
                    selection.RemoveItem(f);
                    f.HighLight = VdConstHighLight.vdNoHighLight;
                    f.Invalidate();
                }
            }
        }
        /// <summary>
        /// Holds the point picked in Execute; it is overwritten on every run.
        /// </summary>
        private double[] justifyPoint;
        public override bool Execute()
        {
            axvdpro.Prompt("Input Justifu point");
            // A cancelled or failed pick yields no double[], so the command ends before anything
            // is selected.
            justifyPoint = axvdpro.Utility.GetPoint() as double[];
            if (justifyPoint == null)
                return false;
            // The set is fetched by name before Select() runs, and this same object is then
            // filtered, processed and emptied.
            vdSelection resultSelection = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            if (!Select())
                return false;
            SelectFilter(resultSelection);
            foreach (vdFigure figure in resultSelection)
            {
                if (figure is vdDimension)
                    justifydimDefPoint((vdDimension)figure, justifyPoint);
                figure.HighLight = VdConstHighLight.vdNoHighLight;
                figure.Invalidate();
            }
            // Empties the named set once all of its dimensions are handled.
            resultSelection.RemoveAll();
            return true;
        }

        /// <summary>
        /// Turns a prompt key into text through ConvertPrompt and appends it to the history output
        /// with a newline; an unknown key gives an empty line.
        /// </summary>
        private void Notice(string str)
        {
            str = ConvertPrompt(str);
            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(str + "\n");
        }

        /// <summary>
        /// Maps the one known prompt key to its resource text, stored under the CmdDimWidthJustify
        /// resource name; any other key returns an empty string.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string result = string.Empty;
            switch (strPrompt)
            {
                case "Input Justifu point":
                    result = AbstractCmd.stringParserService.Parse("${res:" + "CMD.Prompt.CmdDimWidthJustify.Input Justifu point" + "}");
                    break;
                default:
                    break;
            }
            return result;
        }


        private void justifydimDefPoint(vdDimension dim, double[] justifyPoint)
        {
            // Both def points are read before either is written, so each is moved from its
            // original position.
            Point2D dDefPoint1 = (Point2D)(double[])dim.DefPoint1;
            Point2D dDefPoint2 = (Point2D)(double[])dim.DefPoint2;
            Point2D dLineStart = (Point2D)(double[])dim.LinePosition;
            Line2D lLine;
            if (dim.dimType == VdConstDimType.DIMLINEAR || dim.dimType == VdConstDimType.DIMLINEAR_NEW)
            {
                // For linear dimensions the line passes through the picked point along the
                // dimension's rotation, and both def points are replaced by Point2Line's result
                // against it.
                Vector2D rotation = Vector2D.GetVector(dim.Rotation);
                lLine = new Line2D((Point2D)justifyPoint, rotation.Normalize());
                Point2D tmpIntersectPoint1 = GeometryEngine2D.Point2Line(dDefPoint1, lLine);//UCS坐标系下的交点1
                Point2D tmpIntersectPoint2 = GeometryEngine2D.Point2Line(dDefPoint2, lLine);//UCS坐标系下的交点2
                dim.DefPoint1 = (double[])tmpIntersectPoint1;
                dim.DefPoint2 = (double[])tmpIntersectPoint2;
            }
            else if (dim.dimType == VdConstDimType.DIMALIGNED || dim.dimType == VdConstDimType.DIMALIGNED_NEW)
            {
                // For aligned dimensions the line keeps the current def-point-1-to-def-point-2
                // direction but is shifted to pass through the picked point.
                Vector2D point1Point2 = new Vector2D(dDefPoint1, dDefPoint2);
                lLine = new Line2D((Point2D)justifyPoint, point1Point2.Normalize());
                Point2D tmpIntersectPoint1 = GeometryEngine2D.Point2Line(dDefPoint1, lLine);//UCS坐标系下的交点1
                Point2D tmpIntersectPoint2 = GeometryEngine2D.Point2Line(dDefPoint2, lLine);//UCS坐标系下的交点2
                dim.DefPoint1 = (double[])tmpIntersectPoint1;
                dim.DefPoint2 = (double[])tmpIntersectPoint2;

            }
            // Update runs only after both def points are set; Invalidate then redraws the
            // dimension.
            dim.Update();
            dim.Invalidate();
        }
    }
}
