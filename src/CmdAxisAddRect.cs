/*
 * Builds a rectangular axis grid from span lists for four sides. Execute shows the AddRectAxisDlg
 * and copies its up, down, left and right count/value lists into fields. It scales them with
 * ApplyScale, turns the two direction angles into radians and asks for an insertion point.
 * DrawDynamicDraft previews the grid from those fields with e.render, and Drawaxis adds the same
 * lines as drawing entities; both share the span-total, label-flag and coinciding-line logic. The
 * dialog can instead ask to measure: GetParaFromDrawing and SearchAxisCrossNodeByLine read spans
 * off a picked axis line, and the loop reopens the dialog with them.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using AxVDrawLib5;
using Geom2D = BELSAZO.Common.Geometry2D;
using VDLib = BELSAZO.DrawLib;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.CAD.Property;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 添加轴线
    /// </summary>
    public class CmdAxisAddRect : AbstractParameterDesignCmd
    {
        /// <summary>
        /// Each _Num list is index-paired with its _Value list: entry i gives how many consecutive
        /// spans of size Value[i] follow, so Num {2,1} with Value {3000,4500} means spans 3000,
        /// 3000, 4500. Entries are boxed ints read back with (int) casts, so a boxed value of any
        /// other type throws InvalidCastException.
        /// </summary>
        private ArrayList listUpWidth_Num; //上方开间数
        private ArrayList listUpWidth_Value; //上方开间值
        private ArrayList listDownWidth_Num; //下方开间数
        private ArrayList listDownWidth_Value; //下方开间值
        private ArrayList listLeftLength_Num; //左方进深数
        private ArrayList listLeftLength_Value; //左方进深值
        private ArrayList listRightLength_Num; //右方进深数
        private ArrayList listRightLength_Value; //右方进深值
        /// <summary>
        /// Held in radians. Execute converts the dialog's degree text and rejects near-parallel
        /// pairs, because the grid corners come from intersecting lines along these two directions.
        /// </summary>
        private double dXangle,dYangle;	//X轴 Y轴方向的角度
        /// <summary>
        /// Subtracted from the picked point to get the grid origin, both in the preview and before
        /// Drawaxis, so the two place the grid the same way; scaled together with the span values.
        /// </summary>
        private double dOffX, dOffY; //插入点偏移

        /// <summary>
        /// Set by Execute while an axis line is picked for measurement. It stops DrawDynamicDraft
        /// from previewing and, on the next loop pass, tells Execute to hand the measured lists to
        /// the dialog.
        /// </summary>
        private bool bMeasureInDrawing = false; //在图中测量

        public CmdAxisAddRect()
        {
            // Stores this command's identifier in the inherited strID field.
            strID = "JXZHW";
        }
        /// <summary>
        /// 初始化所有的值
        /// </summary>
        private void InitialScale()
        {
            // Each value is unboxed, scaled and cast back to int before it is stored again, so the
            // fractional part of a scaled size is dropped; counts are not scaled. Execute runs
            // this once per copy taken from the dialog, since a second call would scale values
            // that are already scaled.
            for (int i = 0; i < listUpWidth_Value.Count; i++)
                listUpWidth_Value[i] = (int)ApplyScale((int)listUpWidth_Value[i]);
            for (int i = 0; i < listDownWidth_Value.Count; i++)
                listDownWidth_Value[i] = (int)ApplyScale((int)listDownWidth_Value[i]);
            for (int i = 0; i < listLeftLength_Value.Count; i++)
                listLeftLength_Value[i] = (int)ApplyScale((int)listLeftLength_Value[i]);
            for (int i = 0; i < listRightLength_Value.Count; i++)
                listRightLength_Value[i] = (int)ApplyScale((int)listRightLength_Value[i]);

            // Offsets stay double and are scaled without truncation.
            this.dOffX = ApplyScale(this.dOffX);
            this.dOffY = ApplyScale(this.dOffY);
        }
        /// <summary>
        /// 动态绘制草图
        /// </summary>
        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            // The span fields are only assigned after the dialog returns OK, so during a
            // measurement pick they may still be null or hold an older grid.
            if (this.bMeasureInDrawing) return;

            Geom2D.Point2D ptBase;
            // Cursor minus insertion offset, the same shift Execute applies before calling
            // Drawaxis.
            ptBase = new Geom2D.Point2D((e.currentPoint.x - this.dOffX), (e.currentPoint.y - this.dOffY));

            e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, 0); //设置绘图color,和虚线样式。

            int width, length;
            int numCountXMax = 0;
            int numCountYMax = 0;
            int valueWidthSum, valueWidthSum2;
            int valueLengthSum, valueLengthSum2;
            int valueUpWidth, valueDownWidth;
            int valueLeftLength, valueRightLength;

            #region 轴线标注数据处理
            // Each side's total is the sum of count times value. numCountXMax keeps the larger
            // line count of the up and down sides for the trim length; for Num {2,1} and Value
            // {3000,4500} the total is 10500 over 3 spans.
            valueUpWidth = 0;
            valueWidthSum2 = 0;
            for (int ixWidth = 0; ixWidth < this.listUpWidth_Num.Count; ixWidth++)
            {
                valueUpWidth += (int)this.listUpWidth_Num[ixWidth] * (int)this.listUpWidth_Value[ixWidth];
                valueWidthSum2 += (int)this.listUpWidth_Num[ixWidth];
            }
            numCountXMax = Math.Max(valueWidthSum2, numCountXMax);

            valueDownWidth = 0;
            valueWidthSum2 = 0;
            for (int ixWidth = 0; ixWidth < this.listDownWidth_Num.Count; ixWidth++)
            {
                valueDownWidth += (int)this.listDownWidth_Num[ixWidth] * (int)this.listDownWidth_Value[ixWidth];
                valueWidthSum2 += (int)this.listDownWidth_Num[ixWidth];
            }
            numCountXMax = Math.Max(valueWidthSum2, numCountXMax);

            // The larger total becomes the offset between lineBottomBase and lineBottom, so the
            // shorter of the two sides ends inside the frame.
            width = Math.Max(valueUpWidth, valueDownWidth);	//X轴总长

            valueLeftLength = 0;
            valueLengthSum2 = 0;
            for (int ixLength = 0; ixLength < this.listLeftLength_Num.Count; ixLength++)
            {
                valueLeftLength += (int)this.listLeftLength_Num[ixLength] * (int)this.listLeftLength_Value[ixLength];

                valueLengthSum2 += (int)this.listLeftLength_Num[ixLength];
            }
            numCountYMax = Math.Max(valueLengthSum2, numCountYMax);

            valueRightLength = 0;
            valueLengthSum2 = 0;
            for (int ixLength = 0; ixLength < this.listRightLength_Num.Count; ixLength++)
            {
                valueRightLength += (int)this.listRightLength_Num[ixLength] * (int)this.listRightLength_Value[ixLength];

                valueLengthSum2 += (int)this.listRightLength_Num[ixLength];
            }
            numCountYMax = Math.Max(valueLengthSum2, numCountYMax);
            length = Math.Max(valueLeftLength, valueRightLength);	//Y轴总长

            // A grid with spans in only one direction gets a square frame, because the missing
            // extent borrows the other one and the cross lines still get a length. Execute rejects
            // input where all four sides are empty.
            if (this.listUpWidth_Num.Count == 0 && this.listDownWidth_Num.Count == 0)	width = length;
            if (this.listLeftLength_Num.Count == 0 && this.listRightLength_Num.Count == 0)	length = width;
            #endregion

            #region 上下轴号标注方案
            // For each side, the label array has one flag per stepped line, the row array holds
            // cumulative positions from 0 (the first line) to the total, and the line array holds
            // one draw flag per line, the first line included.
            valueWidthSum2 = 0;
            for (int ix = 0; ix < this.listUpWidth_Num.Count; ix++)
                valueWidthSum2 += (int)this.listUpWidth_Num[ix];
            bool[] bUpCouldLabel = new bool[valueWidthSum2];
            int[] iUpWidthRow = new int[valueWidthSum2 + 1];
            bool[] bUpCouldLine = new bool[valueWidthSum2 + 1];
            for (int i = 0; i < bUpCouldLine.Length; i++) bUpCouldLine[i] = true;

            valueWidthSum2 = 0;
            for (int ix = 0; ix < this.listDownWidth_Num.Count; ix++)
                valueWidthSum2 += (int)this.listDownWidth_Num[ix];
            bool[] bDownCouldLabel = new bool[valueWidthSum2];
            int[] iDownWidthRow = new int[valueWidthSum2 + 1];
            bool[] bDownCouldLine = new bool[valueWidthSum2 + 1];
            for (int i = 0; i < bDownCouldLine.Length; i++) bDownCouldLine[i] = true;

            // Only the longer side is tested: a line is flagged when width minus its cumulative
            // position, its distance to the far edge, is less than the shorter side's total. The
            // shorter side flags all its lines. With up 2×3000 and down 1×4000, width is 6000;
            // position 3000 leaves 3000 < 4000 and 6000 leaves 0, so both are true. Equal totals
            // fall to the else branch.
            if (valueUpWidth > valueDownWidth)
            {
                int i = 0;
                valueWidthSum = 0;
                for (int ix = 0; ix < this.listUpWidth_Num.Count; ix++)
                {
                    for (int iy = 0; iy < (int)this.listUpWidth_Num[ix]; iy++)
                    {
                        valueWidthSum += (int)this.listUpWidth_Value[ix];

                        if ((width - valueWidthSum) < valueDownWidth)
                            bUpCouldLabel[i] = true;
                        else
                            bUpCouldLabel[i] = false;
                        i++;
                    }
                }

                for (int i2 = 0; i2 < bDownCouldLabel.Length; i2++)
                    bDownCouldLabel[i2] = true;
            }
            else
            {
                int i = 0;
                valueWidthSum = 0;
                for (int ix = 0; ix < this.listDownWidth_Num.Count; ix++)
                {
                    for (int iy = 0; iy < (int)this.listDownWidth_Num[ix]; iy++)
                    {
                        valueWidthSum += (int)this.listDownWidth_Value[ix];

                        if ((width - valueWidthSum) < valueUpWidth)
                            bDownCouldLabel[i] = true;
                        else
                            bDownCouldLabel[i] = false;
                        i++;
                    }
                }

                for (int i2 = 0; i2 < bUpCouldLabel.Length; i2++)
                    bUpCouldLabel[i2] = true;
            }

            // Up positions are measured from the lineBottom edge, where the up lines start.
            int k = 0;
            valueWidthSum = 0;
            iUpWidthRow[0] = 0;
            for (int ix = 0; ix < this.listUpWidth_Num.Count; ix++)
            {
                for (int iy = 0; iy < (int)this.listUpWidth_Num[ix]; iy++)
                {
                    k++;
                    valueWidthSum += (int)this.listUpWidth_Value[ix];
                    iUpWidthRow[k] = valueWidthSum;
                }
            }

            // Down positions are measured from the opposite edge, lineBottomBase, because the down
            // lines start there and step with negated values.
            k = 0;
            valueWidthSum = 0;
            iDownWidthRow[0] = 0;
            for (int ix = 0; ix < this.listDownWidth_Num.Count; ix++)
            {
                for (int iy = 0; iy < (int)this.listDownWidth_Num[ix]; iy++)
                {
                    k++;
                    valueWidthSum += (int)this.listDownWidth_Value[ix];
                    iDownWidthRow[k] = valueWidthSum;
                }
            }
            // An up line at p and a down line at q coincide when width - p == q, since they are
            // measured from opposite edges. A match clears both label flags and hides the down
            // line. Example: up 2×3000, down 1×6000 gives up {0,3000,6000} and down {0,6000}; both
            // down lines are hidden and bUpCouldLabel[1] and bDownCouldLabel[0] become false. The
            // test is exact int equality.
            for (int ix = 0; ix < iUpWidthRow.Length; ix++)
            {
                for (int iy = 0; iy < iDownWidthRow.Length; iy++)
                {
                    if ((width - iUpWidthRow[ix]) == iDownWidthRow[iy])
                    {
                        if (ix > 0) bUpCouldLabel[ix - 1] = false;
                        if (iy > 0) bDownCouldLabel[iy - 1] = false;
                        bDownCouldLine[iy] = false;
                    }
                }
            }
            // With no up spans the up row is just {0}, which matches the last down position
            // (width) and would hide that line while no up line is drawn in its place; this line
            // restores it.
            if (bUpCouldLabel.Length == 0)
                bDownCouldLine[bDownCouldLine.Length - 1] = true;
            #endregion

            #region 左右轴号标注方案
            // Mirrors the up/down scheme for the left and right sides, using length and the
            // left/right lists.
            valueLengthSum2 = 0;
            for (int ix = 0; ix < this.listLeftLength_Num.Count; ix++)
                valueLengthSum2 += (int)this.listLeftLength_Num[ix];
            bool[] bLeftCouldLabel = new bool[valueLengthSum2];
            int[] iLeftLengthRow = new int[valueLengthSum2 + 1];
            bool[] bLeftCouldLine = new bool[valueLengthSum2 + 1];
            for (int i = 0; i < bLeftCouldLine.Length; i++) bLeftCouldLine[i] = true;

            valueLengthSum2 = 0;
            for (int ix = 0; ix < this.listRightLength_Num.Count; ix++)
                valueLengthSum2 += (int)this.listRightLength_Num[ix];
            bool[] bRightCouldLabel = new bool[valueLengthSum2];
            int[] iRightLengthRow = new int[valueLengthSum2 + 1];
            bool[] bRightCouldLine = new bool[valueLengthSum2 + 1];
            for (int i = 0; i < bRightCouldLine.Length; i++) bRightCouldLine[i] = true;

            // Same longer-side test as for width: a left line is flagged when length minus its
            // position is below the right total.
            if (valueLeftLength > valueRightLength)
            {
                int i = 0;
                valueLengthSum = 0;
                for (int ix = 0; ix < this.listLeftLength_Num.Count; ix++)
                {
                    for (int iy = 0; iy < (int)this.listLeftLength_Num[ix]; iy++)
                    {
                        valueLengthSum += (int)this.listLeftLength_Value[ix];
                        iLeftLengthRow[i] = valueLengthSum;
                        if ((length - valueLengthSum) < valueRightLength)
                            bLeftCouldLabel[i] = true;
                        else
                            bLeftCouldLabel[i] = false;
                        i++;
                    }
                }

                for (int i2 = 0; i2 < bRightCouldLabel.Length; i2++)
                    bRightCouldLabel[i2] = true;
            }
            else
            {
                int i = 0;
                valueLengthSum = 0;
                for (int ix = 0; ix < this.listRightLength_Num.Count; ix++)
                {
                    for (int iy = 0; iy < (int)this.listRightLength_Num[ix]; iy++)
                    {
                        valueLengthSum += (int)this.listRightLength_Value[ix];
                        iRightLengthRow[i] = valueLengthSum;
                        if ((length - valueLengthSum) < valueLeftLength)
                            bRightCouldLabel[i] = true;
                        else
                            bRightCouldLabel[i] = false;
                        i++;
                    }
                }

                for (int i2 = 0; i2 < bLeftCouldLabel.Length; i2++)
                    bLeftCouldLabel[i2] = true;
            }

            // Left positions are measured from the lineLeft edge, where the left lines start;
            // right positions are measured from lineLeftBase.
            int j = 0;
            valueLengthSum = 0;
            iLeftLengthRow[0] = 0;
            for (int ix = 0; ix < this.listLeftLength_Num.Count; ix++)
            {
                for (int iy = 0; iy < (int)this.listLeftLength_Num[ix]; iy++)
                {
                    j++;
                    valueLengthSum += (int)this.listLeftLength_Value[ix];
                    iLeftLengthRow[j] = valueLengthSum;
                }
            }

            j = 0;
            valueLengthSum = 0;
            iRightLengthRow[0] = 0;
            for (int ix = 0; ix < this.listRightLength_Num.Count; ix++)
            {
                for (int iy = 0; iy < (int)this.listRightLength_Num[ix]; iy++)
                {
                    j++;
                    valueLengthSum += (int)this.listRightLength_Value[ix];
                    iRightLengthRow[j] = valueLengthSum;
                }
            }
            // Same opposite-edge match as for width: a coinciding right line is hidden and both
            // label flags are cleared.
            for (int ix = 0; ix < iLeftLengthRow.Length; ix++)
            {
                for (int iy = 0; iy < iRightLengthRow.Length; iy++)
                {
                    if ((length - iLeftLengthRow[ix]) == iRightLengthRow[iy])
                    {
                        if (ix > 0) bLeftCouldLabel[ix - 1] = false;
                        if (iy > 0) bRightCouldLabel[iy - 1] = false;
                        bRightCouldLine[iy] = false;
                    }
                }
            }
            // Restores the last right line when there are no left spans, for the same reason as in
            // the down case.
            if (bLeftCouldLabel.Length == 0)
                bRightCouldLine[bRightCouldLine.Length - 1] = true;
            #endregion

            // lineLeftBase and lineBottomBase pass through the origin along the X and Y angles,
            // using a second point one unit away. lineLeft is lineLeftBase offset by length, and
            // lineBottom is lineBottomBase offset by -width. Their pairwise intersections give
            // three corners, and ptLeftTop is the origin itself.
            Geom2D.Point2D pt2, pt3, pt4, pt5;
            Geom2D.Point2D ptLineA = new Geom2D.Point2D(ptBase);
            Geom2D.Point2D ptLineB = new Geom2D.Point2D(ptBase.x + Math.Cos(this.dXangle), ptBase.y + Math.Sin(this.dXangle));
            Geom2D.Line2D lineLeftBase = new Geom2D.Line2D(ptLineA, ptLineB);//从ptBase 以angleX起始绘制的直线
            Geom2D.GeometryEngine2D.LineOffset(ref ptLineA, ref ptLineB, (double)length, (double)length);
            Geom2D.Line2D lineLeft = new Geom2D.Line2D(ptLineA, ptLineB);
            ptLineA = new Geom2D.Point2D(ptBase);
            ptLineB = new Geom2D.Point2D(ptBase.x + Math.Cos(this.dYangle), ptBase.y + Math.Sin(this.dYangle));
            Geom2D.Line2D lineBottomBase = new Geom2D.Line2D(ptLineA, ptLineB);//从ptBase 以angleY起始绘制的直线
            Geom2D.GeometryEngine2D.LineOffset(ref ptLineA, ref ptLineB, (double)(-width), (double)(-width));
            Geom2D.Line2D lineBottom = new Geom2D.Line2D(ptLineA, ptLineB);

            Geom2D.Point2D ptLeftTop = new Geom2D.Point2D(ptBase);
            Geom2D.Point2D ptLeftBottom = new Geom2D.Point2D();
            Geom2D.GeometryEngine2D.CrossLineLine(lineLeftBase, lineBottom, ref ptLeftBottom);
            Geom2D.Point2D ptRightTop = new Geom2D.Point2D();
            Geom2D.GeometryEngine2D.CrossLineLine(lineBottomBase, lineLeft, ref ptRightTop);
            Geom2D.Point2D ptRightBottom = new Geom2D.Point2D();
            Geom2D.GeometryEngine2D.CrossLineLine(lineLeft, lineBottom, ref ptRightBottom);

            Geom2D.Point2D pt0;
            pt0 = new Geom2D.Point2D();
            Geom2D.Point2D pt1;
            pt1 = new Geom2D.Point2D();

            // Trim length for line ends: the larger X-side total divided by the larger X line
            // count, then by 3.0, or the Y sides if there are no X spans. The first division is
            // integer, so width 7000 over 3 lines gives 2333 / 3.0 ≈ 777.67. The last branch is
            // reached only when all four lists are empty, which Execute rejects.
            double dLengthTxt;
            if (this.listUpWidth_Num.Count != 0 || this.listDownWidth_Num.Count != 0)
                dLengthTxt = width / numCountXMax / 3.0;
            else if (this.listLeftLength_Num.Count != 0 || this.listRightLength_Num.Count != 0)
                dLengthTxt = length / numCountYMax / 3.0;
            else
                dLengthTxt = Math.Max(width / numCountXMax, length / numCountYMax) / 3.0;

            #region 绘制轴线
            this.DrawArea.SetActiveLayer2("轴线");

            // The first up line runs along lineBottom between the two side lines, is trimmed by
            // dLengthTxt at both ends and is always drawn.
            if (this.listUpWidth_Num.Count != 0)
            {
                pt0 = Geom2D.GeometryEngine2D.MovePointByLine(ptLeftBottom, ptRightBottom, ptLeftBottom, dLengthTxt);
                pt1 = Geom2D.GeometryEngine2D.MovePointByLine(ptRightBottom, ptLeftBottom, ptRightBottom, dLengthTxt);
                e.render.Drawline(pt0.x, pt0.y, 0, pt1.x, pt1.y, 0, 0);

                k = 0;
                for (int ix = 0; ix < this.listUpWidth_Num.Count; ix++)
                {
                    for (int iy = 0; iy < (int)this.listUpWidth_Num[ix]; iy++)
                    {
                        // Each step offsets the previous, already trimmed segment by the span,
                        // then re-intersects it with lineLeftBase and lineLeft to restore full
                        // length before trimming again, so trims do not add up. The lineLeftBase
                        // end moves by half when bUpCouldLabel is set and by the full amount
                        // otherwise.
                        Geom2D.GeometryEngine2D.LineOffset(ref pt0, ref pt1, (int)this.listUpWidth_Value[ix], (int)this.listUpWidth_Value[ix]);
                        Geom2D.Line2D lineTmp = new Geom2D.Line2D(pt0, pt1);
                        Geom2D.GeometryEngine2D.CrossLineLine(lineLeftBase, lineTmp, ref pt0);
                        Geom2D.GeometryEngine2D.CrossLineLine(lineLeft, lineTmp, ref pt1);
                        if (bUpCouldLabel[k])
                            pt0 = Geom2D.GeometryEngine2D.MovePointByLine(pt0, pt1, pt0, (dLengthTxt / 2));
                        else
                            pt0 = Geom2D.GeometryEngine2D.MovePointByLine(pt0, pt1, pt0, dLengthTxt);
                        pt1 = Geom2D.GeometryEngine2D.MovePointByLine(pt1, pt0, pt1, dLengthTxt);
                        e.render.Drawline(pt0.x, pt0.y, 0, pt1.x, pt1.y, 0, 0);
                        k++;
                    }
                }
            }
            // Down lines start along lineBottomBase and step with negated values toward
            // lineBottom. bDownCouldLine[0] covers the starting line and k + 1 covers the line
            // after span k.
            if (this.listDownWidth_Num.Count != 0)
            {
                pt4 = Geom2D.GeometryEngine2D.MovePointByLine(ptLeftTop, ptRightTop, ptLeftTop, dLengthTxt);
                pt5 = Geom2D.GeometryEngine2D.MovePointByLine(ptRightTop, ptLeftTop, ptRightTop, dLengthTxt);
                if (bDownCouldLine[0])
                    e.render.Drawline(pt4.x, pt4.y, 0, pt5.x, pt5.y, 0, 0);

                k = 0;
                for (int ix = 0; ix < this.listDownWidth_Num.Count; ix++)
                {
                    for (int iy = 0; iy < (int)this.listDownWidth_Num[ix]; iy++)
                    {
                        Geom2D.GeometryEngine2D.LineOffset(ref pt4, ref pt5, (-(int)this.listDownWidth_Value[ix]), (-(int)this.listDownWidth_Value[ix]));
                        Geom2D.Line2D lineTmp = new Geom2D.Line2D(pt4, pt5);
                        Geom2D.GeometryEngine2D.CrossLineLine(lineLeftBase, lineTmp, ref pt4);
                        Geom2D.GeometryEngine2D.CrossLineLine(lineLeft, lineTmp, ref pt5);
                        // On down lines the lineLeftBase end always gets the full trim, and the
                        // label flag chooses the trim on the lineLeft end.
                        pt4 = Geom2D.GeometryEngine2D.MovePointByLine(pt4, pt5, pt4, dLengthTxt);
                        if (bDownCouldLabel[k])
                            pt5 = Geom2D.GeometryEngine2D.MovePointByLine(pt5, pt4, pt5, (dLengthTxt / 2));
                        else
                            pt5 = Geom2D.GeometryEngine2D.MovePointByLine(pt5, pt4, pt5, dLengthTxt);
                        if (bDownCouldLine[k + 1])
                            e.render.Drawline(pt4.x, pt4.y, 0, pt5.x, pt5.y, 0, 0);
                        k++;
                    }
                }
            }
            // Left lines start along lineLeft and step with negated values. Their label flag
            // chooses the trim on the lineBottom end, and none of them is hidden.
            if (this.listLeftLength_Num.Count != 0)
            {
                pt2 = Geom2D.GeometryEngine2D.MovePointByLine(ptRightTop, ptRightBottom, ptRightTop, dLengthTxt);
                pt3 = Geom2D.GeometryEngine2D.MovePointByLine(ptRightBottom, ptRightTop, ptRightBottom, dLengthTxt);
                e.render.Drawline(pt2.x, pt2.y, 0, pt3.x, pt3.y, 0, 0);

                j = 0;
                for (int ix = 0; ix < this.listLeftLength_Num.Count; ix++)
                {
                    for (int iy = 0; iy < (int)this.listLeftLength_Num[ix]; iy++)
                    {
                        Geom2D.GeometryEngine2D.LineOffset(ref pt2, ref pt3, (-(int)this.listLeftLength_Value[ix]), (-(int)this.listLeftLength_Value[ix]));
                        Geom2D.Line2D lineTmp = new Geom2D.Line2D(pt2, pt3);
                        Geom2D.GeometryEngine2D.CrossLineLine(lineBottomBase, lineTmp, ref pt2);
                        Geom2D.GeometryEngine2D.CrossLineLine(lineBottom, lineTmp, ref pt3);
                        pt2 = Geom2D.GeometryEngine2D.MovePointByLine(pt2, pt3, pt2, dLengthTxt);
                        if (bLeftCouldLabel[j])
                            pt3 = Geom2D.GeometryEngine2D.MovePointByLine(pt3, pt2, pt3, (dLengthTxt / 2));
                        else
                            pt3 = Geom2D.GeometryEngine2D.MovePointByLine(pt3, pt2, pt3, dLengthTxt);
                        e.render.Drawline(pt2.x, pt2.y, 0, pt3.x, pt3.y, 0, 0);
                        j++;
                    }
                }
            }
            // Right lines start along lineLeftBase with positive offsets. They are skipped where
            // bRightCouldLine is false, and the label flag chooses the trim on the lineBottomBase
            // end.
            if (this.listRightLength_Num.Count != 0)
            {
                pt4 = Geom2D.GeometryEngine2D.MovePointByLine(ptLeftTop, ptLeftBottom, ptLeftTop, dLengthTxt);
                pt5 = Geom2D.GeometryEngine2D.MovePointByLine(ptLeftBottom, ptLeftTop, ptLeftBottom, dLengthTxt);
                if (bRightCouldLine[0])
                    e.render.Drawline(pt4.x, pt4.y, 0, pt5.x, pt5.y, 0, 0);

                k = 0;
                for (int ix = 0; ix < this.listRightLength_Num.Count; ix++)
                {
                    for (int iy = 0; iy < (int)this.listRightLength_Num[ix]; iy++)
                    {
                        Geom2D.GeometryEngine2D.LineOffset(ref pt4, ref pt5, (int)this.listRightLength_Value[ix], (int)this.listRightLength_Value[ix]);
                        Geom2D.Line2D lineTmp = new Geom2D.Line2D(pt4, pt5);
                        Geom2D.GeometryEngine2D.CrossLineLine(lineBottomBase, lineTmp, ref pt4);
                        Geom2D.GeometryEngine2D.CrossLineLine(lineBottom, lineTmp, ref pt5);
                        if (bRightCouldLabel[k])
                            pt4 = Geom2D.GeometryEngine2D.MovePointByLine(pt4, pt5, pt4, (dLengthTxt / 2));
                        else
                            pt4 = Geom2D.GeometryEngine2D.MovePointByLine(pt4, pt5, pt4, dLengthTxt);
                        pt5 = Geom2D.GeometryEngine2D.MovePointByLine(pt5, pt4, pt5, dLengthTxt);
                        if (bRightCouldLine[k + 1])
                            e.render.Drawline(pt4.x, pt4.y, 0, pt5.x, pt5.y, 0, 0);
                        k++;
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// 命令的主要功能代码
        /// </summary>
        public override bool Execute()
        {
            // The dialog reads localized text through stringParserService and is owned by the
            // workbench window.
            BELSAZO.CAD.Gui.Axis.AddRectAxisDlg dlg = new BELSAZO.CAD.Gui.Axis.AddRectAxisDlg(stringParserService);
            dlg.Owner = (Form)WorkbenchSingleton.Workbench;
            dlg.InitializeLanguage();

            // Measurement buffers live outside the loop, so values measured in one pass reach the
            // dialog in the next.
            ArrayList list_num = new ArrayList();
            ArrayList list_value = new ArrayList();

            do
            {
                // Reset on every pass, so the loop repeats only when this showing of the dialog
                // asks for a measurement.
                dlg.bMeasureInDrawing = false;
                // A measurement from the previous pass goes into the dialog before it is shown.
                // The flag is then cleared so the preview runs again during the insertion pick.
                if (this.bMeasureInDrawing)
                {
                    dlg.GetParaFromManual(list_num, list_value);
                    this.bMeasureInDrawing = false;
                }

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // All four count lists empty ends the command with false, so the drawing code
                    // always has spans on at least one side.
                    if (dlg.listUpWidth_Num.Count == 0 && dlg.listDownWidth_Num.Count == 0 &&
                        dlg.listLeftLength_Num.Count == 0 && dlg.listRightLength_Num.Count == 0) return false;

                    // Copies are taken because InitialScale scales these lists in place, and the
                    // dialog's own lists must stay as entered.
                    this.listUpWidth_Num = new ArrayList(dlg.listUpWidth_Num);
                    this.listUpWidth_Value = new ArrayList(dlg.listUpWidth_Value);
                    this.listDownWidth_Num = new ArrayList(dlg.listDownWidth_Num);
                    this.listDownWidth_Value = new ArrayList(dlg.listDownWidth_Value);
                    this.listLeftLength_Num = new ArrayList(dlg.listLeftLength_Num);
                    this.listLeftLength_Value = new ArrayList(dlg.listLeftLength_Value);
                    this.listRightLength_Num = new ArrayList(dlg.listRightLength_Num);
                    this.listRightLength_Value = new ArrayList(dlg.listRightLength_Value);
                    this.dOffX = dlg.dInsertX;
                    this.dOffY = dlg.dInsertY;

                    // Scaled once, right after copying; the preview and Drawaxis both read the
                    // scaled fields.
                    InitialScale();		//初始化

                    // Degrees to radians; double.Parse throws on text it cannot parse.
                    dXangle = double.Parse(dlg.textBox_XAngle.Text) * Math.PI / 180.0;
                    dYangle = double.Parse(dlg.textBox_YAngle.Text) * Math.PI / 180.0;
                    // Rejects direction pairs that differ by about 0, π or 2π radians (tolerance
                    // 0.001), where the boundary lines would be parallel and have no corner
                    // intersections. For 0° and 180° the difference is π, so the command ends with
                    // false.
                    if (Math.Abs(dXangle - dYangle) < 0.001 || Math.Abs(Math.Abs(dXangle - dYangle) - Math.PI) < 0.001 || Math.Abs(Math.Abs(dXangle - dYangle) - 2 * Math.PI) < 0.001)			//平行？？
                        return false;

                    // ConvertPrompt matches this exact text to localize it and sets nStep to 1,
                    // which turns on point checking in InputDispose.
                    axvdpro.Prompt("Insertion point:");		//插入点

                    // The result is a coordinate array; the grid origin is this point minus the
                    // insertion offset.
                    double[] pt = (double[])axvdpro.Utility.GetPoint();
                    // Checked before the null test; when AfterWaitInput reports true, the command
                    // ends without drawing.
                    if (this.AfterWaitInput()) return false;
                    if (pt == null) return false;

                    // Prepares the axis layer before Drawaxis looks it up by name.
                    Settings.Instance.InitializeLayer(VDLib.LayerEnum.axis, this.DrawArea);

                    Drawaxis(new Geom2D.Point2D(pt[0] - this.dOffX, pt[1] - this.dOffY));
                }
                else
                {
                    // Closed without OK: only a measurement request keeps the loop going. Any
                    // other close leaves the flag false, so the loop exits and Execute returns
                    // true.
                    if (dlg.bMeasureInDrawing)
                    {
                        this.bMeasureInDrawing = true;
                        // Cleared so a new measurement replaces the previous one instead of adding
                        // to it.
                        list_num.Clear();
                        list_value.Clear();
                        this.GetParaFromDrawing(ref list_num, ref list_value);
                        if (this.AfterWaitInput()) return false;
                    }
                }

                // With Manual start position, later showings use the dialog's Location property.
                dlg.StartPosition = FormStartPosition.Manual;
            }
            while (dlg.bMeasureInDrawing);

            return true;
        }
        /// <summary>
        /// 访问图中轴网
        /// </summary>
        private void GetParaFromDrawing(ref ArrayList list_num, ref ArrayList list_value)
        {
            // ConvertPrompt localizes this prompt but leaves nStep as it is.
            axvdpro.Prompt("Select Axis:");		//选择一条轴线
            // A null point leaves the lists empty.
            object pt = axvdpro.Utility.GetPoint();
            if (pt != null)
            {
                // A temporary named selection, removed right after the hit test, before
                // SearchAxisCrossNodeByLine adds one under the same name.
                VDrawI5.vdSelection ss = axvdpro.ActiveDocument.Selections.Add("SELSE_TEMP_CmdAxisAddRect");
                VDrawI5.vdFigure pFigure = ss.SelectAtPoint(pt);		//射线法获取线
                axvdpro.ActiveDocument.Selections.RemoveItem(ss);

                // Only a figure that IsAxisLine accepts is measured, and it is then cast to a
                // line.
                if (IsAxisLine(pFigure))
                    SearchAxisCrossNodeByLine((VDrawI5.vdLine)pFigure, ref list_num, ref list_value);
            }
        }
        /// <summary>
        /// 以一条直线查询轴网的交点
        /// </summary>
        private void SearchAxisCrossNodeByLine(VDrawI5.vdLine figure, ref ArrayList list_num, ref ArrayList list_value)
        {
            // Selects all document entities, keeps the axis lines through GetAxisLine, then
            // removes the temporary selection.
            VDrawI5.vdSelection ss = axvdpro.ActiveDocument.Selections.Add("SELSE_TEMP_CmdAxisAddRect");
            ss.Select("ALL", new double[3] { -1d, -1d, 0d }, new double[3] { 1d, 1d, 0d });
            VDrawI5.vdLine[] aLine = GetAxisLine(ss);		//获取所有轴线
            axvdpro.ActiveDocument.Selections.RemoveItem(ss);

            Geom2D.Point2D pLA, pLB, pL1, pL2;
            Geom2D.Point2D pt = new BELSAZO.Common.Geometry2D.Point2D();
            double dAngle;
            BELSAZO.Common.Types.Point2D_List listCross = new BELSAZO.Common.Types.Point2D_List();
            // Another axis line counts as a crossing when Degree puts it within 1 of 90 or 270
            // against the picked line and CrossSegSeg returns 1 for the two segments. The picked
            // line itself is skipped by ID.
            foreach (VDrawI5.vdLine xi in aLine)
            {
                if (xi.ID != figure.ID)
                {
                    pLA = new Geom2D.Point2D(((double[])xi.StartPoint)[0], ((double[])xi.StartPoint)[1]);
                    pLB = new BELSAZO.Common.Geometry2D.Point2D(((double[])xi.EndPoint)[0], ((double[])xi.EndPoint)[1]);
                    pL1 = new Geom2D.Point2D(((double[])figure.StartPoint)[0], ((double[])figure.StartPoint)[1]);
                    pL2 = new Geom2D.Point2D(((double[])figure.EndPoint)[0], ((double[])figure.EndPoint)[1]);

                    dAngle = Geom2D.GeometryEngine2D.Degree(pLA, pLB, pL1, pL2);
                    if (Math.Abs(dAngle - 90) < 1 || Math.Abs(dAngle - 270) < 1)
                        if (Geom2D.GeometryEngine2D.CrossSegSeg(pLA, pLB, pL1, pL2, ref pt) == 1)
                            listCross.Add(pt);
                }
            }
            // Sorts the crossings along the picked line's start-to-end direction, so neighbouring
            // entries are adjacent axes and their distances are spans.
            listCross.SortDir(new Geom2D.Vector2D(new Geom2D.Point2D(((double[])figure.StartPoint)[0], ((double[])figure.StartPoint)[1]), new Geom2D.Point2D(((double[])figure.EndPoint)[0], ((double[])figure.EndPoint)[1])));

            int nCount = 0;
            int nLastValue = 0;
            double dDist;
            // With fewer than two crossings no span is produced and both lists stay empty.
            for (int i = 1; i < listCross.Count; i++)
            {
                dDist = Math.Abs(Geom2D.GeometryEngine2D.Dist2P(listCross[i], listCross[i - 1]));
                // Each gap passes through AntiScale before grouping; values returned by the dialog
                // go through ApplyScale after OK.
                dDist = AntiScale(dDist);
                // A gap within 1 unit of the previous distinct value extends that group's count.
                // Gaps 6000, 6000.4, 3000 become counts {2,1} and values {6000,3000}. Values are
                // rounded to int.
                if (list_value.Count > 0 && Math.Abs(nLastValue - dDist) < 1 && nLastValue > 0)
                {
                    // Joining needs an existing group and a positive last value. A gap that rounds
                    // to 0 sets nLastValue to 0, so the next gap always opens a new group.
                    nCount = (int)list_num[list_num.Count - 1];
                    nCount++;
                    list_num[list_num.Count - 1] = nCount;
                }
                else
                {
                    // nLastValue stays at the group's first rounded value while later gaps join,
                    // so drift is measured against that value and not against the previous gap.
                    nCount = 1;
                    list_num.Add(nCount);
                    list_value.Add((int)Math.Round(dDist));
                    nLastValue = (int)Math.Round(dDist);
                }
            }
        }

        /// <summary>
        /// 作图插入轴网
        /// </summary>
        private void Drawaxis(Geom2D.Point2D ptOrigin)
        {
            // Runs the same totals, flags and corner geometry as DrawDynamicDraft, with ptOrigin
            // in place of the cursor, but adds real line entities to the document.
            int width, length;
            int numCountXMax = 0;
            int numCountYMax = 0;
            int valueWidthSum, valueWidthSum2;
            int valueLengthSum, valueLengthSum2;
            int valueUpWidth, valueDownWidth;
            int valueLeftLength, valueRightLength;

            #region 轴线标注数据处理
            valueUpWidth = 0;
            valueWidthSum2 = 0;
            for (int ixWidth = 0; ixWidth < this.listUpWidth_Num.Count; ixWidth++)
            {
                valueUpWidth += (int)this.listUpWidth_Num[ixWidth] * (int)this.listUpWidth_Value[ixWidth];
                valueWidthSum2 += (int)this.listUpWidth_Num[ixWidth];
            }
            numCountXMax = Math.Max(valueWidthSum2, numCountXMax);

            valueDownWidth = 0;
            valueWidthSum2 = 0;
            for (int ixWidth = 0; ixWidth < this.listDownWidth_Num.Count; ixWidth++)
            {
                valueDownWidth += (int)this.listDownWidth_Num[ixWidth] * (int)this.listDownWidth_Value[ixWidth];
                valueWidthSum2 += (int)this.listDownWidth_Num[ixWidth];
            }
            numCountXMax = Math.Max(valueWidthSum2, numCountXMax);

            width = Math.Max(valueUpWidth, valueDownWidth);	//X轴总长

            valueLeftLength = 0;
            valueLengthSum2 = 0;
            for (int ixLength = 0; ixLength < this.listLeftLength_Num.Count; ixLength++)
            {
                valueLeftLength += (int)this.listLeftLength_Num[ixLength] * (int)this.listLeftLength_Value[ixLength];

                valueLengthSum2 += (int)this.listLeftLength_Num[ixLength];
            }
            numCountYMax = Math.Max(valueLengthSum2, numCountYMax);

            valueRightLength = 0;
            valueLengthSum2 = 0;
            for (int ixLength = 0; ixLength < this.listRightLength_Num.Count; ixLength++)
            {
                valueRightLength += (int)this.listRightLength_Num[ixLength] * (int)this.listRightLength_Value[ixLength];

                valueLengthSum2 += (int)this.listRightLength_Num[ixLength];
            }
            numCountYMax = Math.Max(valueLengthSum2, numCountYMax);
            length = Math.Max(valueLeftLength, valueRightLength);	//Y轴总长

            // As in the preview, an empty axis direction borrows the other extent.
            if (this.listUpWidth_Num.Count == 0 && this.listDownWidth_Num.Count == 0)	width = length;
            if (this.listLeftLength_Num.Count == 0 && this.listRightLength_Num.Count == 0)	length = width;
            #endregion

            #region 上下轴号标注方案
            valueWidthSum2 = 0;
            for (int ix = 0; ix < this.listUpWidth_Num.Count; ix++)
                valueWidthSum2 += (int)this.listUpWidth_Num[ix];
            bool[] bUpCouldLabel = new bool[valueWidthSum2];
            int[] iUpWidthRow = new int[valueWidthSum2 + 1];
            bool[] bUpCouldLine = new bool[valueWidthSum2 + 1];
            for (int i = 0; i < bUpCouldLine.Length; i++) bUpCouldLine[i] = true;

            valueWidthSum2 = 0;
            for (int ix = 0; ix < this.listDownWidth_Num.Count; ix++)
                valueWidthSum2 += (int)this.listDownWidth_Num[ix];
            bool[] bDownCouldLabel = new bool[valueWidthSum2];
            int[] iDownWidthRow = new int[valueWidthSum2 + 1];
            bool[] bDownCouldLine = new bool[valueWidthSum2 + 1];
            for (int i = 0; i < bDownCouldLine.Length; i++) bDownCouldLine[i] = true;

            // The longer side is tested against the shorter side's total; equal totals take the
            // else branch.
            if (valueUpWidth > valueDownWidth)
            {
                int i = 0;
                valueWidthSum = 0;
                for (int ix = 0; ix < this.listUpWidth_Num.Count; ix++)
                {
                    for (int iy = 0; iy < (int)this.listUpWidth_Num[ix]; iy++)
                    {
                        valueWidthSum += (int)this.listUpWidth_Value[ix];

                        if ((width - valueWidthSum) < valueDownWidth)
                            bUpCouldLabel[i] = true;
                        else
                            bUpCouldLabel[i] = false;
                        i++;
                    }
                }

                for (int i2 = 0; i2 < bDownCouldLabel.Length; i2++)
                    bDownCouldLabel[i2] = true;
            }
            else
            {
                int i = 0;
                valueWidthSum = 0;
                for (int ix = 0; ix < this.listDownWidth_Num.Count; ix++)
                {
                    for (int iy = 0; iy < (int)this.listDownWidth_Num[ix]; iy++)
                    {
                        valueWidthSum += (int)this.listDownWidth_Value[ix];

                        if ((width - valueWidthSum) < valueUpWidth)
                            bDownCouldLabel[i] = true;
                        else
                            bDownCouldLabel[i] = false;
                        i++;
                    }
                }

                for (int i2 = 0; i2 < bUpCouldLabel.Length; i2++)
                    bUpCouldLabel[i2] = true;
            }

            int k = 0;
            valueWidthSum = 0;
            iUpWidthRow[0] = 0;
            for (int ix = 0; ix < this.listUpWidth_Num.Count; ix++)
            {
                for (int iy = 0; iy < (int)this.listUpWidth_Num[ix]; iy++)
                {
                    k++;
                    valueWidthSum += (int)this.listUpWidth_Value[ix];
                    iUpWidthRow[k] = valueWidthSum;
                }
            }

            k = 0;
            valueWidthSum = 0;
            iDownWidthRow[0] = 0;
            for (int ix = 0; ix < this.listDownWidth_Num.Count; ix++)
            {
                for (int iy = 0; iy < (int)this.listDownWidth_Num[ix]; iy++)
                {
                    k++;
                    valueWidthSum += (int)this.listDownWidth_Value[ix];
                    iDownWidthRow[k] = valueWidthSum;
                }
            }
            // Coinciding up and down positions hide the down line, so each such position gets one
            // entity, from the up pass.
            for (int ix = 0; ix < iUpWidthRow.Length; ix++)
            {
                for (int iy = 0; iy < iDownWidthRow.Length; iy++)
                {
                    if ((width - iUpWidthRow[ix]) == iDownWidthRow[iy])
                    {
                        if (ix > 0) bUpCouldLabel[ix - 1] = false;
                        if (iy > 0) bDownCouldLabel[iy - 1] = false;
                        bDownCouldLine[iy] = false;
                    }
                }
            }
            // No up spans: restores the last down line, which the {0} up row would otherwise hide.
            if (bUpCouldLabel.Length == 0)
                bDownCouldLine[bDownCouldLine.Length - 1] = true;
            #endregion

            #region 左右轴号标注方案
            valueLengthSum2 = 0;
            for (int ix = 0; ix < this.listLeftLength_Num.Count; ix++)
                valueLengthSum2 += (int)this.listLeftLength_Num[ix];
            bool[] bLeftCouldLabel = new bool[valueLengthSum2];
            int[] iLeftLengthRow = new int[valueLengthSum2 + 1];
            bool[] bLeftCouldLine = new bool[valueLengthSum2 + 1];
            for (int i = 0; i < bLeftCouldLine.Length; i++) bLeftCouldLine[i] = true;

            valueLengthSum2 = 0;
            for (int ix = 0; ix < this.listRightLength_Num.Count; ix++)
                valueLengthSum2 += (int)this.listRightLength_Num[ix];
            bool[] bRightCouldLabel = new bool[valueLengthSum2];
            int[] iRightLengthRow = new int[valueLengthSum2 + 1];
            bool[] bRightCouldLine = new bool[valueLengthSum2 + 1];
            for (int i = 0; i < bRightCouldLine.Length; i++) bRightCouldLine[i] = true;

            if (valueLeftLength > valueRightLength)
            {
                int i = 0;
                valueLengthSum = 0;
                for (int ix = 0; ix < this.listLeftLength_Num.Count; ix++)
                {
                    for (int iy = 0; iy < (int)this.listLeftLength_Num[ix]; iy++)
                    {
                        valueLengthSum += (int)this.listLeftLength_Value[ix];
                        iLeftLengthRow[i] = valueLengthSum;
                        if ((length - valueLengthSum) < valueRightLength)
                            bLeftCouldLabel[i] = true;
                        else
                            bLeftCouldLabel[i] = false;
                        i++;
                    }
                }

                for (int i2 = 0; i2 < bRightCouldLabel.Length; i2++)
                    bRightCouldLabel[i2] = true;
            }
            else
            {
                int i = 0;
                valueLengthSum = 0;
                for (int ix = 0; ix < this.listRightLength_Num.Count; ix++)
                {
                    for (int iy = 0; iy < (int)this.listRightLength_Num[ix]; iy++)
                    {
                        valueLengthSum += (int)this.listRightLength_Value[ix];
                        iRightLengthRow[i] = valueLengthSum;
                        if ((length - valueLengthSum) < valueLeftLength)
                            bRightCouldLabel[i] = true;
                        else
                            bRightCouldLabel[i] = false;
                        i++;
                    }
                }

                for (int i2 = 0; i2 < bLeftCouldLabel.Length; i2++)
                    bLeftCouldLabel[i2] = true;
            }

            int j = 0;
            valueLengthSum = 0;
            iLeftLengthRow[0] = 0;
            for (int ix = 0; ix < this.listLeftLength_Num.Count; ix++)
            {
                for (int iy = 0; iy < (int)this.listLeftLength_Num[ix]; iy++)
                {
                    j++;
                    valueLengthSum += (int)this.listLeftLength_Value[ix];
                    iLeftLengthRow[j] = valueLengthSum;
                }
            }

            j = 0;
            valueLengthSum = 0;
            iRightLengthRow[0] = 0;
            for (int ix = 0; ix < this.listRightLength_Num.Count; ix++)
            {
                for (int iy = 0; iy < (int)this.listRightLength_Num[ix]; iy++)
                {
                    j++;
                    valueLengthSum += (int)this.listRightLength_Value[ix];
                    iRightLengthRow[j] = valueLengthSum;
                }
            }
            for (int ix = 0; ix < iLeftLengthRow.Length; ix++)
            {
                for (int iy = 0; iy < iRightLengthRow.Length; iy++)
                {
                    if ((length - iLeftLengthRow[ix]) == iRightLengthRow[iy])
                    {
                        if (ix > 0) bLeftCouldLabel[ix - 1] = false;
                        if (iy > 0) bRightCouldLabel[iy - 1] = false;
                        bRightCouldLine[iy] = false;
                    }
                }
            }
            if (bLeftCouldLabel.Length == 0)
                bRightCouldLine[bRightCouldLine.Length - 1] = true;
            #endregion

            Geom2D.Point2D pt2, pt3, pt4, pt5;
            Geom2D.Point2D ptLineA = new Geom2D.Point2D(ptOrigin);
            Geom2D.Point2D ptLineB = new BELSAZO.Common.Geometry2D.Point2D(ptOrigin.x + Math.Cos(this.dXangle), ptOrigin.y + Math.Sin(this.dXangle));
            Geom2D.Line2D lineLeftBase = new Geom2D.Line2D(ptLineA, ptLineB);//从ptOrigin 以angleX起始绘制的直线
            Geom2D.GeometryEngine2D.LineOffset(ref ptLineA, ref ptLineB, (double)length, (double)length);
            Geom2D.Line2D lineLeft = new Geom2D.Line2D(ptLineA, ptLineB);
            ptLineA = new Geom2D.Point2D(ptOrigin);
            ptLineB = new Geom2D.Point2D(ptOrigin.x + Math.Cos(this.dYangle), ptOrigin.y + Math.Sin(this.dYangle));
            Geom2D.Line2D lineBottomBase = new Geom2D.Line2D(ptLineA, ptLineB);//从ptOrigin 以angleY起始绘制的直线
            Geom2D.GeometryEngine2D.LineOffset(ref ptLineA, ref ptLineB, (double)(-width), (double)(-width));
            Geom2D.Line2D lineBottom = new Geom2D.Line2D(ptLineA, ptLineB);

            Geom2D.Point2D ptLeftTop = new Geom2D.Point2D(ptOrigin);
            Geom2D.Point2D ptLeftBottom = new Geom2D.Point2D();
            Geom2D.GeometryEngine2D.CrossLineLine(lineLeftBase, lineBottom, ref ptLeftBottom);
            Geom2D.Point2D ptRightTop = new Geom2D.Point2D();
            Geom2D.GeometryEngine2D.CrossLineLine(lineBottomBase, lineLeft, ref ptRightTop);
            Geom2D.Point2D ptRightBottom = new Geom2D.Point2D();
            Geom2D.GeometryEngine2D.CrossLineLine(lineLeft, lineBottom, ref ptRightBottom);

            Geom2D.Point2D pt0;
            pt0 = new Geom2D.Point2D();
            Geom2D.Point2D pt1;
            pt1 = new Geom2D.Point2D();

            // Same trim length as the preview, including its integer division.
            double dLengthTxt = 0.0;
            if (this.listUpWidth_Num.Count != 0 || this.listDownWidth_Num.Count != 0)
                dLengthTxt = width / numCountXMax / 3.0;
            else if (this.listLeftLength_Num.Count != 0 || this.listRightLength_Num.Count != 0)
                dLengthTxt = length / numCountYMax / 3.0;
            else
                dLengthTxt = Math.Max(width / numCountXMax, length / numCountYMax) / 3.0;

            #region 绘制轴线
            // Activates the axis layer and copies its pen style to the active pen, so the added
            // lines take the layer's style. FindName must find the layer that Execute initialized.
            this.DrawArea.SetActiveLayer2("轴线");
            VDrawI5.vdLayer layerAxis = this.DrawArea.VirtualVdraw.ActiveDocument.Layers.FindName("轴线");
            this.DrawArea.VirtualVdraw.ActiveDocument.ActivePenStyle = layerAxis.PenStyle;

            if (this.listUpWidth_Num.Count != 0)
            {
                pt0 = Geom2D.GeometryEngine2D.MovePointByLine(ptLeftBottom, ptRightBottom, ptLeftBottom, dLengthTxt);
                pt1 = Geom2D.GeometryEngine2D.MovePointByLine(ptRightBottom, ptLeftBottom, ptRightBottom, dLengthTxt);
                // Each AddLine result is invalidated right away so the new line is redrawn.
                Common.AddLine(axvdpro, pt0, pt1).Invalidate();

                k = 0;
                for (int ix = 0; ix < this.listUpWidth_Num.Count; ix++)
                {
                    for (int iy = 0; iy < (int)this.listUpWidth_Num[ix]; iy++)
                    {
                        Geom2D.GeometryEngine2D.LineOffset(ref pt0, ref pt1, (int)this.listUpWidth_Value[ix], (int)this.listUpWidth_Value[ix]);
                        Geom2D.Line2D lineTmp = new Geom2D.Line2D(pt0, pt1);
                        Geom2D.GeometryEngine2D.CrossLineLine(lineLeftBase, lineTmp, ref pt0);
                        Geom2D.GeometryEngine2D.CrossLineLine(lineLeft, lineTmp, ref pt1);
                        if (bUpCouldLabel[k])
                            pt0 = Geom2D.GeometryEngine2D.MovePointByLine(pt0, pt1, pt0, (dLengthTxt / 2));
                        else
                            pt0 = Geom2D.GeometryEngine2D.MovePointByLine(pt0, pt1, pt0, dLengthTxt);
                        pt1 = Geom2D.GeometryEngine2D.MovePointByLine(pt1, pt0, pt1, dLengthTxt);
                        Common.AddLine(axvdpro, pt0, pt1).Invalidate();
                        k++;
                    }
                }
            }
            if (this.listDownWidth_Num.Count != 0)
            {
                pt4 = Geom2D.GeometryEngine2D.MovePointByLine(ptLeftTop, ptRightTop, ptLeftTop, dLengthTxt);
                pt5 = Geom2D.GeometryEngine2D.MovePointByLine(ptRightTop, ptLeftTop, ptRightTop, dLengthTxt);
                // Down and right lines are added only where their line flag survived the
                // coincidence check, so no second entity is added over an up or left line.
                if (bDownCouldLine[0])
                    Common.AddLine(axvdpro, pt4, pt5).Invalidate();

                k = 0;
                for (int ix = 0; ix < this.listDownWidth_Num.Count; ix++)
                {
                    for (int iy = 0; iy < (int)this.listDownWidth_Num[ix]; iy++)
                    {
                        Geom2D.GeometryEngine2D.LineOffset(ref pt4, ref pt5, (-(int)this.listDownWidth_Value[ix]), (-(int)this.listDownWidth_Value[ix]));
                        Geom2D.Line2D lineTmp = new Geom2D.Line2D(pt4, pt5);
                        Geom2D.GeometryEngine2D.CrossLineLine(lineLeftBase, lineTmp, ref pt4);
                        Geom2D.GeometryEngine2D.CrossLineLine(lineLeft, lineTmp, ref pt5);
                        pt4 = Geom2D.GeometryEngine2D.MovePointByLine(pt4, pt5, pt4, dLengthTxt);
                        if (bDownCouldLabel[k])
                            pt5 = Geom2D.GeometryEngine2D.MovePointByLine(pt5, pt4, pt5, (dLengthTxt / 2));
                        else
                            pt5 = Geom2D.GeometryEngine2D.MovePointByLine(pt5, pt4, pt5, dLengthTxt);
                        if (bDownCouldLine[k + 1])
                            Common.AddLine(axvdpro, pt4, pt5).Invalidate();
                        k++;
                    }
                }
            }
            if (this.listLeftLength_Num.Count != 0)
            {
                pt2 = Geom2D.GeometryEngine2D.MovePointByLine(ptRightTop, ptRightBottom, ptRightTop, dLengthTxt);
                pt3 = Geom2D.GeometryEngine2D.MovePointByLine(ptRightBottom, ptRightTop, ptRightBottom, dLengthTxt);
                Common.AddLine(axvdpro, pt2, pt3).Invalidate();

                j = 0;
                for (int ix = 0; ix < this.listLeftLength_Num.Count; ix++)
                {
                    for (int iy = 0; iy < (int)this.listLeftLength_Num[ix]; iy++)
                    {
                        // Left lines step with negated values from lineLeft and are always added.
                        Geom2D.GeometryEngine2D.LineOffset(ref pt2, ref pt3, (-(int)this.listLeftLength_Value[ix]), (-(int)this.listLeftLength_Value[ix]));
                        Geom2D.Line2D lineTmp = new Geom2D.Line2D(pt2, pt3);
                        Geom2D.GeometryEngine2D.CrossLineLine(lineBottomBase, lineTmp, ref pt2);
                        Geom2D.GeometryEngine2D.CrossLineLine(lineBottom, lineTmp, ref pt3);
                        pt2 = Geom2D.GeometryEngine2D.MovePointByLine(pt2, pt3, pt2, dLengthTxt);
                        if (bLeftCouldLabel[j])
                            pt3 = Geom2D.GeometryEngine2D.MovePointByLine(pt3, pt2, pt3, (dLengthTxt / 2));
                        else
                            pt3 = Geom2D.GeometryEngine2D.MovePointByLine(pt3, pt2, pt3, dLengthTxt);
                        Common.AddLine(axvdpro, pt2, pt3).Invalidate();
                        j++;
                    }
                }
            }
            if (this.listRightLength_Num.Count != 0)
            {
                pt4 = Geom2D.GeometryEngine2D.MovePointByLine(ptLeftTop, ptLeftBottom, ptLeftTop, dLengthTxt);
                pt5 = Geom2D.GeometryEngine2D.MovePointByLine(ptLeftBottom, ptLeftTop, ptLeftBottom, dLengthTxt);
                if (bRightCouldLine[0])
                    Common.AddLine(axvdpro, pt4, pt5).Invalidate();

                k = 0;
                for (int ix = 0; ix < this.listRightLength_Num.Count; ix++)
                {
                    for (int iy = 0; iy < (int)this.listRightLength_Num[ix]; iy++)
                    {
                        // Right lines step with positive values from lineLeftBase.
                        Geom2D.GeometryEngine2D.LineOffset(ref pt4, ref pt5, (int)this.listRightLength_Value[ix], (int)this.listRightLength_Value[ix]);
                        Geom2D.Line2D lineTmp = new Geom2D.Line2D(pt4, pt5);
                        Geom2D.GeometryEngine2D.CrossLineLine(lineBottomBase, lineTmp, ref pt4);
                        Geom2D.GeometryEngine2D.CrossLineLine(lineBottom, lineTmp, ref pt5);
                        if (bRightCouldLabel[k])
                            pt4 = Geom2D.GeometryEngine2D.MovePointByLine(pt4, pt5, pt4, (dLengthTxt / 2));
                        else
                            pt4 = Geom2D.GeometryEngine2D.MovePointByLine(pt4, pt5, pt4, dLengthTxt);
                        pt5 = Geom2D.GeometryEngine2D.MovePointByLine(pt5, pt4, pt5, dLengthTxt);
                        if (bRightCouldLine[k + 1])
                            Common.AddLine(axvdpro, pt4, pt5).Invalidate();
                        k++;
                    }
                }
            }
            #endregion
        }

        public override void InputDispose(String strIn)
        {
            // nStep is 1 once ConvertPrompt has seen the insertion prompt. From then on typed
            // input must match the Position pattern, and a CheckRegEx result below 1 shows the
            // invalid-point message and drops the input.
            if (this.nStep == 1)
            {
                String pointEx = "Position";
                int iRet = CheckRegEx(strIn, pointEx);
                if (iRet < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    return;
                }
            }
            // Accepted input goes to the drawing engine as a command string.
            axvdpro.PostCommandString(strIn);
        }
        public override string ConvertPrompt(string strPrompt)
        {
            // Prompts not listed return an empty string.
            String str = String.Empty;

            switch (strPrompt)
            {
                case ("Insertion point:"):			//插入点
                    str = stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Insertion point}");
                    // Marks the insertion stage for InputDispose.
                    this.nStep = 1;
                    break;
                case ("Select Axis:"):	//选择轴线
                    str = stringParserService.Parse("${res:CMD.Prompt.Axis.Select Axis}");
                    break;
            }

            return str;
        }
    }

}
