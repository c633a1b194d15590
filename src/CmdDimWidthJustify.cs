/*
 * Lets the user pick a point, then lengthens or shortens each selected aligned or linear dimension
 * so that one end lines up with that point along the dimension line. The point pick, selection
 * filtering, highlight clearing and prompt lookup follow the same steps as the def-point command.
 * justifyDim projects both def points and the picked point onto a line through LinePosition. It
 * then moves the def point whose projection is nearer the pick by the gap between them and leaves
 * the other point alone. Dimensions that carry their own text have that text rewritten to the new
 * length.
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
    internal class CmdDimWidthJustify : AbstractParameterDesignCmd
    {
        public CmdDimWidthJustify()
        {
            strID = "KDQQ";
        }
        /// <summary>
        /// Drops every figure that is not an aligned or linear dimension and un-highlights and
        /// redraws it; the list copy keeps the selection from changing during enumeration.
        /// </summary>
        protected void SelectFilter(vdSelection selection)
        {
            List<vdFigure> figures = new List<vdFigure>();
            foreach (vdFigure f in selection)
                figures.Add(f);
            foreach (vdFigure f in figures)
            {
                // Because && binds tighter than ||, the casts to vdDimension run only for figures
                // whose Type is VDDIMENSION.
                if (f.Type != "VDDIMENSION" || ((vdDimension)f).dimType != VdConstDimType.DIMALIGNED && ((vdDimension)f).dimType != VdConstDimType.DIMALIGNED_NEW && ((vdDimension)f).dimType != VdConstDimType.DIMLINEAR && ((vdDimension)f).dimType != VdConstDimType.DIMLINEAR_NEW)
                {
                    selection.RemoveItem(f);
                    f.HighLight = VdConstHighLight.vdNoHighLight;
                    f.Invalidate();
                }
            }
        }
        private double[] justifyPoint;
        public override bool Execute()
        {
            axvdpro.Prompt("Input Justifu point");
            // A null pick ends the command before Select() is ever called.
            justifyPoint = axvdpro.Utility.GetPoint() as double[];
            if (justifyPoint == null)
                return false;
            // This named set is the object that is filtered, adjusted and finally emptied after
            // Select() succeeds.
            vdSelection resultSelection = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            if (!Select())
                return false;
            SelectFilter(resultSelection);
            foreach (vdFigure figure in resultSelection)
            {
                if (figure is vdDimension)
                    justifyDim((vdDimension)figure, justifyPoint);
                figure.HighLight = VdConstHighLight.vdNoHighLight;
                figure.Invalidate();
            }
            resultSelection.RemoveAll();
            return true;
        }

        /// <summary>
        /// Only the single known prompt key gets resource text; any other key returns an empty
        /// string.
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

        /// <summary>
        /// newPoint is the picked point. Only one def point changes per call, and the dimension
        /// line stays where LinePosition puts it.
        /// </summary>
        private void justifyDim(vdDimension dim, double[] newPoint)
        {
            Point2D dDefPoint1 = (Point2D)(double[])dim.DefPoint1;
            Point2D dDefPoint2 = (Point2D)(double[])dim.DefPoint2;
            // The line is built through LinePosition, not through the picked point; the pick is
            // only projected onto it.
            Point2D dLineStart = (Point2D)(double[])dim.LinePosition;
            Line2D lLine;
            if (dim.dimType == VdConstDimType.DIMLINEAR || dim.dimType == VdConstDimType.DIMLINEAR_NEW)
            {
                Vector2D rotation = Vector2D.GetVector(dim.Rotation);
                // For linear dimensions the line runs along the dimension's rotation.
                lLine = new Line2D(dLineStart, rotation.Normalize());
                Point2D tmpIntersectPoint1 = GeometryEngine2D.Point2Line(dDefPoint1, lLine);//UCS坐标系下的交点1
                Point2D tmpIntersectPoint2 = GeometryEngine2D.Point2Line(dDefPoint2, lLine);//UCS坐标系下的交点2
                Point2D intersectPointNew = GeometryEngine2D.Point2Line((Point2D)newPoint, lLine);////UCS坐标系下的前置线与垂线交点
                // These vectors run from each def point's projection to the pick's projection;
                // their lengths decide which end moves.
                Vector2D vectorNew1Point = new Vector2D(tmpIntersectPoint1, intersectPointNew);
                Vector2D vectorNew2Point = new Vector2D(tmpIntersectPoint2, intersectPointNew);
                // The end whose projection is nearer the pick moves, and on a tie def point 2
                // moves. E.g. with projections at 0 and 10 and the pick at 3, |v1| = 3 < |v2| = 7,
                // so def point 1 shifts by 3 and the measured span drops from 10 to 7.
                if (vectorNew2Point.AbsoluteValue > vectorNew1Point.AbsoluteValue)
                {
                    // The shift lies along the line, so the def point keeps its offset from it.
                    dDefPoint1 += vectorNew1Point;
                }
                else
                {
                    dDefPoint2 += vectorNew2Point;
                }
                dim.DefPoint1 = (double[])dDefPoint1;
                dim.DefPoint2 = (double[])dDefPoint2;
            }
            else if (dim.dimType == VdConstDimType.DIMALIGNED || dim.dimType == VdConstDimType.DIMALIGNED_NEW)
            {
                Vector2D point1Point2 = new Vector2D(dDefPoint1, dDefPoint2);
                // The direction comes from the def points before either one moves, so the aligned
                // direction is the same after the edit.
                lLine = new Line2D(dLineStart, point1Point2.Normalize());
                Point2D tmpIntersectPoint1 = GeometryEngine2D.Point2Line(dDefPoint1, lLine);//UCS坐标系下的交点1
                Point2D tmpIntersectPoint2 = GeometryEngine2D.Point2Line(dDefPoint2, lLine);//UCS坐标系下的交点2
                Point2D intersectPointNew = GeometryEngine2D.Point2Line((Point2D)newPoint, lLine);////UCS坐标系下的前置线与垂线交点
                Vector2D vectorNew1Point = new Vector2D(tmpIntersectPoint1, intersectPointNew);
                Vector2D vectorNew2Point = new Vector2D(tmpIntersectPoint2, intersectPointNew);
                // The same nearer-end rule applies as in the linear branch.
                if (vectorNew2Point.AbsoluteValue > vectorNew1Point.AbsoluteValue)
                {
                    dDefPoint1 += vectorNew1Point;
                }
                else
                {
                    dDefPoint2 += vectorNew2Point;
                }
                dim.DefPoint1 = (double[])dDefPoint1;
                dim.DefPoint2 = (double[])dDefPoint2;
            }
            // A written text gets the new length, written as XXBZH writes it.
            if (!string.IsNullOrEmpty(dim.dimText))
            {
                // (int) truncates, so the added 0.005 only lifts values just below a whole number:
                // 12.996 gives 13, while 12.4 gives 12. DimLength is read after the def points are
                // set but before Update().
                dim.dimText = ((int)(AntiScale(dim.DimLength) + 0.005)).ToString();
            }
            // Update runs after the def points and the text are set; Invalidate then redraws.
            dim.Update();
            dim.Invalidate();
        }
    }
}
