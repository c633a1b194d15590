/*
 * Rescales column outlines on the "柱" layer, together with the integer dimension texts placed
 * around them, by one factor: the present scale divided by the target scale. chooseColumns
 * collects every entity in the document for axis lines and arcs. The user then picks one column or
 * window-selects several, and enters the two scales. For each column, magnifySingleColumn
 * intersects the outline with the axis geometry and, by how many lines and arcs cross it, calls
 * the double-line, single-line or no-line routine. Each routine derives corner points and a center
 * from the vertex pattern, bounding box or circle center, rescales dimensions found at those
 * points, then scales the outline about that center. Crossing points pass through the shared point
 * buffer and its index Num, which is reset before each column.
 */
using System;
using System.Windows.Forms;
using BELSAZO.CAD.Property;
using BELSAZO.DrawLib;
using BELSAZO.Common.Geometry2D;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 柱子放大
    /// </summary>
    class CmdColumnMagnify : AbstractParameterDesignCmd
    {
        #region 变量

        /// <summary>
        /// Buffer of axis crossing points for the column being processed. crossLineLine and
        /// crossLineArc write into it at index Num, and magnifySingleColumn reads only point[0]
        /// afterwards. It is reallocated for each pick in chooseColumns.
        /// </summary>
        private Point2D[] point;
        /// <summary>
        /// Next free slot in point. It must be set to 0 before each magnifySingleColumn call, or
        /// crossings from an earlier column would shift the slot that point[0] reads.
        /// </summary>
        private int Num;
        /// <summary>
        /// Offset applied in getLabelPoint to push both label points away from their dimension; the
        /// constructor sets it to 5.
        /// </summary>
        private double dimDistance;

        #endregion

        #region 构造函数

        /// <summary>
        /// 初始化一个<see cref="CmdColumnMagnify"/>类的实例 默认构造
        /// </summary>
        public CmdColumnMagnify()
        {
            // Fixes the command identifier string used by the base class and sets the label offset
            // that getLabelPoint works with.
            base.strID = "ZHFD";
            dimDistance = 5;
        }

        #endregion

        #region 方法

        /// <summary>
        /// 执行柱子放大命令
        /// </summary>
        /// <returns></returns>
        public override bool Execute()
        {
            // The previous selection set is emptied before picking, so figures still selected from
            // an earlier command are not highlighted or counted. The operateType string passed on
            // is forwarded unchanged to magnifySingleColumn. Execute returns true whether or not
            // chooseColumns succeeded.
            freePreviousSelected();
            this.chooseColumns("magnify");
            return true;
        }

        /// <summary>
        /// 释放掉自动选中的图元的选择集
        /// </summary>
        protected void freePreviousSelected()
        {
            VDrawI5.vdSelection pSelect;
            // Only empties the set and resets its highlight; the named set itself stays in the
            // document's selection collection.
            pSelect = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            if (pSelect != null)
            {
                pSelect.HighLight = VdConstHighLight.vdhlUnknown;
                pSelect.RemoveAll();
            }
        }

        /// <summary>
        /// Removes a named selection set left in the document, if there is one.
        /// </summary>
        private void removeSelection(string name)
        {
            // Unlike freePreviousSelected, this also removes the set from the collection, so a
            // later Add under the same name starts from a new, empty set.
            VDrawI5.vdSelection pSelect = axvdpro.ActiveDocument.Selections.FindName(name);
            if (pSelect != null)
            {
                pSelect.RemoveAll();
                axvdpro.ActiveDocument.Selections.RemoveItem(pSelect);
            }
        }
        #region 选择柱子
        /// <summary>
        /// 选择柱子 即将其外边的尺寸线放大
        /// </summary>
        /// <param name="operateType"></param>
        /// <returns></returns>
        protected bool chooseColumns(string operateType)
        {
            object pDummyPtStart = null;
            object pDummyPtEnd = null;
            
            // Both temporary sets are cleared out first, so the Add calls that follow create fresh
            // sets under these names even if an earlier run ended before its own cleanup.
            removeSelection("SELSE_TEMP_CmdSelect");
            removeSelection("SELSE_TEMP_Select");
            VDrawI5.vdSelection pSelect = axvdpro.ActiveDocument.Selections.Add("SELSE_TEMP_CmdSelect");
            VDrawI5.vdSelection pSelect1 = axvdpro.ActiveDocument.Selections.Add("SELSE_TEMP_Select");
            pSelect.HighLight = VdConstHighLight.vdhlUnknown;
            pSelect1.HighLight = VdConstHighLight.vdhlUnknown;
            // The whole drawing goes into pSelect1; the two null corner objects are passed only
            // because the "ALL" mode needs no window.
            pSelect1.Select("ALL", pDummyPtStart, pDummyPtEnd);
            VDrawI5.vdLine[] vdArrayLine = new VDrawI5.vdLine[pSelect1.Count];
            VDrawI5.vdArc[] vdArrayArc = new VDrawI5.vdArc[pSelect1.Count];
            // The arrays allocated on the two lines above are replaced here by the arrays these
            // calls return. Every column handled later is tested against these same axis lines and
            // arcs.
            vdArrayLine = GetAxisLine(pSelect1);
            vdArrayArc = GetAxisArc(pSelect1);
            axvdpro.Prompt("Choose object or first point:");
            // The picked point is used in two ways: to select a column directly under it, or, if
            // none is there, as the first corner of a selection window.
            object pickPt = axvdpro.Utility.GetPoint();

            // When AfterWaitInput returns true, the command ends at once with false, before any
            // figure is touched.
            if (AfterWaitInput())
            {
                return false;
            }

            if (pickPt != null)
            {
                VDrawI5.vdFigure figure = null;
                figure = pSelect.SelectAtPoint(pickPt);
                // The buffer size grows with the square of the entity count. For example, 10
                // entities give (10 − 1) × 10 × 2 = 180 slots. With a count of 0 or 1 the size is
                // 0.
                point = new Point2D[(pSelect1.Count - 1) * pSelect1.Count * 2];

                double dCurzoom = 0;
                double dZoom = 0;
                bool bCurzoom = false;
                bool bZoom = false;
                // Stays 1 when no scale is asked for, so figures processed without a prompt are
                // scaled by 1.
                double dScale = 1;

                // A direct hit counts only if the figure sits on the "柱" layer. A hit on any other
                // layer falls through to window selection.
                if (figure != null && "柱" == figure.LayerName)
                {
                    // The column stays highlighted while the scales are typed. The returned old
                    // highlight state is kept so every exit path below can put it back.
                    VDrawI5.VdConstHighLight figureTempHigher = HightLight(figure, VdConstHighLight.vdhlKeepHighlighted);
                    axvdpro.Prompt("present scale:");
                    bCurzoom = axvdpro.Utility.GetReal(ref dCurzoom);
                    if (AfterWaitInput())
                    {
                        return false;
                    }
                    // GetReal reports whether a number was entered; without one the highlight is
                    // restored and the command ends with false.
                    if (!bCurzoom)
                    {
                        this.HightLight(figure, figureTempHigher);
                        return false;
                    }

                    axvdpro.Prompt("magnify scale:");
                    bZoom = axvdpro.Utility.GetReal(ref dZoom);
                    if (AfterWaitInput())
                    {
                        return false;
                    }
                    if (!bZoom)
                    {
                        this.HightLight(figure, figureTempHigher);
                        return false;
                    }
                    try
                    {
                        // A zero target is sent into the catch block, so it ends the same way as
                        // any other failure: highlight restored, false returned. Example: present
                        // 100 and magnify 50 give dScale 2, doubling the column and its dimension
                        // values; present 100 and magnify 200 give 0.5.
                        if (dZoom == 0)
                            throw new DivideByZeroException();
                        dScale = dCurzoom / dZoom;
                    }
                    catch
                    {
                        this.HightLight(figure, figureTempHigher);
                        return false;
                    }
                    
                    // Crossing points for this column start again at slot 0, because
                    // magnifySingleColumn later reads point[0] as its crossing point.
                    Num = 0;
                    this.magnifySingleColumn(figure, operateType, vdArrayLine, vdArrayArc, dScale);
                    this.HightLight(figure, figureTempHigher);
                }
                else
                {
                    axvdpro.Prompt("Window select:");

                    pSelect.RemoveAll();
                    // pickPt is the first window corner and the user supplies the other. pSelect
                    // is emptied first so the direct-pick attempt does not carry over.
                    pSelect.StartSelectAtWindow(pickPt, false);
                    
                    //如果选中图元都不是ployline和arc，就不需要询问比例关系，所以下面提示if判断中有重叠部分

                    vdPolyline[] vroll = new vdPolyline[pSelect.Count];
                    vdCircle[] vrocircle = new vdCircle[pSelect.Count];
                    VDrawI5.VdConstHighLight[] hightlights = new VDrawI5.VdConstHighLight[pSelect.Count];
                    // Every slot asks for the kept-highlighted state. The array length equals
                    // pSelect.Count, which the HightLight overloads compare against the figure
                    // arrays.
                    for (int i = 0; i < hightlights.Length; i++)
                        hightlights[i] = VdConstHighLight.vdhlKeepHighlighted;
                    vroll = GetPolyLine(pSelect);
                    vrocircle = GetCircle(pSelect);
                    // The HightLight overloads return null when an array length differs from
                    // hightlights. Otherwise they return the previous states, which are restored
                    // on every exit below.
                    VDrawI5.VdConstHighLight[] tempPolylineHightlight = HightLight(vroll, hightlights);
                    VDrawI5.VdConstHighLight[] tempCircleHightlight = HightLight(vrocircle, hightlights);
                    if (pSelect.Count > 0)
                    {
                        // Only the first slot of each array is tested. When both are null, no
                        // scales are asked for, and dScale stays 1 for the loops below.
                        if (vroll[0] != null || vrocircle[0] != null)
                        {
                            axvdpro.Prompt("present scale:");
                            bCurzoom = axvdpro.Utility.GetReal(ref dCurzoom);

                            if (AfterWaitInput())
                            { 
                                return false; 
                            }
                            if (!bCurzoom)
                            {
                                HightLight(vroll, tempPolylineHightlight);
                                HightLight(vrocircle, tempCircleHightlight);
                                return false;
                            }
                            axvdpro.Prompt("magnify scale:");

                            bZoom = axvdpro.Utility.GetReal(ref dZoom);
                            if (AfterWaitInput())
                            { 
                                return false; 
                            }
                            if (!bZoom)
                            {
                                HightLight(vroll, tempPolylineHightlight);
                                HightLight(vrocircle, tempCircleHightlight);
                                return false;
                            }
                            try
                            {
                                if (dZoom == 0)
                                    throw new DivideByZeroException();
                                dScale = dCurzoom / dZoom;
                            }
                            catch
                            {
                                HightLight(vroll, tempPolylineHightlight);
                                HightLight(vrocircle, tempCircleHightlight);
                                return false;
                            }
                        }
                    }
                    // Each polyline on the "柱" layer is processed on its own, with Num reset. Null
                    // slots and figures on other layers are skipped without any prompt or change.
                    for (int k = 0; k < vroll.Length; k++)
                    {
                        if (vroll[k] != null)
                        {
                            
                            if ("柱" == vroll[k].LayerName)
                            {
                                Num = 0;
                                this.magnifySingleColumn((vdFigure)vroll[k], operateType, vdArrayLine, vdArrayArc, dScale);
                            }
                        }
                    }
                    // Circles follow the same rule as polylines and use the same dScale, after all
                    // polylines are done.
                    for (int s = 0; s < vrocircle.Length; s++)
                    {
                        if (vrocircle[s] != null)
                        {
                            if ("柱" == vrocircle[s].LayerName)
                            {
                                Num = 0;
                                this.magnifySingleColumn((vdFigure)vrocircle[s], operateType, vdArrayLine, vdArrayArc, dScale);
                            }
                        }
                    }
                    HightLight(vroll, tempPolylineHightlight);
                    HightLight(vrocircle, tempCircleHightlight); 
                }
            }

            // On a normal finish both temporary sets are emptied and removed from the document.
            // The early false returns above leave them in place, so removeSelection clears them on
            // the next run.
            pSelect1.RemoveAll();
            pSelect.RemoveAll();
            axvdpro.ActiveDocument.Selections.RemoveItem(pSelect);
            axvdpro.ActiveDocument.Selections.RemoveItem(pSelect1);
            
            return true;
        }
        #endregion
        
        #region
        /// <summary>
        /// 高亮显示传入的单个图元
        /// </summary>
        /// <param name="f"></param>
        /// <param name="newHightlight"></param>
        /// <returns></returns>
        private VDrawI5.VdConstHighLight HightLight(VDrawI5.vdFigure f, VDrawI5.VdConstHighLight newHightlight)
        {
            // Returns the state the figure had before, so a caller can pass it back later to undo
            // the highlight. Update and Invalidate make the new state appear right away.
            VDrawI5.VdConstHighLight oldHight = f.HighLight;

            f.HighLight = newHightlight;
            f.Update();
            f.Invalidate();

            return oldHight;
        }

        /// <summary>
        /// 高亮显示传入的多个折线图元
        /// </summary>
        /// <param name="polylines"></param>
        /// <param name="newHightlights"></param>
        /// <returns></returns>
        private VDrawI5.VdConstHighLight[] HightLight(vdPolyline[] polylines, VdConstHighLight[] newHightlights)
        {
            // A null array, a null state list or a length mismatch makes the whole call do nothing
            // and return null. In that case no figure's highlight is changed.
            if (polylines == null)
            {
                return null;
            }

            if (newHightlights == null)
            {
                return null;
            }

            if (polylines.Length != newHightlights.Length)
            {
                return null;
            }

            // Slots for null figures keep the enum's default value. Passing this array back as the
            // restore list is still fine, because those slots are skipped again.
            VdConstHighLight[] oldHightlights = new VdConstHighLight[polylines.Length];

            for (int i = 0; i < polylines.Length; i++)
            {
                if (polylines[i] != null)
                {
                    oldHightlights[i] = polylines[i].HighLight;
                    polylines[i].HighLight = newHightlights[i];

                    polylines[i].Update();
                    polylines[i].Invalidate();
                }
            }

            return oldHightlights;
        }

        /// <summary>
        /// 高亮显示传入的圆组
        /// </summary>
        /// <param name="circles"></param>
        /// <param name="newHightlights"></param>
        /// <returns></returns>
        private VdConstHighLight[] HightLight(vdCircle[] circles, VdConstHighLight[] newHightlights)
        {
            // Same contract as the polyline overload: nothing is changed on null or mismatched
            // input, and the returned array holds the prior states index by index.
            if (circles == null)
            {
                return null;
            }

            if (newHightlights == null)
            {
                return null;
            }

            if (circles.Length != newHightlights.Length)
            {
                return null;
            }

            VdConstHighLight[] oldHightlights = new VdConstHighLight[circles.Length];

            for (int i = 0; i < circles.Length; i++)
            {
                if (circles[i] != null)
                {
                    oldHightlights[i] = circles[i].HighLight;

                    circles[i].HighLight = newHightlights[i];

                    circles[i].Update();
                    circles[i].Invalidate();
                }
            }

            return oldHightlights;
        }
        #endregion

        /// <summary>
        /// 单个柱子的放大,得到给柱子加的轴线和直径
        /// </summary>
        /// <param name="figure"></param>
        /// <param name="operateType"></param>
        /// <param name="vdline"></param>
        /// <param name="vdarc"></param>
        private void magnifySingleColumn(VDrawI5.vdFigure figure, string operateType, VDrawI5.vdLine[] vdline, VDrawI5.vdArc[] vdarc,double scale)
        {
            // operateType is accepted but the body below does not read it. Only the scale and the
            // two axis arrays steer the result.
            object pIntersections = null;  //接收相交点的坐标值数组
            int i;
            int j;

            int nCount1 = 0;	         //把与polyline相交的直线数
            int nCount2 = 0;             //把与polyline相交的弧线数
            VDrawI5.vdLine[] tempvdLine = new VDrawI5.vdLine[vdline.Length];
            VDrawI5.vdArc[] tempArc = new VDrawI5.vdArc[vdarc.Length];
            double[,] center = new double[2, 3];

            // Only polyline and circle outlines are handled; any other figure returns at once, and
            // nothing is scaled.
            if (figure is VDrawI5.vdPolyline || figure is VDrawI5.vdCircle)
            {
                //轴线与图元相交
                for (i = 0; i < vdline.Length; i++)
                {
                    if (vdline[i] != null)
                    {
                        // Every axis line that hits the outline is copied in order into
                        // tempvdLine, and nCount1 counts them.
                        pIntersections = figure.IntersectWith(vdline[i], VDrawI5.VdConstInters.vdmAll);
                        if (pIntersections != null)
                        {
                            // center is overwritten on each hit, arcs after lines. So it ends up
                            // holding the intersection array of the last axis found, which the
                            // single-line branches use as their reference points.
                            center = (double[,])pIntersections;
                            tempvdLine[nCount1] = vdline[i];
                            nCount1++;
                        }
                    }
                }
                //轴圆弧与图元相交
                for (i = 0; i < vdarc.Length; i++)
                {
                    if (vdarc[i] != null)
                    {
                        pIntersections = figure.IntersectWith(vdarc[i], VDrawI5.VdConstInters.vdmAll);
                        if (pIntersections != null)
                        {
                            center = (double[,])pIntersections;
                            tempArc[nCount2++] = vdarc[i];
                        }
                    }
                }

            }
            else
            {
                return;
            }
            // CrossMatrix marks which unordered pairs of crossing lines have already been
            // intersected. The loop after it only restates the default false of a new bool array.
            bool[,] CrossMatrix = new bool[nCount1, nCount1];
            //初始化交叉标志为false
            for (i = 0; i < nCount1; i++)
            {
                for (j = 0; j < nCount1; j++)
                {
                    CrossMatrix[i, j] = false;
                }
            }
            // with lines
            if (nCount1 > 1)
            {
                // Slot 0 is preset so that point[0] holds a Point2D even if no pair of lines meets
                // inside both segments.
                point[0] = new Point2D();
                for (i = 0; i < nCount1; i++)
                {
                    for (j = 0; j < nCount1; j++)
                    {
                        // Each unordered pair is processed once because both [i,j] and [j,i] are
                        // checked. With 3 lines that gives calls for (0,1), (0,2) and (1,2), three
                        // in all.
                        if (i != j && !CrossMatrix[i, j] && !CrossMatrix[j, i])
                        {
                            CrossMatrix[i, j] = true;
                            this.crossLineLine(tempvdLine[i], tempvdLine[j]);
                        }
                    }
                }
                // Only the first stored crossing is used as the column's reference point, however
                // many pairs met.
                this.magnifyDimensionDoubleLine(point[0], figure, scale);
            }
            else if (nCount1 == 1 && nCount2 == 1)
            {
                // With exactly one line and one arc, their crossings (at most two) fill the buffer
                // from slot 0, and the first one is used.
                point[0] = new Point2D();
                this.crossLineArc(tempArc[0], tempvdLine[0]);
                this.magnifyDimensionDoubleLine(point[0], figure, scale);
            }
            else if (nCount1 == 1)
            {
                // A single line with no arc, or with two or more arcs, goes here. The reference
                // geometry passed on is the last intersection array, not the line's own endpoints.
                this.magnifyDimensionSingleLine(center, figure, tempvdLine[0], scale);
            }
            else if (nCount2 == 1)
            {
                // Only an arc hit and no line: the arc's intersection array and the arc itself
                // define the reference.
                this.magnifyDimensionSingleLine(center, figure, tempArc[0], scale);
            }
            else if (nCount1 == 0)
            {
                // Reached when no line crossed; with two or more arc hits and no line it also
                // lands here, since no earlier branch matches.
                this.magnifyDimensionNoneLine(figure, scale);
            }
        }
        /// <summary>
        /// Intersects two axis lines as finite segments. It appends the crossing to point at Num
        /// only when the crossing lies on both, so parallel or non-overlapping pairs add nothing.
        /// </summary>
        private void crossLineLine(VDrawI5.vdLine line1, VDrawI5.vdLine line2)
        {
            double[] dStart1 = new double[3]; double[] dStart2 = new double[3];
            double[] dEnd1 = new double[3]; double[] dEnd2 = new double[3];
            Point2D pt = new Point2D();

            dStart1 = (double[])line1.StartPoint;
            dStart2 = (double[])line2.StartPoint;
            dEnd1 = (double[])line1.EndPoint;
            dEnd2 = (double[])line2.EndPoint;

            Point2D s1 = new Point2D(dStart1[0], dStart1[1]);
            Point2D e1 = new Point2D(dEnd1[0], dEnd1[1]);
            Line2D line2d1 = new Line2D(s1, e1);

            Point2D s2 = new Point2D(dStart2[0], dStart2[1]);
            Point2D e2 = new Point2D(dEnd2[0], dEnd2[1]);
            Line2D line2d2 = new Line2D(s2, e2);

            Point2D p1 = line2d1.GetOnePos;
            Point2D p2 = line2d2.GetOnePos;

            // This is the determinant of the two directions; a magnitude under 1e-12 counts as
            // parallel and returns without storing anything.
            double determination = line2d1.GetDir ^ line2d2.GetDir;
            if (Math.Abs(determination) < 0.000000000001)
                return;

            double sp = (line2d2.GetDir ^ p1 - p2);

            //交点坐标;
            pt = p1 + line2d1.GetDir * (sp / determination);
            // The infinite-line crossing is kept only if it falls within both segments.
            if (GeometryEngine2D.IsOnSeg(pt, s1, e1) && GeometryEngine2D.IsOnSeg(pt, s2, e2))
            {
                point[Num++] = pt;
            }
        }
        /// <summary>
        /// 直线与圆弧相交求交点列表
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="line"></param>
        private void crossLineArc(VDrawI5.vdArc arc, VDrawI5.vdLine line)
        {
            //计算圆和直线的交点
            double[] dStart = new double[3]; double[] dEnd = new double[3];
            double[] dCenter = new double[3]; 
            Point2D[] pArr = new Point2D[2];
            double dAnle = 0;
            
            dStart = (double[])line.StartPoint;
            dEnd = (double[])line.EndPoint;
            dCenter = (double[])arc.CenterPoint;

            Point2D s = new Point2D(dStart[0], dStart[1]);
            Point2D e = new Point2D(dEnd[0], dEnd[1]);
            Point2D c = new Point2D(dCenter[0], dCenter[1]);

            // The sweep is made non-negative. Example: start 5.5 rad and end 0.5 rad give −5, plus
            // 2π ≈ 1.283 rad.
            dAnle = arc.EndAngle - arc.StartAngle;

            if (arc.EndAngle < arc.StartAngle)
                dAnle = dAnle + 2 * Math.PI;

            Arc2D arc2d = new Arc2D(c, arc.Radius, arc.StartAngle, dAnle);
            // The count returned limits how many of the two slots are copied, so zero, one or two
            // points are appended at Num.
            int intNum = GeometryEngine2D.CrossSegArc(s, e, arc2d, ref pArr[0], ref pArr[1]);
            for (int i = 0; i < intNum; i++)
            {
                point[Num++] = pArr[i];
            }
        }
        /// <summary>
        /// Returns the midpoint of two points as a 3-element array with z left at 0. The callers
        /// use it for a diagonal's midpoint as the scaling center.
        /// </summary>
        private double[] getCenterPoint(double dx1, double dy1, double dx2, double dy2)
        {
            double[] dCenter = new double[3];
            dCenter[0] = (dx1 + dx2) / 2;
            dCenter[1] = (dy1 + dy2) / 2;
            return dCenter;
        }
        /// <summary>
        /// 得到尺寸的位置坐标
        /// </summary>
        /// <param name="dimx1">尺寸第一点的横坐标</param>
        /// <param name="dimy1">尺寸第一点的纵坐标</param>
        /// <param name="dimx2">尺寸第二点的横坐标</param>
        /// <param name="dimy2">尺寸第二点的纵坐标</param>
        /// <param name="angle">尺寸中心点到柱子中心点的连线与x轴的夹角</param>
        /// <param name="dx">尺寸中心点到柱子中心点连线的竖直方向上的距离</param>
        /// <returns></returns>
        private double[] getLabelPoint(double dimx1, double dimy1, double dimx2, double dimy2, double angle, double dx)
        {
            double[] newPoint = null;
            // The angle is shifted by 0.005, scaled by 100 and truncated toward zero. So slightly
            // negative angles still count as non-negative: −0.0149 gives (int)(−0.99) = 0.
            if ((int)((angle + 0.005) * 100) >= 0)
            {
                if (dx >= 0)
                {
                    // The first point moves across the angle direction and the second along it,
                    // each by dimDistance. Example: angle 0 with dx ≥ 0 moves (x1, y1) to (x1, y1
                    // − 5) and (x2, y2) to (x2 + 5, y2).
                    dimx1 = dimx1 + dimDistance * Math.Sin(angle);
                    dimy1 = dimy1 - dimDistance * Math.Cos(angle);
                    dimx2 = dimx2 + dimDistance * Math.Cos(angle);
                    dimy2 = dimy2 + dimDistance * Math.Sin(angle);
                }
                else
                {
                    dimx1 = dimx1 - dimDistance * Math.Sin(angle);
                    dimy1 = dimy1 + dimDistance * Math.Cos(angle);
                    dimx2 = dimx2 - dimDistance * Math.Cos(angle);
                    dimy2 = dimy2 - dimDistance * Math.Sin(angle);
                }
            }
            else
            {
                // For negative angles the sine and cosine use −angle, and the sign of dx chooses
                // the direction. The four results come back as x1, y1, x2, y2.
                if (dx < 0)
                {
                    dimx1 = dimx1 + dimDistance * Math.Sin(-angle);
                    dimy1 = dimy1 + dimDistance * Math.Cos(-angle);
                    dimx2 = dimx2 - dimDistance * Math.Cos(-angle);
                    dimy2 = dimy2 + dimDistance * Math.Sin(-angle);
                }
                else
                {
                    dimx1 = dimx1 - dimDistance * Math.Sin(-angle);
                    dimy1 = dimy1 - dimDistance * Math.Cos(-angle);
                    dimx2 = dimx2 + dimDistance * Math.Cos(-angle);
                    dimy2 = dimy2 - dimDistance * Math.Sin(-angle);
                }
            }
            newPoint = new double[4];
            newPoint[0] = dimx1;
            newPoint[1] = dimy1;
            newPoint[2] = dimx2;
            newPoint[3] = dimy2;
            return newPoint;
        }
        /// <summary>
        /// 线和线求交点
        /// </summary>
        /// <param name="dStart1"></param>
        /// <param name="dEnd1"></param>
        /// <param name="dStart2"></param>
        /// <param name="dEnd2"></param>
        /// <returns></returns>
        private double[] CrossSegLine(double[] dStart1, double[] dEnd1, double[] dStart2, double[] dEnd2)
        {
            // The third element is a flag: 1 means no crossing found, 0 means x and y hold a valid
            // crossing. It starts at 1 so parallel lines return "none".
            Point2D pt = new Point2D();
            double[] point = new double[3]; point[2] = 1;

            Point2D s1 = new Point2D(dStart1[0], dStart1[1]);
            Point2D e1 = new Point2D(dEnd1[0], dEnd1[1]);
            Line2D line2d1 = new Line2D(s1, e1);

            Point2D s2 = new Point2D(dStart2[0], dStart2[1]);
            Point2D e2 = new Point2D(dEnd2[0], dEnd2[1]);
            Line2D line2d2 = new Line2D(s2, e2);
            
            Point2D p1 = line2d1.GetOnePos;
            Point2D p2 = line2d2.GetOnePos;

            double determination = line2d1.GetDir ^ line2d2.GetDir;
            if (Math.Abs(determination) < 0.000000000001)
                return point;
            double sp = (line2d2.GetDir ^ p1 - p2);
            pt = p1 + line2d1.GetDir * (sp / determination);
            // Only the first segment (dStart1 to dEnd1) bounds the result; the second pair is
            // treated as an infinite line.
            if (GeometryEngine2D.IsOnSeg(pt, s1, e1))
            {
                point[0] = pt.x;
                point[1] = pt.y;
                point[2] = 0;
            }
            return point;
        }
        /// <summary>
        /// //直线和圆弧求交点 
        /// </summary>
        /// <param name="dStart"></param>
        /// <param name="dEnd"></param>
        /// <param name="arc"></param>
        /// <returns></returns>
        private double[] CrossSegArc(double[] dStart, double[] dEnd, VDrawI5.vdArc arc)
        {
            // The third element uses the same flag convention as CrossSegLine: 1 means none, 0
            // means x and y are set.
            double[] point = new double[3]; point[2] = 1;//交点是否存在
            double[] dCenterp = new double[3];
            Point2D[] pArr = new Point2D[2];
            double dAnle = 0;
            dCenterp = (double[])arc.CenterPoint;

            Point2D s = new Point2D(dStart[0], dStart[1]);
            Point2D e = new Point2D(dEnd[0], dEnd[1]);
            Point2D c = new Point2D(dCenterp[0], dCenterp[1]);
            dAnle = arc.EndAngle - arc.StartAngle;
            if (arc.EndAngle < arc.StartAngle)
                dAnle = dAnle + 2 * Math.PI;
            Arc2D arc2d = new Arc2D(c, arc.Radius, arc.StartAngle, dAnle);
            GeometryEngine2D.CrossSegArc(s, e, arc2d, ref pArr[0], ref pArr[1]);
            // Only the first of the two possible crossings is examined and, if it lies on the
            // segment, returned. A second crossing is never reported.
            if (GeometryEngine2D.IsOnSeg(pArr[0], s, e))
            {
                point[0] = pArr[0].x;
                point[1] = pArr[0].y;
                point[2] = 0;//交点存在
            }
            return point;
        }

        #endregion

        #region 判断

        /// <summary>
        /// 判断方不方正
        /// </summary>
        /// <param name="polylineArray">顶点信息</param>
        /// <param name="length">长度</param>
        /// <returns>true:方正 false:不方正</returns>
        private bool isSquareColumniation(double[,] polylineArray, int length)
        {
            // Decides by vertex count whether the outline follows one of the four recognized
            // shapes. Five vertices always qualify. Seven, nine or thirteen qualify only when edge
            // v0→v1 is parallel to edge v2→v3. Every other count returns false and leads to the
            // bounding-box handling.
            bool isSquare = false;
            switch (length)
            {
                case 5:
                    isSquare = true;
                    break;
                case 7:
                case 9:
                case 13:
                    //是否平行
                    if (isParallel(polylineArray[0, 0], polylineArray[0, 1],
                        polylineArray[1, 0], polylineArray[1, 1],
                        polylineArray[2, 0], polylineArray[2, 1],
                        polylineArray[3, 0], polylineArray[3, 1]))
                    {
                        isSquare = true;
                    }
                    break;
                default:
                    break;
            }

            return isSquare;
        }
        /// <summary>
        /// Returns true when the determinant of the two segment directions is under 1e-12 in
        /// magnitude; coincident and opposite directions both count as parallel.
        /// </summary>
        private bool isParallel(double start1x, double start1y, double end1x, double end1y,
            double start2x, double start2y, double end2x, double end2y)
        {
            bool res = false;

            Point2D s1 = new Point2D(start1x, start1y);
            Point2D e1 = new Point2D(end1x, end1y);
            Line2D line2d1 = new Line2D(s1, e1);

            Point2D s2 = new Point2D(start2x, start2y);
            Point2D e2 = new Point2D(end2x, end2y);
            Line2D line2d2 = new Line2D(s2, e2);

            Point2D p1 = line2d1.GetOnePos;
            Point2D p2 = line2d2.GetOnePos;

            double determination = line2d1.GetDir ^ line2d2.GetDir;
            if (Math.Abs(determination) < 0.000000000001)
                res = true;

            return res;
        }

        //线和线求交点
        private double[] crossLineLine(
            double dx1, double dy1, double dx2, double dy2,
            double dx3, double dy3, double dx4, double dy4)
        {
            // Intersects the two lines as infinite lines, with no segment test. The z element of
            // the result stays 0.
            double[] point = new double[3];

            Point2D pt = new Point2D();

            Point2D s1 = new Point2D(dx1, dy1);
            Point2D e1 = new Point2D(dx2, dy2);
            Line2D line2d1 = new Line2D(s1, e1);

            Point2D s2 = new Point2D(dx3, dy3);
            Point2D e2 = new Point2D(dx4, dy4);
            Line2D line2d2 = new Line2D(s2, e2);

            Point2D p1 = line2d1.GetOnePos;
            Point2D p2 = line2d2.GetOnePos;

            double determination = line2d1.GetDir ^ line2d2.GetDir;
            // Parallel input returns null; callers read cPoint[0] or use the array as a center
            // directly.
            if (Math.Abs(determination) < 0.000000000001)
                return null;

            double sp = (line2d2.GetDir ^ p1 - p2);

            //交点坐标;
            pt = p1 + line2d1.GetDir * (sp / determination);

            point[0] = pt.x;
            point[1] = pt.y;

            return point;
        }

        #endregion

        #region 行为

        /// <summary>
        /// 情况A：柱子由一条polyline线构成
        /// </summary>
        /// <param name="crossPoint"></param>
        /// <param name="figure"></param>
        private void magnifyDimensionDoubleLine(Point2D crossPoint, VDrawI5.vdFigure figure, double scale)
        {
            // Sets the document's active color index to 3 before any dimension or figure is
            // changed here.
            axvdpro.ActiveDocument.ActiveColor.ColorIndex = 3;

            double[] point1 = null; double[] point2 = null;
            double[] point3 = null; double[] point4 = null;

            double[] centerPoint = { 0, 0, 0 };

            // The first four elements of the bounding box are used as two corners: [0],[1] and
            // [2],[3].
            double[] tempPoint = (double[])figure.GetBoundingBox();

            if (figure is VDrawI5.vdPolyline)
            {
                double[,] polylineArray = (double[,])((VDrawI5.vdPolyline)figure).VertexList;
                int length = polylineArray.GetLength(0);
                bool isSquare = false;
                // For recognized shapes, point1 and point2 are the ends of the reference edge,
                // point3 is the foot of the crossing on that edge, and point4 is the far end
                // shifted toward the crossing.
                isSquare = isSquareColumniation(polylineArray, length);
                if (isSquare)
                {
                    switch (length)
                    {
                        case 5:
                            {
                                // θ is the slope angle of edge v0→v1. It is used only in the
                                // non-vertical branch below, where the divisor is not near zero.
                                double angle = Math.Atan((polylineArray[1, 1] - polylineArray[0, 1]) / (polylineArray[1, 0] - polylineArray[0, 0]));
                                point1 = new double[3];
                                point1[0] = polylineArray[0, 0];
                                point1[1] = polylineArray[0, 1];
                                point2 = new double[3];
                                point2[0] = polylineArray[1, 0];
                                point2[1] = polylineArray[1, 1];
                                double dimDisX = polylineArray[2, 0];
                                double dimDisY = polylineArray[2, 1];
                                point3 = new double[3];
                                point4 = new double[3];
                                // The edge counts as vertical when |dx| × 100 truncates to 0, that
                                // is when |dx| < 0.01. Then the foot of the crossing is (v0.x,
                                // crossPoint.y).
                                if ((int)((polylineArray[1, 0] - polylineArray[0, 0]) * 100) == 0)
                                {
                                    point3[0] = polylineArray[0, 0];
                                    point3[1] = crossPoint.y;
                                }
                                else
                                {
                                    // x is really the y-value of edge v0→v1 at crossPoint.x.
                                    // Adding (crossPoint.y − x)·sinθ·(cosθ, sinθ) to
                                    // (crossPoint.x, x) gives the perpendicular foot of crossPoint
                                    // on the edge. Example: v0 = (0,0), v1 = (10,0), crossing
                                    // (4,3) give point3 = (4,0).
                                    double x = (polylineArray[1, 1] - polylineArray[0, 1]) * (crossPoint.x - polylineArray[0, 0]) / (polylineArray[1, 0] - polylineArray[0, 0]) + polylineArray[0, 1];
                                    point3[0] = crossPoint.x + (crossPoint.y - x) * Math.Sin(angle) * Math.Cos(angle);
                                    point3[1] = x + (crossPoint.y - x) * Math.Sin(angle) * Math.Sin(angle);
                                }
                                // v1 is moved by the offset from point3 to the crossing. In the
                                // example above, (10,0) + ((4,3) − (4,0)) = (10,3).
                                point4[0] = polylineArray[1, 0] - point3[0] + crossPoint.x;
                                point4[1] = crossPoint.y - point3[1] + polylineArray[1, 1];
                                // For five vertices the center is the midpoint of v0 and v2, the
                                // diagonal of the four-corner outline.
                                centerPoint = this.getCenterPoint(polylineArray[0, 0], polylineArray[0, 1],
                                    polylineArray[2, 0], polylineArray[2, 1]);
                            }
                            break;
                        case 7:
                            {
                                double angle = Math.Atan((polylineArray[1, 1] - polylineArray[0, 1]) / (polylineArray[1, 0] - polylineArray[0, 0]));
                                point1 = new double[3];
                                point1[0] = polylineArray[0, 0];
                                point1[1] = polylineArray[0, 1];
                                point2 = new double[3];
                                point2[0] = polylineArray[1, 0];
                                point2[1] = polylineArray[1, 1];
                                double dimDisX = polylineArray[2, 0];
                                double dimDisXR = polylineArray[3, 0];
                                double dimDisYR = polylineArray[4, 0];
                                double dimDisY = polylineArray[4, 1];
                                double dimDisYS = polylineArray[3, 1];
                                double dimDisXS = polylineArray[2, 1];
                                point3 = new double[3];
                                point4 = new double[3];
                                if ((int)((polylineArray[1, 0] - polylineArray[0, 0]) * 100) == 0)
                                {
                                    point3[0] = polylineArray[0, 0];
                                    point3[1] = crossPoint.y;
                                }
                                else
                                {
                                    double x = (polylineArray[1, 1] - polylineArray[0, 1]) * (crossPoint.x - polylineArray[0, 0]) / (polylineArray[1, 0] - polylineArray[0, 0]) + polylineArray[0, 1];
                                    point3[0] = crossPoint.x + (crossPoint.y - x) * Math.Sin(angle) * Math.Cos(angle);
                                    point3[1] = x + (crossPoint.y - x) * Math.Sin(angle) * Math.Sin(angle);
                                }
                                point4[0] = polylineArray[1, 0] - point3[0] + crossPoint.x;
                                point4[1] = crossPoint.y - point3[1] + polylineArray[1, 1];
                                // For seven vertices the diagonal used for the center runs from v0
                                // to v3.
                                centerPoint = this.getCenterPoint(polylineArray[0, 0], polylineArray[0, 1],
                                    polylineArray[3, 0], polylineArray[3, 1]);
                            }
                            break;

                        case 9:
                            {
                                double[] cPoint = new double[3];
                                // Edge lengths are compared in hundredths after adding 0.005,
                                // truncating and taking the absolute value. A difference of 0.8
                                // gives 80, while −0.8 gives (int)(−79.5) = −79, so 79.
                                int dxlabx = Math.Abs((int)((polylineArray[1, 0] - polylineArray[0, 0] + 0.005) * 100));
                                int dylabx = Math.Abs((int)((polylineArray[1, 1] - polylineArray[0, 1] + 0.005) * 100));
                                int dxlabxs = Math.Abs((int)((polylineArray[5, 0] - polylineArray[4, 0] + 0.005) * 100));
                                int dylabxs = Math.Abs((int)((polylineArray[5, 1] - polylineArray[4, 1] + 0.005) * 100));

                                // If edge v0→v1 is larger than edge v4→v5 in x or in y, v0 and v1
                                // are used directly. Otherwise the reference edge is rebuilt from
                                // shifted vertices below.
                                if (dxlabx > dxlabxs || dylabx > dylabxs)
                                {
                                    double angle = Math.Atan((polylineArray[1, 1] - polylineArray[0, 1]) / (polylineArray[1, 0] - polylineArray[0, 0]));

                                    point1 = new double[3];
                                    point1[0] = polylineArray[0, 0];
                                    point1[1] = polylineArray[0, 1];
                                    point2 = new double[3];
                                    point2[0] = polylineArray[1, 0];
                                    point2[1] = polylineArray[1, 1];
                                    double dimDisXS = polylineArray[2, 0];
                                    double dimDisYS = polylineArray[2, 1];

                                    point3 = new double[3];
                                    point4 = new double[3];
                                    if ((int)((polylineArray[1, 0] - polylineArray[0, 0]) * 100) == 0)
                                    {
                                        point3[0] = polylineArray[0, 0];
                                        point3[1] = crossPoint.y;
                                    }
                                    else
                                    {
                                        double x = (polylineArray[1, 1] - polylineArray[0, 1]) * (crossPoint.x - polylineArray[0, 0]) / (polylineArray[1, 0] - polylineArray[0, 0]) + polylineArray[0, 1];
                                        point3[0] = crossPoint.x + (crossPoint.y - x) * Math.Sin(angle) * Math.Cos(angle);
                                        point3[1] = x + (crossPoint.y - x) * Math.Sin(angle) * Math.Sin(angle);
                                    }
                                    point4[0] = polylineArray[1, 0] - point3[0] + crossPoint.x;
                                    point4[1] = crossPoint.y - point3[1] + polylineArray[1, 1];
                                    // The center is the midpoint between v5 and the crossing of
                                    // the infinite lines v1–v2 and v6–v7.
                                    cPoint = crossLineLine(polylineArray[1, 0], polylineArray[1, 1],
                                        polylineArray[2, 0], polylineArray[2, 1],
                                        polylineArray[6, 0], polylineArray[6, 1],
                                        polylineArray[7, 0], polylineArray[7, 1]);
                                    centerPoint = this.getCenterPoint(cPoint[0], cPoint[1], polylineArray[5, 0], polylineArray[5, 1]);
                                }
                                else
                                {
                                    double angle = Math.Atan((polylineArray[1, 1] - polylineArray[0, 1]) / (polylineArray[1, 0] - polylineArray[0, 0]));
                                    point1 = new double[3];
                                    // point1 is v0 moved by (v6 − v7), and point2 is v1 moved by
                                    // (v3 − v2). The line through them replaces edge v0→v1 in the
                                    // foot computation below.
                                    point1[0] = polylineArray[0, 0] - polylineArray[7, 0] + polylineArray[6, 0];
                                    point1[1] = polylineArray[6, 1] - polylineArray[7, 1] + polylineArray[0, 1];
                                    point2 = new double[3];
                                    point2[0] = polylineArray[3, 0] - polylineArray[2, 0] + polylineArray[1, 0];
                                    point2[1] = polylineArray[3, 1] - polylineArray[2, 1] + polylineArray[1, 1];

                                    double dimDisXR = polylineArray[4, 0];
                                    double dimDisYR = polylineArray[4, 1];
                                    point3 = new double[3];
                                    point4 = new double[3];
                                    if ((int)((polylineArray[1, 0] - polylineArray[0, 0]) * 100) == 0)
                                    {
                                        point3[0] = polylineArray[0, 0];
                                        point3[1] = crossPoint.y;
                                    }
                                    else
                                    {
                                        // Unlike the first branch, the edge height at crossPoint.x
                                        // comes from the shifted point1 and point2, while θ still
                                        // comes from the original edge v0→v1.
                                        double x = (point2[1] - point1[1]) * (crossPoint.x - point1[0]) / (point2[0] - point1[0]) + point1[1];
                                        point3[0] = crossPoint.x + (crossPoint.y - x) * Math.Sin(angle) * Math.Cos(angle);
                                        point3[1] = x + (crossPoint.y - x) * Math.Sin(angle) * Math.Sin(angle);
                                    }
                                    point4[0] = point2[0] - point3[0] + crossPoint.x;
                                    point4[1] = crossPoint.y - point3[1] + point2[1];
                                    cPoint = crossLineLine(polylineArray[1, 0], polylineArray[1, 1],
                                        polylineArray[2, 0], polylineArray[2, 1],
                                        polylineArray[4, 0], polylineArray[4, 1],
                                        polylineArray[5, 0], polylineArray[5, 1]);
                                    centerPoint = this.getCenterPoint(cPoint[0], cPoint[1], polylineArray[5, 0], polylineArray[5, 1]);
                                }
                            }
                            break;

                        case 13:
                            {
                                double[] cPoint = new double[3];
                                // For thirteen vertices, edge v0→v1 is compared with the span from
                                // v10 to v3, using the same hundredths rounding as the nine-vertex
                                // case.
                                int dxkuandu = Math.Abs((int)((polylineArray[1, 0] - polylineArray[0, 0] + 0.005) * 100));
                                int dykuandu = Math.Abs((int)((polylineArray[1, 1] - polylineArray[0, 1] + 0.005) * 100));
                                int dxzhuangui = Math.Abs((int)((polylineArray[3, 0] - polylineArray[10, 0] + 0.005) * 100));
                                int dyzhuangui = Math.Abs((int)((polylineArray[3, 1] - polylineArray[10, 1] + 0.005) * 100));

                                if (dxkuandu > dxzhuangui || dykuandu > dyzhuangui)
                                {
                                    double angle = Math.Atan((polylineArray[1, 1] - polylineArray[0, 1]) / (polylineArray[1, 0] - polylineArray[0, 0]));

                                    point1 = new double[3];
                                    point1[0] = polylineArray[0, 0];
                                    point1[1] = polylineArray[0, 1];
                                    point2 = new double[3];
                                    point2[0] = polylineArray[1, 0];
                                    point2[1] = polylineArray[1, 1];
                                    double dimDisX = polylineArray[6, 0];
                                    double dimDisY = polylineArray[6, 1];
                                    point3 = new double[3];
                                    point4 = new double[3];
                                    if ((int)((polylineArray[1, 0] - polylineArray[0, 0]) * 100) == 0)
                                    {
                                        point3[0] = polylineArray[0, 0];
                                        point3[1] = crossPoint.y;
                                    }
                                    else
                                    {
                                        double x = (polylineArray[1, 1] - polylineArray[0, 1]) * (crossPoint.x - polylineArray[0, 0]) / (polylineArray[1, 0] - polylineArray[0, 0]) + polylineArray[0, 1];
                                        point3[0] = crossPoint.x + (crossPoint.y - x) * Math.Sin(angle) * Math.Cos(angle);
                                        point3[1] = x + (crossPoint.y - x) * Math.Sin(angle) * Math.Sin(angle);
                                    }
                                    point4[0] = polylineArray[1, 0] - point3[0] + crossPoint.x;
                                    point4[1] = crossPoint.y - point3[1] + polylineArray[1, 1];
                                    centerPoint = this.getCenterPoint(polylineArray[3, 0], polylineArray[3, 1],
                                        polylineArray[9, 0], polylineArray[9, 1]);
                                }
                                else
                                {
                                    double angle = Math.Atan((polylineArray[1, 1] - polylineArray[0, 1]) / (polylineArray[1, 0] - polylineArray[0, 0]));
                                    point1 = new double[3];
                                    // The shifted ends use v10−v11 and v3−v2. The center is the
                                    // midpoint of v2 and v8, instead of v3 and v9 used in the
                                    // other branch.
                                    point1[0] = polylineArray[0, 0] - polylineArray[11, 0] + polylineArray[10, 0];
                                    point1[1] = polylineArray[10, 1] - polylineArray[11, 1] + polylineArray[0, 1];
                                    point2 = new double[3];
                                    point2[0] = polylineArray[3, 0] - polylineArray[2, 0] + polylineArray[1, 0];
                                    point2[1] = polylineArray[3, 1] - polylineArray[2, 1] + polylineArray[1, 1];

                                    double dimDisXR = polylineArray[4, 0];
                                    double dimDisYR = polylineArray[6, 1];

                                    point3 = new double[3];
                                    point4 = new double[3];
                                    if ((int)((polylineArray[1, 0] - polylineArray[0, 0]) * 100) == 0)
                                    {
                                        point3[0] = polylineArray[0, 0];
                                        point3[1] = crossPoint.y;
                                    }
                                    else
                                    {
                                        double x = (point2[1] - point1[1]) * (crossPoint.x - point1[0]) / (point2[0] - point1[0]) + point1[1];
                                        point3[0] = crossPoint.x + (crossPoint.y - x) * Math.Sin(angle) * Math.Cos(angle);
                                        point3[1] = x + (crossPoint.y - x) * Math.Sin(angle) * Math.Sin(angle);
                                    }
                                    point4[0] = point2[0] - point3[0] + crossPoint.x;
                                    point4[1] = crossPoint.y - point3[1] + point2[1];
                                    centerPoint = this.getCenterPoint(polylineArray[2, 0], polylineArray[2, 1],
                                        polylineArray[8, 0], polylineArray[8, 1]);
                                }
                            } break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Shapes that are not recognized use the bounding box: point1 and point2 lie
                    // on the edge at the [1] coordinate, point3 is the crossing's x on that edge,
                    // and point4 is the crossing's y at the [2] x.
                    point1 = new double[3];
                    point1[0] = tempPoint[0];
                    point1[1] = tempPoint[1];
                    point2 = new double[3];
                    point2[0] = tempPoint[2];
                    point2[1] = tempPoint[1];
                    double dimDisXSR = tempPoint[2];
                    double dimDisYS = tempPoint[3];
                    point3 = new double[3];
                    point3[0] = crossPoint.x;
                    point3[1] = tempPoint[1];
                    point4 = new double[3];
                    point4[0] = tempPoint[2];
                    point4[1] = crossPoint.y;
                    //多顶点柱子，其实只有两个顶点。再判断多个顶点柱子
                    if (length % 2 == 0)
                    {
                        // For an even count, the center is where the line from the midpoint of
                        // v0v1 to v[num1] crosses the line from the midpoint of v1v2 to v[num2].
                        // Example: 6 vertices give num1 = 3 % 5 = 3 and num2 = 4; 4 vertices give
                        // num1 = 2 and num2 = 3 % 3 = 0.
                        int num1 = (length / 2) % (length - 1);
                        int num2 = (num1 + 1) % (length - 1);

                        centerPoint = this.crossLineLine((polylineArray[0, 0] + polylineArray[1, 0]) / 2,
                           (polylineArray[0, 1] + polylineArray[1, 1]) / 2,
                           polylineArray[num1, 0],
                           polylineArray[num1, 1],
                           (polylineArray[1, 0] + polylineArray[2, 0]) / 2,
                           (polylineArray[1, 1] + polylineArray[2, 1]) / 2,
                           polylineArray[num2, 0],
                           polylineArray[num2, 1]);
                    }
                    else
                    {
                        // For an odd count, the center is the midpoint of v0 and the vertex
                        // halfway along. Seven vertices, for example, pair v0 with v3.
                        centerPoint = this.getCenterPoint(polylineArray[0, 0],
                            polylineArray[0, 1],
                            polylineArray[length / 2, 0],
                            polylineArray[length / 2, 1]);
                    }
                }
            }
            else
            {
                // Circles and polylines use the same bounding-box points here. Only a circle
                // replaces the {0,0,0} center with its own center point.
                point1 = new double[3];
                point1[0] = tempPoint[0];
                point1[1] = tempPoint[1];
                point2 = new double[3];
                point2[0] = tempPoint[2];
                point2[1] = tempPoint[1];
                double dimDisX = tempPoint[2];
                double dimDisY = tempPoint[3];
                point3 = new double[3];
                point3[0] = crossPoint.x;
                point3[1] = tempPoint[1];
                point4 = new double[3];
                point4[0] = tempPoint[2];
                point4[1] = crossPoint.y;
                //单顶点柱子
                if (figure is VDrawI5.vdCircle)
                {
                    centerPoint = (double[])((VDrawI5.vdCircle)figure).CenterPoint;
                }
            }

            // Dimensions are looked up at the four points while the outline is still unscaled. All
            // of them and the outline use the same center and factor, so they move together.
            this.magnifyDimension(point3, centerPoint, scale);
            this.magnifyDimension(point1, centerPoint, scale);
            this.magnifyDimension(point4, centerPoint, scale);
            this.magnifyDimension(point2, centerPoint, scale);

            // The column outline is scaled last, about the same center as its dimensions.
            figure.Scale(centerPoint, scale);
            figure.Invalidate();
        }
        /// <summary>
        /// 单条线情况
        /// </summary>
        /// <param name="tempPoint"></param>
        /// <param name="figure"></param>
        private void magnifyDimensionSingleLine(double[,] tempPoint, VDrawI5.vdFigure figure, VDrawI5.vdFigure lineOrArc, double scale)
        {
            axvdpro.ActiveDocument.ActiveColor.ColorIndex = 3;
            double[] point1 = null; double[] point2 = null;
            double[] point3 = null; double[] point4 = null;
            double[] centerPoint = { 0, 0, 0 };

            double[] tempPoint1 = (double[])figure.GetBoundingBox();

            // Number of rows in the intersection array passed in as tempPoint; the last row is at
            // point − 1.
            int point = tempPoint.GetLength(0);

            #region 有的lines是位于一个参考线框内部的轴线群，这时lines不必获取，
            //将此时的–各点置为参考线的–端点。

            double[] start = new double[3];
            // start and end begin as the first and last intersection points of the axis with the
            // outline. Their third element, initially 0, later serves as a "not found" flag.
            start[0] = tempPoint[0, 0]; start[1] = tempPoint[0, 1];
            
            double[] end = new double[3];
            end[0] = tempPoint[point - 1, 0]; end[1] = tempPoint[point - 1, 1];
            #endregion
            
            double[] tempPoint2 = new double[3];

            if (figure is VDrawI5.vdPolyline)
            {
                double[,] polylineArray = (double[,])((VDrawI5.vdPolyline)figure).VertexList;
                int length = polylineArray.GetLength(0);
                bool isSquare = false;
                isSquare = isSquareColumniation(polylineArray, length);
                if (isSquare)
                {
                    switch (length)
                    {
                        case 5:
                            {
                                // The reference corners are three consecutive points, v0, v1 and
                                // v2: edge point1→point2 is tested for the start crossing and edge
                                // point2→point3 for the end crossing.
                                point1 = new double[3];
                                point1[0] = polylineArray[0, 0];
                                point1[1] = polylineArray[0, 1];
                                point2 = new double[3];
                                point2[0] = polylineArray[1, 0];
                                point2[1] = polylineArray[1, 1];
                                point3 = new double[3];
                                point3[0] = polylineArray[2, 0];
                                point3[1] = polylineArray[2, 1];

                                centerPoint = this.getCenterPoint(polylineArray[0, 0], polylineArray[0, 1],
                                    polylineArray[2, 0], polylineArray[2, 1]);
                            }
                            break;
                        case 7:
                            {
                                point1 = new double[3];
                                point1[0] = polylineArray[0, 0];
                                point1[1] = polylineArray[0, 1];
                                point2 = new double[3];
                                point2[0] = polylineArray[1, 0];
                                point2[1] = polylineArray[1, 1];
                                point3 = new double[3];
                                // point3 is v4 moved by (v2 − v3), which stands in for the corner
                                // that the seven-vertex outline's extra vertices cut off.
                                point3[0] = polylineArray[2, 0] - polylineArray[3, 0] + polylineArray[4, 0];
                                point3[1] = polylineArray[4, 1] - polylineArray[3, 1] + polylineArray[2, 1];

                                centerPoint = this.getCenterPoint(polylineArray[0, 0], polylineArray[0, 1],
                                    polylineArray[3, 0], polylineArray[3, 1]);
                            }
                            break;

                        case 9:
                            {
                                double[] cPoint = new double[3];
                                int dxlabx = Math.Abs((int)((polylineArray[1, 0] - polylineArray[0, 0] + 0.005) * 100));
                                int dylabx = Math.Abs((int)((polylineArray[1, 1] - polylineArray[0, 1] + 0.005) * 100));
                                int dxlabxs = Math.Abs((int)((polylineArray[5, 0] - polylineArray[4, 0] + 0.005) * 100));
                                int dylabxs = Math.Abs((int)((polylineArray[5, 1] - polylineArray[4, 1] + 0.005) * 100));

                                if (dxlabx > dxlabxs || dylabx > dylabxs)
                                {
                                    point1 = new double[3];
                                    point1[0] = polylineArray[0, 0];
                                    point1[1] = polylineArray[0, 1];
                                    point2 = new double[3];
                                    point2[0] = polylineArray[1, 0];
                                    point2[1] = polylineArray[1, 1];
                                    point3 = new double[3];
                                    point3[0] = polylineArray[2, 0];
                                    point3[1] = polylineArray[2, 1];


                                    cPoint = crossLineLine(polylineArray[1, 0], polylineArray[1, 1],
                                        polylineArray[2, 0], polylineArray[2, 1],
                                        polylineArray[6, 0], polylineArray[6, 1],
                                        polylineArray[7, 0], polylineArray[7, 1]);
                                    centerPoint = this.getCenterPoint(cPoint[0], cPoint[1], polylineArray[5, 0], polylineArray[5, 1]);
                                }
                                else
                                {
                                    point1 = new double[3];
                                    point1[0] = polylineArray[0, 0] - polylineArray[7, 0] + polylineArray[6, 0];
                                    point1[1] = polylineArray[6, 1] - polylineArray[7, 1] + polylineArray[0, 1];
                                    point2 = new double[3];
                                    point2[0] = polylineArray[3, 0] - polylineArray[2, 0] + polylineArray[1, 0];
                                    point2[1] = polylineArray[3, 1] - polylineArray[2, 1] + polylineArray[1, 1];
                                    point3 = new double[3];
                                    point3[0] = polylineArray[4, 0];
                                    point3[1] = polylineArray[4, 1];

                                    cPoint = crossLineLine(polylineArray[1, 0], polylineArray[1, 1],
                                        polylineArray[2, 0], polylineArray[2, 1],
                                        polylineArray[4, 0], polylineArray[4, 1],
                                        polylineArray[5, 0], polylineArray[5, 1]);
                                    centerPoint = this.getCenterPoint(cPoint[0], cPoint[1], polylineArray[5, 0], polylineArray[5, 1]);
                                }
                            }
                            break;

                        case 13:
                            {
                                double[] cPoint = new double[3];
                                int dxkuandu = Math.Abs((int)((polylineArray[1, 0] - polylineArray[0, 0] + 0.005) * 100));
                                int dykuandu = Math.Abs((int)((polylineArray[1, 1] - polylineArray[0, 1] + 0.005) * 100));
                                int dxzhuangui = Math.Abs((int)((polylineArray[3, 0] - polylineArray[10, 0] + 0.005) * 100));
                                int dyzhuangui = Math.Abs((int)((polylineArray[3, 1] - polylineArray[10, 1] + 0.005) * 100));

                                if (dxkuandu > dxzhuangui || dykuandu > dyzhuangui)
                                {
                                    point1 = new double[3];
                                    point1[0] = polylineArray[0, 0];
                                    point1[1] = polylineArray[0, 1];
                                    point2 = new double[3];
                                    point2[0] = polylineArray[1, 0];
                                    point2[1] = polylineArray[1, 1];
                                    point3 = new double[3];
                                    point3[0] = polylineArray[6, 0];
                                    point3[1] = polylineArray[6, 1];
                                    centerPoint = this.getCenterPoint(polylineArray[3, 0], polylineArray[3, 1],
                                        polylineArray[9, 0], polylineArray[9, 1]);
                                }
                                else
                                {
                                    point1 = new double[3];
                                    point1[0] = polylineArray[0, 0] - polylineArray[11, 0] + polylineArray[10, 0];
                                    point1[1] = polylineArray[10, 1] - polylineArray[11, 1] + polylineArray[0, 1];
                                    point2 = new double[3];
                                    point2[0] = polylineArray[3, 0] - polylineArray[2, 0] + polylineArray[1, 0];
                                    point2[1] = polylineArray[3, 1] - polylineArray[2, 1] + polylineArray[1, 1];
                                    point3 = new double[3];
                                    point3[0] = polylineArray[4, 0] - polylineArray[5, 0] + polylineArray[6, 0];
                                    point3[1] = polylineArray[6, 1] - polylineArray[5, 1] + polylineArray[4, 1];
                                    centerPoint = this.getCenterPoint(polylineArray[2, 0], polylineArray[2, 1],
                                        polylineArray[8, 0], polylineArray[8, 1]);
                                }
                            } break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Without a recognized shape, the three corners walk the bounding box:
                    // [0],[1], then [2],[1], then [2],[3].
                    point1 = new double[3];
                    point1[0] = tempPoint1[0];
                    point1[1] = tempPoint1[1];
                    point2 = new double[3];
                    point2[0] = tempPoint1[2];
                    point2[1] = tempPoint1[1];
                    point3 = new double[3];
                    point3[0] = tempPoint1[2];
                    point3[1] = tempPoint1[3];
                    //多顶点柱子，其实只有两个顶点。再判断多个顶点柱子
                    if (length % 2 == 0)
                    {
                        int num1 = (length / 2) % (length - 1);
                        int num2 = (num1 + 1) % (length - 1);
                        centerPoint = this.crossLineLine((polylineArray[0, 0] + polylineArray[1, 0]) / 2,
                            (polylineArray[0, 1] + polylineArray[1, 1]) / 2,
                            polylineArray[num1, 0],
                            polylineArray[num1, 1],
                            (polylineArray[1, 0] + polylineArray[2, 0]) / 2,
                            (polylineArray[1, 1] + polylineArray[2, 1]) / 2,
                            polylineArray[num2, 0],
                            polylineArray[num2, 1]);
                    }
                    else
                    {
                        centerPoint = this.getCenterPoint(polylineArray[0, 0],
                            polylineArray[0, 1],
                            polylineArray[length / 2, 0],
                            polylineArray[length / 2, 1]);
                    }
                }
            }
            else
            {
                point1 = new double[3];
                point1[0] = tempPoint1[0];
                point1[1] = tempPoint1[1];
                point2 = new double[3];
                point2[0] = tempPoint1[2];
                point2[1] = tempPoint1[1];
                point3 = new double[3];
                point3[0] = tempPoint1[2];
                point3[1] = tempPoint1[3];
                //单顶点柱子
                if (figure is VDrawI5.vdCircle)
                {
                    centerPoint = (double[])((VDrawI5.vdCircle)figure).CenterPoint;
                }
            }

            double[] st = new double[3];
            double[] en = new double[3];

            //对靠近参考线的长度偏移，先靠一头，再靠一头

            if (lineOrArc is VDrawI5.vdLine)
            {
                // The crossing of corner edge point1→point2 with the axis line through start and
                // end replaces start. If there is none, start[2] = 1 marks it as not found.
                st = CrossSegLine(point1, point2, start, end);
                if (st[2] != 1)
                {
                    start[0] = st[0];
                    start[1] = st[1];
                }
                else
                {
                    start[2] = 1;
                }

                // The second edge test runs after start may already have moved to a point on that
                // same axis line. A miss sets end[2] = 1.
                en = CrossSegLine(point2, point3, start, end);
                if (en[2] != 1)
                {

                    end[0] = en[0];
                    end[1] = en[1];
                }
                else
                {
                    end[2] = 1;
                }
            }
            else if (lineOrArc is VDrawI5.vdArc)
            {
                // For an arc, each corner edge is intersected with the arc itself, and only the
                // first crossing is considered.
                st = CrossSegArc(point1, point2, (VDrawI5.vdArc)lineOrArc);
                if (st[2] != 1)
                {
                    start[0] = st[0];
                    start[1] = st[1];
                }
                else
                {
                    start[2] = 1;
                }

                en = CrossSegArc(point2,point3,(VDrawI5.vdArc)lineOrArc);
                if (en[2] != 1)
                {
                    end[0] = en[0];
                    end[1] = en[1];
                }
                else
                {
                    end[2] = 1;
                }
            }

            // A found crossing adds a dimension lookup at that point in addition to the corner. A
            // miss looks up only the corner, point1 here and point2 for the end.
            if (start[2] == 1)
                this.magnifyDimension(point1, centerPoint, scale);
            else
            {
                this.magnifyDimension(start, centerPoint, scale);
                this.magnifyDimension(point1, centerPoint, scale);
            }
            if (end[2] == 1)
                this.magnifyDimension(point2, centerPoint, scale);
            else
            {
                this.magnifyDimension(end, centerPoint, scale);
                this.magnifyDimension(point2, centerPoint, scale);
            }

            // As in the double-line case, the outline is scaled last, about the same center as the
            // dimensions.
            figure.Scale(centerPoint,scale);
            figure.Invalidate();
        }
        /// <summary>
        /// 无参考线的情况
        /// </summary>
        /// <param name="figure"></param>
        private void magnifyDimensionNoneLine(VDrawI5.vdFigure figure, double scale)
        {
            axvdpro.ActiveDocument.ActiveColor.ColorIndex = 3;
            double[] point1 = null; double[] point2 = null;
            double[] point3 = null;
            double[] centerPoint = { 0, 0, 0 };

            double[] tempPoint1 = (double[])figure.GetBoundingBox();

            // The corner and center rules match magnifyDimensionSingleLine, but no axis is
            // involved, so only corner points are used.
            if (figure is VDrawI5.vdPolyline)
            {
                double[,] polylineArray = (double[,])((VDrawI5.vdPolyline)figure).VertexList;
                int length = polylineArray.GetLength(0);
                bool isSquare = false;
                isSquare = isSquareColumniation(polylineArray, length);
                if (isSquare)
                {
                    switch (length)
                    {
                        case 5:
                            {
                                point1 = new double[3];
                                point1[0] = polylineArray[0, 0];
                                point1[1] = polylineArray[0, 1];
                                point2 = new double[3];
                                point2[0] = polylineArray[1, 0];
                                point2[1] = polylineArray[1, 1];
                                point3 = new double[3];
                                point3[0] = polylineArray[2, 0];
                                point3[1] = polylineArray[2, 1];

                                centerPoint = this.getCenterPoint(polylineArray[0, 0], polylineArray[0, 1],
                                    polylineArray[2, 0], polylineArray[2, 1]);
                            }
                            break;
                        case 7:
                            {
                                point1 = new double[3];
                                point1[0] = polylineArray[0, 0];
                                point1[1] = polylineArray[0, 1];
                                point2 = new double[3];
                                point2[0] = polylineArray[1, 0];
                                point2[1] = polylineArray[1, 1];
                                point3 = new double[3];
                                point3[0] = polylineArray[2, 0] - polylineArray[3, 0] + polylineArray[4, 0];
                                point3[1] = polylineArray[4, 1] - polylineArray[3, 1] + polylineArray[2, 1];

                                centerPoint = this.getCenterPoint(polylineArray[0, 0], polylineArray[0, 1],
                                    polylineArray[3, 0], polylineArray[3, 1]);
                            }
                            break;

                        case 9:
                            {
                                double[] cPoint = new double[3];
                                int dxlabx = Math.Abs((int)((polylineArray[1, 0] - polylineArray[0, 0] + 0.005) * 100));
                                int dylabx = Math.Abs((int)((polylineArray[1, 1] - polylineArray[0, 1] + 0.005) * 100));
                                int dxlabxs = Math.Abs((int)((polylineArray[5, 0] - polylineArray[4, 0] + 0.005) * 100));
                                int dylabxs = Math.Abs((int)((polylineArray[5, 1] - polylineArray[4, 1] + 0.005) * 100));

                                if (dxlabx > dxlabxs || dylabx > dylabxs)
                                {
                                    point1 = new double[3];
                                    point1[0] = polylineArray[0, 0];
                                    point1[1] = polylineArray[0, 1];
                                    point2 = new double[3];
                                    point2[0] = polylineArray[1, 0];
                                    point2[1] = polylineArray[1, 1];
                                    point3 = new double[3];
                                    point3[0] = polylineArray[2, 0];
                                    point3[1] = polylineArray[2, 1];


                                    cPoint = crossLineLine(polylineArray[1, 0], polylineArray[1, 1],
                                        polylineArray[2, 0], polylineArray[2, 1],
                                        polylineArray[6, 0], polylineArray[6, 1],
                                        polylineArray[7, 0], polylineArray[7, 1]);
                                    centerPoint = this.getCenterPoint(cPoint[0], cPoint[1], polylineArray[5, 0], polylineArray[5, 1]);
                                }
                                else
                                {
                                    point1 = new double[3];
                                    point1[0] = polylineArray[0, 0] - polylineArray[7, 0] + polylineArray[6, 0];
                                    point1[1] = polylineArray[6, 1] - polylineArray[7, 1] + polylineArray[0, 1];
                                    point2 = new double[3];
                                    point2[0] = polylineArray[3, 0] - polylineArray[2, 0] + polylineArray[1, 0];
                                    point2[1] = polylineArray[3, 1] - polylineArray[2, 1] + polylineArray[1, 1];
                                    point3 = new double[3];
                                    point3[0] = polylineArray[4, 0];
                                    point3[1] = polylineArray[4, 1];

                                    cPoint = crossLineLine(polylineArray[1, 0], polylineArray[1, 1],
                                        polylineArray[2, 0], polylineArray[2, 1],
                                        polylineArray[4, 0], polylineArray[4, 1],
                                        polylineArray[5, 0], polylineArray[5, 1]);
                                    centerPoint = this.getCenterPoint(cPoint[0], cPoint[1], polylineArray[5, 0], polylineArray[5, 1]);
                                }
                            }
                            break;

                        case 13:
                            {
                                double[] cPoint = new double[3];
                                int dxkuandu = Math.Abs((int)((polylineArray[1, 0] - polylineArray[0, 0] + 0.005) * 100));
                                int dykuandu = Math.Abs((int)((polylineArray[1, 1] - polylineArray[0, 1] + 0.005) * 100));
                                int dxzhuangui = Math.Abs((int)((polylineArray[3, 0] - polylineArray[10, 0] + 0.005) * 100));
                                int dyzhuangui = Math.Abs((int)((polylineArray[3, 1] - polylineArray[10, 1] + 0.005) * 100));

                                if (dxkuandu > dxzhuangui || dykuandu > dyzhuangui)
                                {
                                    point1 = new double[3];
                                    point1[0] = polylineArray[0, 0];
                                    point1[1] = polylineArray[0, 1];
                                    point2 = new double[3];
                                    point2[0] = polylineArray[1, 0];
                                    point2[1] = polylineArray[1, 1];
                                    point3 = new double[3];
                                    point3[0] = polylineArray[6, 0];
                                    point3[1] = polylineArray[6, 1];
                                    centerPoint = this.getCenterPoint(polylineArray[3, 0], polylineArray[3, 1],
                                        polylineArray[9, 0], polylineArray[9, 1]);
                                }
                                else
                                {
                                    point1 = new double[3];
                                    point1[0] = polylineArray[0, 0] - polylineArray[11, 0] + polylineArray[10, 0];
                                    point1[1] = polylineArray[10, 1] - polylineArray[11, 1] + polylineArray[0, 1];
                                    point2 = new double[3];
                                    point2[0] = polylineArray[3, 0] - polylineArray[2, 0] + polylineArray[1, 0];
                                    point2[1] = polylineArray[3, 1] - polylineArray[2, 1] + polylineArray[1, 1];
                                    point3 = new double[3];
                                    point3[0] = polylineArray[4, 0] - polylineArray[5, 0] + polylineArray[6, 0];
                                    point3[1] = polylineArray[6, 1] - polylineArray[5, 1] + polylineArray[4, 1];
                                    centerPoint = this.getCenterPoint(polylineArray[2, 0], polylineArray[2, 1],
                                        polylineArray[8, 0], polylineArray[8, 1]);
                                }
                            } break;
                        default:
                            break;
                    }
                }
                else
                {
                    point1 = new double[3];
                    point1[0] = tempPoint1[0];
                    point1[1] = tempPoint1[1];
                    point2 = new double[3];
                    point2[0] = tempPoint1[2];
                    point2[1] = tempPoint1[1];
                    point3 = new double[3];
                    point3[0] = tempPoint1[2];
                    point3[1] = tempPoint1[3];
                    //多顶点柱子，其实只有两个顶点。再判断多个顶点柱子
                    if (length % 2 == 0)
                    {
                        int num1 = (length / 2) % (length - 1);
                        int num2 = (num1 + 1) % (length - 1);

                        centerPoint = this.crossLineLine((polylineArray[0, 0] + polylineArray[1, 0]) / 2,
                            (polylineArray[0, 1] + polylineArray[1, 1]) / 2,
                            polylineArray[num1, 0],
                            polylineArray[num1, 1],
                            (polylineArray[1, 0] + polylineArray[2, 0]) / 2,
                            (polylineArray[1, 1] + polylineArray[2, 1]) / 2,
                            polylineArray[num2, 0],
                            polylineArray[num2, 1]);
                    }
                    else
                    {
                        centerPoint = this.getCenterPoint(polylineArray[0, 0],
                            polylineArray[0, 1],
                            polylineArray[length / 2, 0],
                            polylineArray[length / 2, 1]);
                    }
                }
            }
            else
            {
                point1 = new double[3];
                point1[0] = tempPoint1[0];
                point1[1] = tempPoint1[1];
                point2 = new double[3];
                point2[0] = tempPoint1[2];
                point2[1] = tempPoint1[1];
                point3 = new double[3];
                point3[0] = tempPoint1[2];
                point3[1] = tempPoint1[3];
                //单顶点柱子
                if (figure is VDrawI5.vdCircle)
                {
                    centerPoint = (double[])((VDrawI5.vdCircle)figure).CenterPoint;
                }
            }

            // Only point1 and point2 are looked up for dimensions here; point3 is computed but not
            // passed on.
            this.magnifyDimension(point1, centerPoint, scale);
            this.magnifyDimension(point2, centerPoint, scale);

            figure.Scale(centerPoint, scale);
            figure.Invalidate();
        }
        private void magnifyDimension(object point, object centerPoint, double scale)
        {
            // Each call creates and later removes its own temporary set, so repeated calls can
            // reuse the same name. Only the figure found at the given point is examined.
            VDrawI5.vdSelection pSelect1 = axvdpro.ActiveDocument.Selections.Add("SELSE_TEMP_SelectDimension");
            VDrawI5.vdFigure figure = pSelect1.SelectAtPoint(point);
            if (figure != null)
            {
                if (figure is VDrawI5.vdDimension)
                {
                    string result = ((VDrawI5.vdDimension)figure).dimText;
                    int resultInt;
                    // Only whole-number texts are rewritten, rounded with +0.499 and truncated.
                    // Example: "600" × 2 → 1200.499 → "1200", and "25" × 0.5 → 12.999 → "12".
                    // Texts like "600.5" or "" keep their text, but the geometry is still scaled.
                    if (Int32.TryParse(result, out resultInt))
                    {
                        ((VDrawI5.vdDimension)figure).dimText = ((int)(scale * resultInt + 0.499)).ToString();
                    }
                    // The dimension's geometry is scaled about the column's center, whether or not
                    // its text was rewritten.
                    figure.Scale(centerPoint, scale);
                    figure.Invalidate();
                }
            }
            pSelect1.RemoveAll();
            // The set is removed even when nothing, or something other than a dimension, was found
            // at the point.
            axvdpro.ActiveDocument.Selections.RemoveItem(pSelect1);
        }
        #endregion

        #region ConvertPrompt
        public override string ConvertPrompt(string strPrompt)//增加平面
        {
            string str = string.Empty;
            // The case labels are the same literal strings that chooseColumns passes to
            // axvdpro.Prompt. If a prompt changes in one place only, the lookup here no longer
            // matches it.
            switch (strPrompt)
            {
                case "Choose object or first point:":
                    str = stringParserService.Parse("${res:CMD.Prompt.AddDimension.Choose object or Chosse first point}");
                    break;
                case "magnify scale:":
                    str = stringParserService.Parse("${res:CMD.Prompt.magnify scale}");
                    break;
                case "Window select:":
                    str = stringParserService.Parse("${res:CMD.Prompt.Other corner}");
                    break;
                case "present scale:":
                    str = stringParserService.Parse("${res:CMD.Prompt.present scale}");
                    break;
            }
            // Any prompt not listed yields an empty string.
            return str;
        }
        #endregion
    }
}
