/*
 * Draws aligned dimensions along the sides of column outlines, splitting a side where a
 * construction axis crosses it. Execute sets the placement offset and calls AddDimension, which
 * gathers the axis lines and arcs from the whole drawing once, takes one point from the user, and
 * then dimensions either the figure picked at that point or every polyline and circle on the "柱"
 * layer caught by a window started there. For each figure AddSingleDimension finds which axes
 * touch its outline and picks one of three drawing methods by how many touch. The fields point and
 * Num are a shared buffer of crossing points that crossLineLine and crossLineArc fill and the
 * drawing step reads, so Num is reset before each figure. The prompt and input overrides map
 * prompt keys to resource strings and forward typed points to the command line.
 */
using System;
using BELSAZO.CAD;
using BELSAZO.CAD.Property;
using VDrawI5;
using BELSAZO.DrawLib;
using BELSAZO.Common.Geometry2D;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// Command built on AbstractParameterDesignCmd; it overrides Execute, ConvertPrompt and
    /// InputDispose, and all drawing goes through the inherited axvdpro control and its active
    /// document.
    /// </summary>
    class CmdLabelColDimension : AbstractParameterDesignCmd
	{
        /// <summary>
        /// Crossing buffer for the figure being processed. AddDimension reallocates it on every
        /// pick with (n - 1) * n * 2 slots, where n is the count of all entities in the drawing, so
        /// 10 entities give 180 slots. Only point[0] is read when drawing.
        /// </summary>
        private Point2D[] point;//柱线交叉点的坐标数组
        /// <summary>
        /// Write cursor and fill count for point; crossLineLine and crossLineArc post-increment it
        /// on each stored crossing, and callers set it to 0 before each figure so crossings from an
        /// earlier figure are overwritten rather than read.
        /// </summary>
        private int Num = 0;//线线，线弧交点数
        /// <summary>
        /// Distance from the outline to the dimension lines, in drawing units after scaling; set
        /// once per run in Execute and read by getLabelPoint and by every bounding-box fallback
        /// placement.
        /// </summary>
        private double dimDistance;//标注距离轮廓距离

		public CmdLabelColDimension()
		{
			strID = "BZHCHC";
		}

        public override bool Execute()
        {
            // The offset has to be set before AddDimension runs, because every placement
            // computation reads it; the value 500 goes through ApplyScale so the drawn distance
            // follows the current scale.
            dimDistance = ApplyScale(500);

            // The result of AddDimension is passed straight through; it is false only when
            // AfterWaitInput ends the wait for the first point.
            if (!AddDimension())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 柱抹灰层标注
        /// </summary>
        private bool AddDimension()
        {
            object vStart = null;
            object vEnd = null;
            object vrPMode = null;

            // The previous selection set is looked up by name so that, when it exists, it can be
            // unhighlighted and emptied before this command's own sets are used.
            vdSelection selectTemp = (vdSelection)axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            // Two temporary sets: select holds every entity for axis lookup and buffer sizing,
            // select_cmd holds what the user picks; both are emptied and removed from the document
            // at the end.
            vdSelection select = axvdpro.ActiveDocument.Selections.Add("SELSE_TEMP_Select");
            vdSelection select_cmd = axvdpro.ActiveDocument.Selections.Add("SELSE_TEMP_CmdSelect");

            // The detail dimension style is initialized and then named active, so dimensions added
            // later use it unless a drawing method sets up another style.
            BELSAZO.CAD.Property.Settings.Instance.InitializeDimStyle(DimStyleEnum.构造详图_大样标注, DrawArea);
            axvdpro.ActiveDocument.ActiveDimStyle = "大样标注";

            if (selectTemp != null)
            {
                selectTemp.HighLight = VdConstHighLight.vdHighLightOff;
                selectTemp.RemoveAll();
            }
            select.HighLight = VdConstHighLight.vdHighLightOff;
            select_cmd.HighLight = VdConstHighLight.vdHighLightOff;

            // Fills select with all entities; vEnd and vrPMode are still null at this point.
            select.Select("ALL", vEnd, vrPMode);
            // Axis lines and arcs are gathered once from the whole drawing and reused for every
            // figure in this run; the loops in AddSingleDimension null-check each entry.
            vdLine[] vdline = GetAxisLine(select);//得到辅助轴线
            vdArc[] vdarc = GetAxisArc(select);//得到弧形辅助轴线
            vdFigure figure = null;

            // The text is a key that ConvertPrompt translates, so it must match the case label
            // there exactly.
            axvdpro.Prompt("Choose object or first point:");
            vStart = axvdpro.Utility.GetPoint();
            // When AfterWaitInput reports true the command returns false here, before any
            // dimension is drawn.
            if (AfterWaitInput())
            {
                return false;
            }

            // A null point skips all dimensioning; the temporary sets are still cleared and
            // removed below.
            if (vStart != null)
            {
                // A figure on the "柱" layer at the point is dimensioned alone; a miss or any other
                // layer turns the point into the first corner of a window selection.
                figure = (vdFigure)select_cmd.SelectAtPoint(vStart);
                // Reallocated for every pick, so crossings never carry over between runs; a
                // drawing of 4 entities gives 24 slots.
                point = new Point2D[(select.Count - 1) * select.Count * 2];

                if (figure != null && ("柱" == figure.LayerName))
                {
                    // Num is reset so this figure's crossings start at point[0].
                    Num = 0;
                    AddSingleDimension(vdline, vdarc, figure);
                }
                else
                {
                    // Prompt key for the second window corner, translated by ConvertPrompt.
                    axvdpro.Prompt("Window select:");
                    // The picked point is the first window corner; the window's contents land in
                    // select_cmd, from which polylines and circles are extracted.
                    select_cmd.StartSelectAtWindow(vStart, false);
                    vdPolyline[] SelectPolyLine = GetPolyLine(select_cmd);//选择框选中的PolyLine对象
                    vdCircle[] SelectCircle = GetCircle(select_cmd);//选择框选中的Circle对象

                    // Each polyline in the window is filtered to the "柱" layer and handled on its
                    // own, with Num reset first because the buffer is shared.
                    for (int i = 0; i < SelectPolyLine.Length; i++)
                    {
                        if (SelectPolyLine[i] != null && ("柱" == SelectPolyLine[i].LayerName))
                        {
                            Num = 0;
                            AddSingleDimension(vdline, vdarc, (vdFigure)SelectPolyLine[i]);
                        }
                    }
                    // Circles are handled after all polylines, with the same layer filter and the
                    // same reset.
                    for (int i = 0; i < SelectCircle.Length; i++)
                    {
                        if (SelectCircle[i] != null && ("柱" == SelectCircle[i].LayerName))
                        {
                            Num = 0;
                            AddSingleDimension(vdline, vdarc, (vdFigure)SelectCircle[i]);
                        }
                    }
                }
            }
            // Both temporary sets are emptied and then removed from the document's selection
            // collection.
            select_cmd.RemoveAll();
            select.RemoveAll();
            axvdpro.ActiveDocument.Selections.RemoveItem(select_cmd);
            axvdpro.ActiveDocument.Selections.RemoveItem(select);
            return true;
        }

        /// <summary>
        /// 柱抹灰层标注（单个标注）
        /// </summary>
        /// <param name="vdline">柱辅助轴线</param>
        /// <param name="vdarc">柱辅助弧形轴线</param>
        /// <param name="figure">选中的柱形状</param>
        private void AddSingleDimension(vdLine[] vdline, vdArc[] vdarc, vdFigure figure)
        {
            // Any exception thrown while handling this figure is caught below and ignored;
            // dimensions already added before the throw stay in the drawing, and the loop in
            // AddDimension moves on to the next figure.
            try
            {
                object array = null;
                int lineCount = 0;//轴线交点总数
                int arcCount = 0;//轴线弧交点总数
                // Compact lists of the axes whose IntersectWith result is non-null; lineCount and
                // arcCount are both their fill counts and the counts that choose the drawing
                // method.
                vdLine[] tempLine = new vdLine[vdline.Length];//与figure相交的线数
                vdArc[] tempArc = new vdArc[vdarc.Length];//与figure相交的线数
                // points ends up holding the intersection result of the last axis that touched the
                // figure, lines first and then arcs; in the lineCount == 1 branch it comes from
                // that line only when no arc touched.
                double[,] points = new double[2, 3];
                bool[,] isflag;
                int i, j;

                // Only polylines and circles are handled; any other figure type adds no dimension.
                if (figure is vdPolyline || figure is vdCircle)
                {
                    for (i = 0; i < vdline.Length; i++)
                    {
                        if (vdline[i] != null)
                        {
                            // IntersectWith is called with the default VdConstInters value, and a
                            // null result is taken as no contact with this axis.
                            array = figure.IntersectWith((vdFigure)vdline[i], default(VdConstInters));
                            if (array != null)
                            {
                                points = (Double[,])array;
                                // The touching line is appended to the compact list in the order
                                // the axes were gathered.
                                tempLine[lineCount++] = vdline[i];
                            }
                        }
                    }
                    for (i = 0; i < vdarc.Length; i++)
                    {
                        if (vdarc[i] != null)
                        {
                            array = figure.IntersectWith((vdFigure)vdarc[i], default(VdConstInters));
                            if (array != null)
                            {
                                points = (Double[,])array;
                                // The touching arc is appended the same way; tempArc[0] is the
                                // first touching arc.
                                tempArc[arcCount++] = vdarc[i];
                            }
                        }
                    }

                    // isflag[i, j] marks an ordered pair as done; a pair runs only when neither
                    // isflag[i, j] nor isflag[j, i] is set, so each unordered pair of touching
                    // lines is crossed once. For three lines the calls are (0,1), (0,2) and (1,2),
                    // and (1,0) is skipped because isflag[0,1] is set.
                    isflag = new bool[lineCount, lineCount];//创建标记
                    for (i = 0; i < lineCount; i++)
                    {
                        for (j = 0; j < lineCount; j++)
                        {
                            isflag[i, j] = false;
                        }
                    }
                    // Branch order decides the method: two or more lines ignore any arcs, one line
                    // with exactly one arc uses the line-arc crossing, then one line alone (also
                    // with two or more arcs), then one arc with no lines, and last no lines with
                    // zero or several arcs gets the plain dimensions.
                    if (lineCount > 1)
                    {
                        for (i = 0; i < lineCount; i++)
                        {
                            for (j = 0; j < lineCount; j++)
                            {
                                if ((i != j) && !isflag[i, j] && !isflag[j, i])
                                {
                                    isflag[i, j] = true;
                                    // Each call can store at most one point, so with lineCount
                                    // lines Num ends at most lineCount * (lineCount - 1) / 2.
                                    crossLineLine(tempLine[i], tempLine[j]);
                                }
                            }
                        }

                        //计算完柱交点坐标之后进行柱标尺标注
                        // Axes that do not cross within their segments leave Num at 0, and the
                        // column then gets the plain side dimensions.
                        if (Num > 0)
                            AddDimensionDoubleLine(point[0], figure);
                        else
                            AddDimensionNoneLine(figure);
                    }
                    else if (lineCount == 1 && arcCount == 1)
                    {
                        // Up to two crossings of the line with the arc are appended; only point[0]
                        // becomes the split point.
                        crossLineArc(tempArc[0], tempLine[0]);
                        if (Num > 0)
                            AddDimensionDoubleLine(point[0], figure);
                        else
                            AddDimensionNoneLine(figure);
                    }
                    else if (lineCount == 1)
                    {
                        // The line's intersection rows with the outline are passed on as the
                        // points that define the axis.
                        AddDimensionSingleLine(points, figure, (vdFigure)tempLine[0]);
                    }
                    else if (arcCount == 1)
                    {
                        // With a single arc, the arc itself is passed so edges are tested against
                        // the curve rather than a straight line.
                        AddDimensionSingleLine(points, figure, (vdFigure)tempArc[0]);
                    }
                    else if (lineCount == 0)
                    {
                        // Reached only with no touching lines and zero or two or more touching
                        // arcs.
                        AddDimensionNoneLine(figure);
                    }
                }
            }
            catch
            {
                //不可标注处理流程
            }
        }

        /// <summary>
        /// 解析轴线相交直线的交叉点坐标
        /// </summary>
        /// <param name="line1">直线1</param>
        /// <param name="line2">直线2</param>
        private void crossLineLine(vdLine line1, vdLine line2)
        {
            // Endpoints are cast to double arrays and only x and y are used, so the axes are
            // handled in the plane.
            double[] start1 = (Double[])line1.StartPoint;
            double[] start2 = (Double[])line2.StartPoint;
            double[] end1 = (Double[])line1.EndPoint;
            double[] end2 = (Double[])line2.EndPoint;
            Point2D intersectPoint = new Point2D();//解析交点

            Point2D begin1 = new Point2D(start1[0], start1[1]);
            Point2D finish1 = new Point2D(end1[0], end1[1]);
            Line2D line_1 = new Line2D(begin1, finish1);

            Point2D begin2 = new Point2D(start2[0], start2[1]);
            Point2D finish2 = new Point2D(end2[0], end2[1]);
            Line2D line_2 = new Line2D(begin2, finish2);

            // The crossing is solved on the infinite lines: the ^ product of the two directions is
            // the denominator, and a magnitude below 1e-12 is treated as parallel, storing
            // nothing.
            Point2D point1 = line_1.GetOnePos;
            Point2D point2 = line_2.GetOnePos;
            double dtemp1 = line_1.GetDir ^ line_2.GetDir;
            if (Math.Abs(dtemp1) < 1e-12)//当两线平行时,不记录交点
            {
                return;
            }
            // The parameter along line_1 is dtemp2 / dtemp1, and the candidate is line_1's base
            // point moved that far along line_1's direction.
            double dtemp2 = line_2.GetDir ^ (point1 - point2);
            intersectPoint = point1 + line_1.GetDir * (dtemp2 / dtemp1);

            // The candidate counts only if it lies on both finite segments, so axes whose
            // extensions meet beyond their drawn length add nothing and leave Num unchanged.
            if (GeometryEngine2D.IsOnSeg(intersectPoint, begin1, finish1) && GeometryEngine2D.IsOnSeg(intersectPoint, begin2, finish2))
            {
                // Stored at the current cursor, which then advances by one.
                point[Num++] = intersectPoint;
            }
        }

        /// <summary>
        /// 解析轴线相交弧线的交叉点坐标
        /// </summary>
        /// <param name="arc">弧线</param>
        /// <param name="line">直线</param>
        private void crossLineArc(vdArc arc, vdLine line)
        {
            int count;
            double[] start = (Double[])line.StartPoint;
            double[] end = (Double[])line.EndPoint;
            double[] center = (Double[])arc.CenterPoint;
            // Two slots because a segment can cross an arc at most twice.
            Point2D[] intersectPoint = new Point2D[2];//解析交点

            Point2D pStart = new Point2D(start[0], start[1]);
            Point2D pEnd = new Point2D(end[0], end[1]);
            Point2D pCenter = new Point2D(center[0], center[1]);

            // The sweep is end minus start angle, wrapped by 2π when the arc passes the zero
            // angle: start 5.5 and end 0.5 give -5.0 + 6.283 = 1.283 radians.
            double angle = arc.EndAngle - arc.StartAngle;
            if (arc.EndAngle < arc.StartAngle)
            {
                angle += 2 * Math.PI;
            }

            Arc2D a = new Arc2D(pCenter, arc.Radius, arc.StartAngle, angle);

            // The returned count tells how many of the two out-points are valid.
            count = GeometryEngine2D.CrossSegArc(pStart, pEnd, a, ref intersectPoint[0], ref intersectPoint[1]);
            for (int i = 0; i < count; i++)
            {
                // Each valid crossing is stored and advances Num.
                point[Num++] = intersectPoint[i];
            }
        }

        /// <summary>
        /// 交叉点为两个时的柱多段线解析标尺
        /// </summary>
        /// <param name="crossPoint">交叉坐标</param>
        /// <param name="figure">标注的柱图形</param>
        private void AddDimensionDoubleLine(Point2D crossPoint, vdFigure figure)
        {
            // The active color is changed before the dimensions below are added and is not
            // restored in this method.
            axvdpro.ActiveDocument.ActiveColor.ColorIndex = 3;
            int lenth = 0, lenth1 = 0;
            // desPoint holds two dimension-line positions: entries 0 and 1 for the first edge, 2
            // and 3 for the second.
            double[] desPoint = new double[6];
            // The code reads bounding as min x, min y, max x, max y for the fallback corners
            // below.
            double[] bounding = (double[])figure.GetBoundingBox();
            // point1, point2 and point3 are consecutive corners, so point1-point2 is the first
            // dimensioned edge and point2-point3 the second; point4 and point5 are where the
            // crossing lands on those edges, splitting each into two dimensions.
            double[] point1 = null;//参与标注的三个坐标值
            double[] point2 = null;
            double[] point3 = null;
            double[] point4 = null;//crossDimStartPoint
            double[] point5 = null;//crossDimEndPoint

            if (figure is vdPolyline)
            {
                double[,] array = (double[,])(((vdPolyline)figure).VertexList);
                int count = array.GetLength(0);
                // isSquareColumniation is true only for 5, 7, 9 or 13 vertices, so every
                // rectangular branch below assigns all five points before they are used.
                bool isSquareColumns = isSquareColumniation(array, count);
                if (isSquareColumns)//矩形柱多段线坐标矩阵
                {
                    double x1, y1, ux1, uy1;
                    double radians;
                    double ux2 = 0, uy2 = 0;

                    // x1, y1 is the vector of segment 0-1 and radians its slope; Math.Atan returns
                    // values in (-π/2, π/2), and when x1 is 0 the division gives an infinity and
                    // the angle becomes ±π/2.
                    x1 = array[1, 0] - array[0, 0];
                    y1 = array[1, 1] - array[0, 1];
                    radians = Math.Atan(y1 / x1);//矩形柱的与X轴之间的夹角

                    ux1 = 0;
                    uy1 = 0;
                    ux2 = 0;
                    uy2 = 0;
                    point4 = new double[3];
                    point5 = new double[3];

                    // Five vertices: vertices 0, 1 and 2 are used as corners directly.
                    if (count == 5)//5个图元矩形柱多段线
                    {
                        point1 = new double[3] { array[0, 0], array[0, 1], 0 };
                        point2 = new double[3] { array[1, 0], array[1, 1], 0 };
                        point3 = new double[3] { array[2, 0], array[2, 1], 0 };

                        // Truncating dx * 100 to int treats the first edge as vertical when |dx|
                        // is below 0.01; dx = 0.004 gives 0.4 and then 0, and point4 keeps the
                        // edge's x with the crossing's y.
                        if ((int)((array[1, 0] - array[0, 0]) * 100) == 0)//坐标0，1x轴相等
                        {
                            point4[0] = array[0, 0];
                            point4[1] = crossPoint.y;
                        }
                        else//非矩形柱可能性很大
                        {
                            // For a sloped edge, tempY is the edge line's y at the crossing's x,
                            // and moving (crossPoint.y - tempY) * sin(radians) along the direction
                            // (cos, sin) gives the perpendicular foot of the crossing on that
                            // edge. With radians = π/4 and a gap of 2 the foot lies 1 across and 1
                            // up from (crossPoint.x, tempY).
                            double tempX = crossPoint.x;
                            double tempY = (array[1, 1] - array[0, 1]) * (crossPoint.x - array[0, 0]) / (array[1, 0] - array[0, 0]) + array[0, 1];
                            point4[0] = tempX + (crossPoint.y - tempY) * Math.Sin(radians) * Math.Cos(radians);
                            point4[1] = tempY + (crossPoint.y - tempY) * Math.Sin(radians) * Math.Sin(radians);
                        }
                        // point5 is vertex 1 shifted by the vector from point4 to the crossing;
                        // for a rectangle that vector runs along the second edge, so point5 lands
                        // on it at the crossing's projection.
                        point5[0] = (array[1, 0] - point4[0]) + crossPoint.x;
                        point5[1] = (crossPoint.y - point4[1]) + array[1, 1];

                        // ux1..uy2 are the two vertices that getLabelPoint pushes outward to place
                        // the two dimension lines.
                        ux1 = array[0, 0];
                        uy1 = array[0, 1];
                        ux2 = array[1, 0];
                        uy2 = array[1, 1];
                    }

                    else if (count == 7)//7个图元矩形柱多段线
                    {
                        point1 = new double[3] { array[0, 0], array[0, 1], 0 };
                        point2 = new double[3] { array[1, 0], array[1, 1], 0 };
                        // For 7 vertices the third corner is built as vertex 2 plus (vertex 4 -
                        // vertex 3) rather than taken from a vertex.
                        point3 = new double[3] { array[2, 0] - array[3, 0] + array[4, 0], array[4, 1] - array[3, 1] + array[2, 1], 0 };
                        if ((int)((array[1, 0] - array[0, 0]) * 100) == 0)//坐标0，1x轴相等
                        {
                            point4[0] = array[0, 0];
                            point4[1] = crossPoint.y;
                        }
                        else//非矩形柱可能性很大
                        {
                            double tempX = crossPoint.x;
                            double tempY = (array[1, 1] - array[0, 1]) * (crossPoint.x - array[0, 0]) / (array[1, 0] - array[0, 0]) + array[0, 1];
                            point4[0] = tempX + (crossPoint.y - tempY) * Math.Sin(radians) * Math.Cos(radians);
                            point4[1] = tempY + (crossPoint.y - tempY) * Math.Sin(radians) * Math.Sin(radians);
                        }
                        point5[0] = (array[1, 0] - point4[0]) + crossPoint.x;
                        point5[1] = (crossPoint.y - point4[1]) + array[1, 1];

                        ux1 = array[0, 0];
                        uy1 = array[0, 1];
                        ux2 = array[1, 0];
                        uy2 = array[1, 1];
                    }

                    else if (count == 9)//9个图元矩形柱多段线
                    {
                        int x1mX2, y1mY2, x5mX6, y5mY6;
                        // Segment sizes are compared in hundredths by adding 0.005 and truncating
                        // after multiplying by 100: 12.3449 becomes 12.3499, then 1234.99, then
                        // 1234. Segment 0-1 is compared with segment 4-5 in x and in y.
                        x1mX2 = Math.Abs((int)((array[1, 0] - array[0, 0] + 0.005) * 100));
                        y1mY2 = Math.Abs((int)((array[1, 1] - array[0, 1] + 0.005) * 100));
                        x5mX6 = Math.Abs((int)((array[5, 0] - array[4, 0] + 0.005) * 100));
                        y5mY6 = Math.Abs((int)((array[5, 1] - array[4, 1] + 0.005) * 100));

                        // If segment 0-1 is larger in either axis, vertices 0, 1 and 2 serve as
                        // corners directly; otherwise the corners are rebuilt by vector sums over
                        // the short segments.
                        if ((x1mX2 > x5mX6) || (y1mY2 > y5mY6))
                        {
                            point1 = new double[3] { array[0, 0], array[0, 1], 0 };
                            point2 = new double[3] { array[1, 0], array[1, 1], 0 };
                            point3 = new double[3] { array[2, 0], array[2, 1], 0 };
                            if ((int)((array[1, 0] - array[0, 0]) * 100) == 0)//坐标0，1x轴相等
                            {
                                point4[0] = array[0, 0];
                                point4[1] = crossPoint.y;
                            }
                            else//非矩形柱可能性很大
                            {
                                double tempX = crossPoint.x;
                                double tempY = (array[1, 1] - array[0, 1]) * (crossPoint.x - array[0, 0]) / (array[1, 0] - array[0, 0]) + array[0, 1];
                                point4[0] = tempX + (crossPoint.y - tempY) * Math.Sin(radians) * Math.Cos(radians);
                                point4[1] = tempY + (crossPoint.y - tempY) * Math.Sin(radians) * Math.Sin(radians);
                            }
                            point5[0] = (array[1, 0] - point4[0]) + crossPoint.x;
                            point5[1] = (crossPoint.y - point4[1]) + array[1, 1];

                            ux1 = array[0, 0];
                            uy1 = array[0, 1];
                            ux2 = array[1, 0];
                            uy2 = array[1, 1];
                        }
                        else
                        {
                            // Writing vN for vertex N, point1 = v0 + (v6 - v7) and point2 = v1 +
                            // (v3 - v2); point3 is v4 unchanged.
                            point1 = new double[3] { array[0, 0] - array[7, 0] + array[6, 0], array[6, 1] - array[7, 1] + array[0, 1], 0 };
                            point2 = new double[3] { array[3, 0] - array[2, 0] + array[1, 0], array[3, 1] - array[2, 1] + array[1, 1], 0 };
                            point3 = new double[3] { array[4, 0], array[4, 1], 0 };
                            if ((int)((array[1, 0] - array[0, 0]) * 100) == 0)//坐标0，1x轴相等
                            {
                                point4[0] = array[0, 0];
                                point4[1] = crossPoint.y;
                            }
                            else//非矩形柱可能性很大
                            {
                                double tempX = crossPoint.x;
                                // Here the edge line for tempY is the rebuilt point1-point2 line,
                                // while radians still comes from vertices 0 and 1.
                                double tempY = (point2[1] - point1[1]) * (crossPoint.x - point1[0]) / (point2[0] - point1[0]) + point1[1];
                                point4[0] = tempX + (crossPoint.y - tempY) * Math.Sin(radians) * Math.Cos(radians);
                                point4[1] = tempY + (crossPoint.y - tempY) * Math.Sin(radians) * Math.Sin(radians);
                            }
                            // point5 is shifted from the rebuilt point2 rather than from vertex 1.
                            point5[0] = (point2[0] - point4[0]) + crossPoint.x;
                            point5[1] = (crossPoint.y - point4[1]) + point2[1];

                            ux1 = array[0, 0];
                            uy1 = array[0, 1];
                            // In this branch the second label vertex is vertex 3.
                            ux2 = array[3, 0];
                            uy2 = array[3, 1];
                        }
                    }
                    else if (count == 13)//13个图元矩形柱多段线
                    {
                        int x1mX2, y1mY2, x5mX6, y5mY6;
                        x1mX2 = Math.Abs((int)((array[1, 0] - array[0, 0] + 0.005) * 100));
                        y1mY2 = Math.Abs((int)((array[1, 1] - array[0, 1] + 0.005) * 100));
                        // For 13 vertices the comparison partner is the vector from vertex 10 to
                        // vertex 3 rather than one segment.
                        x5mX6 = Math.Abs((int)((array[3, 0] - array[10, 0] + 0.005) * 100));
                        y5mY6 = Math.Abs((int)((array[3, 1] - array[10, 1] + 0.005) * 100));

                        if ((x1mX2 > x5mX6) || (y1mY2 > y5mY6))
                        {
                            point1 = new double[3] { array[0, 0], array[0, 1], 0 };
                            point2 = new double[3] { array[1, 0], array[1, 1], 0 };
                            // In this branch point3 is vertex 6.
                            point3 = new double[3] { array[6, 0], array[6, 1], 0 };
                            if ((int)((array[1, 0] - array[0, 0]) * 100) == 0)//坐标0，1x轴相等
                            {
                                point4[0] = array[0, 0];
                                point4[1] = crossPoint.y;
                            }
                            else//非矩形柱可能性很大
                            {
                                double tempX = crossPoint.x;
                                double tempY = (array[1, 1] - array[0, 1]) * (crossPoint.x - array[0, 0]) / (array[1, 0] - array[0, 0]) + array[0, 1];
                                point4[0] = tempX + (crossPoint.y - tempY) * Math.Sin(radians) * Math.Cos(radians);
                                point4[1] = tempY + (crossPoint.y - tempY) * Math.Sin(radians) * Math.Sin(radians);
                            }
                            point5[0] = (array[1, 0] - point4[0]) + crossPoint.x;
                            point5[1] = (crossPoint.y - point4[1]) + array[1, 1];

                            ux1 = array[0, 0];
                            uy1 = array[0, 1];
                            ux2 = array[1, 0];
                            uy2 = array[1, 1];
                        }
                        else
                        {
                            // Rebuilt corners: point1 = v0 + (v10 - v11), point2 = v1 + (v3 - v2),
                            // point3 = v4 + (v6 - v5).
                            point1 = new double[3] { array[0, 0] - array[11, 0] + array[10, 0], array[10, 1] - array[11, 1] + array[0, 1], 0 };
                            point2 = new double[3] { array[3, 0] - array[2, 0] + array[1, 0], array[3, 1] - array[2, 1] + array[1, 1], 0 };
                            point3 = new double[3] { array[4, 0] - array[5, 0] + array[6, 0], array[6, 1] - array[5, 1] + array[4, 1], 0 };
                            if ((int)((array[1, 0] - array[0, 0]) * 100) == 0)//坐标0，1x轴相等
                            {
                                point4[0] = array[0, 0];
                                point4[1] = crossPoint.y;
                            }
                            else//非矩形柱可能性很大
                            {
                                double tempX = crossPoint.x;
                                double tempY = (point2[1] - point1[1]) * (crossPoint.x - point1[0]) / (point2[0] - point1[0]) + point1[1];
                                point4[0] = tempX + (crossPoint.y - tempY) * Math.Sin(radians) * Math.Cos(radians);
                                point4[1] = tempY + (crossPoint.y - tempY) * Math.Sin(radians) * Math.Sin(radians);
                            }
                            point5[0] = (point2[0] - point4[0]) + crossPoint.x;
                            point5[1] = (crossPoint.y - point4[1]) + point2[1];

                            // In this method the label vertices of the 13-vertex rebuild stay
                            // vertices 0 and 1.
                            ux1 = array[0, 0];
                            uy1 = array[0, 1];
                            ux2 = array[1, 0];
                            uy2 = array[1, 1];
                        }
                    }
                    // The returned array has four entries and replaces the six-entry one allocated
                    // above.
                    desPoint = getLabelPoint(ux1, uy1, ux2, uy2, radians, x1);
                }
                else//矩形柱多段线坐标矩阵错误：普通标注
                {
                    // Bounding-box fallback: corners are lower-left, lower-right and upper-right,
                    // point4 takes the crossing's x on the bottom edge and point5 the crossing's y
                    // on the right edge.
                    point1 = new double[3] { bounding[0], bounding[1], 0 };
                    point2 = new double[3] { bounding[2], bounding[1], 0 };
                    point3 = new double[3] { bounding[2], bounding[3], 0 };
                    point4 = new double[3] { crossPoint.x, bounding[1], 0 };//crossDimStartPoint
                    point5 = new double[3] { bounding[2], crossPoint.y, 0 };//crossDimEndPoint

                    // The first dimension line goes through a point dimDistance left of and below
                    // the lower-left corner, the second through one dimDistance right of and above
                    // the lower-right corner; a box from (0,0) to (1000,800) with dimDistance 500
                    // gives (-500,-500) and (1500,500).
                    desPoint[0] = point1[0] - dimDistance;
                    desPoint[1] = point1[1] - dimDistance;
                    desPoint[2] = point2[0] + dimDistance;
                    desPoint[3] = point2[1] + dimDistance;
                }
            }
            else//其他柱线条坐标矩阵错误：普通标注
            {
                // Circles and other non-polyline figures use the same bounding-box placement.
                point1 = new double[3] { bounding[0], bounding[1], 0 };
                point2 = new double[3] { bounding[2], bounding[1], 0 };
                point3 = new double[3] { bounding[2], bounding[3], 0 };
                point4 = new double[3] { crossPoint.x, bounding[1], 0 };//crossDimStartPoint
                point5 = new double[3] { bounding[2], crossPoint.y, 0 };//crossDimEndPoint

                desPoint[0] = point1[0] - dimDistance;
                desPoint[1] = point1[1] - dimDistance;
                desPoint[2] = point2[0] + dimDistance;
                desPoint[3] = point2[1] + dimDistance;
            }

            #region 标注
            // Layer and style are set up, then the active style is looked up by name and its
            // extension, arrow, text and precision settings are overwritten; only this method
            // adjusts the style this way.
            Settings.Instance.InitializeLayer(LayerEnum.文字, DrawArea);//设置文字图层
            Settings.Instance.InitializeDimStyle(DimStyleEnum.构造详图, DrawArea);//设置合理的标注样式，文字标注方式
            vdDimstyle drawDimstyle1 = axvdpro.ActiveDocument.DimStyles.FindName(axvdpro.ActiveDocument.ActiveDimStyle);
            drawDimstyle1.ExtLineDist1 = ApplyScale(200);
            drawDimstyle1.ExtLineDist2 = ApplyScale(250);
            drawDimstyle1.ArrowName = "VDDIM_DASH";
            drawDimstyle1.ArrowSize = ApplyScale(150);
            drawDimstyle1.TextHeight = ApplyScale(150);
            drawDimstyle1.TextDist = ApplyScale(25);
            drawDimstyle1.DecimalPrecision = 1;
            drawDimstyle1.DimAunit = default(VdConstAunits);
            drawDimstyle1.DimAdec = 1;

            vdDimension Dim;
            // First edge, first part: from point4 back to point1, placed through desPoint[0..1].
            Dim = axvdpro.ActiveDocument.Entities.AddDimAligned(point4, point1, new double[] { desPoint[0], desPoint[1], 0 });
            Dim.dimType = VdConstDimType.vdDimAligned;
            // The text is the unscaled length, adding 0.005 then truncating: 399.996 shows 400 but
            // 399.99 shows 399.
            lenth = (int)(AntiScale(Dim.DimLength) + 0.005);
            Dim.dimText = lenth.ToString();
            Dim.Invalidate();

            vdDimension Dim1;
            // First edge, second part: from point4 on to point2, on the same dimension line.
            Dim1 = axvdpro.ActiveDocument.Entities.AddDimAligned(point4, point2, new double[] { desPoint[0], desPoint[1], 0 });
            Dim1.dimType = VdConstDimType.vdDimAligned;
            lenth1 = (int)(AntiScale(Dim1.DimLength) + 0.005);
            Dim1.dimText = lenth1.ToString();
            Dim1.Invalidate();

            vdDimension Dim2;
            // Second edge, first part: from point5 to point2, placed through desPoint[2..3].
            Dim2 = axvdpro.ActiveDocument.Entities.AddDimAligned(point5, point2, new double[] { desPoint[2], desPoint[3], 0 });
            Dim2.dimType = VdConstDimType.vdDimAligned;
            lenth = (int)(AntiScale(Dim2.DimLength) + 0.005);
            Dim2.dimText = lenth.ToString();
            Dim2.Invalidate();

            vdDimension Dim3;
            // Second edge, second part: from point5 to point3.
            Dim3 = axvdpro.ActiveDocument.Entities.AddDimAligned(point5, point3, new double[] { desPoint[2], desPoint[3], 0 });
            Dim3.dimType = VdConstDimType.vdDimAligned;
            lenth1 = (int)(AntiScale(Dim3.DimLength) + 0.005);
            Dim3.dimText = lenth1.ToString(); 
            Dim3.Invalidate();
            #endregion 标注
        }

        /// <summary>
        /// 交叉点为一个时的柱图元解析标尺
        /// </summary>
        /// <param name="tempPoint">交叉坐标数组</param>
        /// <param name="figure">标注的柱图形</param>
        /// <param name="lineOrArc">标注的轴线（直线）</param>
        private void AddDimensionSingleLine(double[,] tempPoint, vdFigure figure, vdFigure lineOrArc)
        {
            // Same color change as the two-crossing method, set before any entity is added.
            axvdpro.ActiveDocument.ActiveColor.ColorIndex = 3;
            int lenth = 0;

            double[] bounding = (double[])figure.GetBoundingBox();
            double[] point1 = null;
            double[] point2 = null;
            double[] point3 = null;
            double[] desPoint = new double[6];

            // tempPoint holds intersection rows; its first and last rows are taken as two points
            // defining the axis line, and with a single row both are the same point.
            int num = tempPoint.GetLength(0);
            double[] intersectPoint1 = { tempPoint[0, 0], tempPoint[0, 1], 0 };//交叉点1
            // The third coordinate serves as a flag: it is set to 1 when the edge has no crossing
            // and that edge is then dimensioned whole.
            double[] intersectPoint2 = { tempPoint[num - 1, 0], tempPoint[num - 1, 1], 0 };//交叉点2

            if (figure is vdPolyline)
            {
                // Corner and label-vertex selection follow the same vertex-count rules as
                // AddDimensionDoubleLine, without the crossing projection.
                double[,] array = (double[,])(((vdPolyline)figure).VertexList);
                int count = array.GetLength(0);
                bool isSquareColumns = isSquareColumniation(array, count);
                if (isSquareColumns)//矩形柱多段线坐标矩阵
                {
                    double x1, y1, ux1, uy1;
                    double radians;
                    double ux2 = 0, uy2 = 0;

                    x1 = array[1, 0] - array[0, 0];
                    y1 = array[1, 1] - array[0, 1];
                    radians = Math.Atan(y1 / x1);//矩形柱的与X轴之间的夹角

                    ux1 = 0;
                    uy1 = 0;
                    ux2 = 0;
                    uy2 = 0;

                    if (count == 5)//5个图元矩形柱多段线
                    {
                        point1 = new double[3] { array[0, 0], array[0, 1], 0 };
                        point2 = new double[3] { array[1, 0], array[1, 1], 0 };
                        point3 = new double[3] { array[2, 0], array[2, 1], 0 };

                        ux1 = array[0, 0];
                        uy1 = array[0, 1];
                        ux2 = array[1, 0];
                        uy2 = array[1, 1];
                    }

                    else if (count == 7)//7个图元矩形柱多段线
                    {
                        point1 = new double[3] { array[0, 0], array[0, 1], 0 };
                        point2 = new double[3] { array[1, 0], array[1, 1], 0 };
                        // Third corner built as vertex 2 plus (vertex 4 - vertex 3).
                        point3 = new double[3] { array[2, 0] - array[3, 0] + array[4, 0], array[4, 1] - array[3, 1] + array[2, 1], 0 };

                        ux1 = array[0, 0];
                        uy1 = array[0, 1];
                        ux2 = array[1, 0];
                        uy2 = array[1, 1];
                    }

                    else if (count == 9)//9个图元矩形柱多段线
                    {
                        int x1mX2, y1mY2, x5mX6, y5mY6;
                        x1mX2 = Math.Abs((int)((array[1, 0] - array[0, 0] + 0.005) * 100));
                        y1mY2 = Math.Abs((int)((array[1, 1] - array[0, 1] + 0.005) * 100));
                        x5mX6 = Math.Abs((int)((array[5, 0] - array[4, 0] + 0.005) * 100));
                        y5mY6 = Math.Abs((int)((array[5, 1] - array[4, 1] + 0.005) * 100));

                        if ((x1mX2 > x5mX6) || (y1mY2 > y5mY6))
                        {
                            point1 = new double[3] { array[0, 0], array[0, 1], 0 };
                            point2 = new double[3] { array[1, 0], array[1, 1], 0 };
                            point3 = new double[3] { array[2, 0], array[2, 1], 0 };

                            ux1 = array[0, 0];
                            uy1 = array[0, 1];
                            ux2 = array[1, 0];
                            uy2 = array[1, 1];
                        }
                        else
                        {
                            // Rebuilt corners as in the two-crossing method: v0 + (v6 - v7), v1 +
                            // (v3 - v2) and v4.
                            point1 = new double[3] { array[0, 0] - array[7, 0] + array[6, 0], array[6, 1] - array[7, 1] + array[0, 1], 0 };
                            point2 = new double[3] { array[3, 0] - array[2, 0] + array[1, 0], array[3, 1] - array[2, 1] + array[1, 1], 0 };
                            point3 = new double[3] { array[4, 0], array[4, 1], 0 };

                            ux1 = array[0, 0];
                            uy1 = array[0, 1];
                            ux2 = array[3, 0];
                            uy2 = array[3, 1];
                        }
                    }
                    else if (count == 13)//13个图元矩形柱多段线
                    {
                        int x1mX2, y1mY2, x5mX6, y5mY6;
                        x1mX2 = Math.Abs((int)((array[1, 0] - array[0, 0] + 0.005) * 100));
                        y1mY2 = Math.Abs((int)((array[1, 1] - array[0, 1] + 0.005) * 100));
                        x5mX6 = Math.Abs((int)((array[3, 0] - array[10, 0] + 0.005) * 100));
                        y5mY6 = Math.Abs((int)((array[3, 1] - array[10, 1] + 0.005) * 100));

                        if ((x1mX2 > x5mX6) || (y1mY2 > y5mY6))
                        {
                            point1 = new double[3] { array[0, 0], array[0, 1], 0 };
                            point2 = new double[3] { array[1, 0], array[1, 1], 0 };
                            point3 = new double[3] { array[6, 0], array[6, 1], 0 };

                            ux1 = array[0, 0];
                            uy1 = array[0, 1];
                            ux2 = array[1, 0];
                            uy2 = array[1, 1];
                        }
                        else
                        {
                            // Rebuilt corners v0 + (v10 - v11), v1 + (v3 - v2) and v4 + (v6 - v5);
                            // here the second label vertex is vertex 3.
                            point1 = new double[3] { array[0, 0] - array[11, 0] + array[10, 0], array[10, 1] - array[11, 1] + array[0, 1], 0 };
                            point2 = new double[3] { array[3, 0] - array[2, 0] + array[1, 0], array[3, 1] - array[2, 1] + array[1, 1], 0 };
                            point3 = new double[3] { array[4, 0] - array[5, 0] + array[6, 0], array[6, 1] - array[5, 1] + array[4, 1], 0 };

                            ux1 = array[0, 0];
                            uy1 = array[0, 1];
                            ux2 = array[3, 0];
                            uy2 = array[3, 1];
                        }
                    }
                    // The returned positions give desPoint[0..1] for the first edge and
                    // desPoint[2..3] for the second.
                    desPoint = getLabelPoint(ux1, uy1, ux2, uy2, radians, x1);
                }
                else//矩形柱多段线坐标矩阵错误：普通标注
                {
                    point1 = new double[3] { bounding[0], bounding[1], 0 };
                    point2 = new double[3] { bounding[2], bounding[1], 0 };
                    point3 = new double[3] { bounding[2], bounding[3], 0 };

                    // Fallback lines sit dimDistance outside the lower-left and lower-right
                    // corners, as in the other drawing methods.
                    desPoint[0] = point1[0] - dimDistance;
                    desPoint[1] = point1[1] - dimDistance;
                    desPoint[2] = point2[0] + dimDistance;
                    desPoint[3] = point2[1] + dimDistance;
                }
            }
            else//其他柱线条坐标矩阵错误：普通标注
            {
                point1 = new double[3] { bounding[0], bounding[1], 0 };
                point2 = new double[3] { bounding[2], bounding[1], 0 };
                point3 = new double[3] { bounding[2], bounding[3], 0 };

                desPoint[0] = point1[0] - dimDistance;
                desPoint[1] = point1[1] - dimDistance;
                desPoint[2] = point2[0] + dimDistance;
                desPoint[3] = point2[1] + dimDistance;
            }

            //设置交点坐标为点1,交点坐标为点2
            double[] iPoint1 = new double[3];//计算出来的交叉点
            // Both follow CrossSegLine's return shape: x, y and a third entry of 1 when the edge
            // is not crossed.
            double[] iPoint2 = new double[3];

            if (lineOrArc is vdLine)
            {
                // The axis is treated as an infinite line through intersectPoint1 and
                // intersectPoint2, and only the edge point1-point2 must contain the crossing.
                iPoint1 = CrossSegLine(point1, point2, intersectPoint1, intersectPoint2);//确定点1边没有相交的线情况
                if (iPoint1[2] != 1)
                {
                    // The edge crossing lies on the axis line, so replacing intersectPoint1 with
                    // it leaves the next call testing against the same axis.
                    intersectPoint1[0] = iPoint1[0];
                    intersectPoint1[1] = iPoint1[1];
                }
                else
                {
                    intersectPoint1[2] = 1;
                }

                // The second edge is tested against the same axis line.
                iPoint2 = CrossSegLine(point2, point3, intersectPoint1, intersectPoint2);//确定点2边没有相交的线情况
                if (iPoint2[2] != 1)
                {
                    intersectPoint2[0] = iPoint2[0];
                    intersectPoint2[1] = iPoint2[1];
                }
                else
                {
                    intersectPoint2[2] = 1;
                }
            }
            else if (lineOrArc is vdArc)
            {
                // For an arc axis the edges are tested against the arc itself, and only the first
                // crossing reported is checked against the edge.
                iPoint1 = CrossSegArc(point1, point2, (vdArc)lineOrArc);//确定点1边没有相交的线情况
                if (iPoint1[2] != 1)
                {
                    intersectPoint1[0] = iPoint1[0];
                    intersectPoint1[1] = iPoint1[1];
                }
                else
                {
                    intersectPoint1[2] = 1;
                }

                // The second edge is tested against the same arc.
                iPoint2 = CrossSegArc(point2, point3, (vdArc)lineOrArc);//确定点2边没有相交的线情况
                if (iPoint2[2] != 1)
                {
                    intersectPoint2[0] = iPoint2[0];
                    intersectPoint2[1] = iPoint2[1];
                }
                else
                {
                    intersectPoint2[2] = 1;
                }
            }

            #region 标注原来的标注
            // An edge without a crossing gets one dimension over its full length; a crossed edge
            // gets two dimensions meeting at the crossing.
            if (intersectPoint1[2] == 1)
            {
                vdDimension Dim;
                Dim = axvdpro.ActiveDocument.Entities.AddDimAligned(point1, point2, new double[] { desPoint[0], desPoint[1], 0 });
                Dim.dimType = VdConstDimType.vdDimAligned;
                lenth = (int)(AntiScale(Dim.DimLength) + 0.005);
                Dim.dimText = lenth.ToString();
                Dim.Invalidate();
            }
            else
            {
                vdDimension Dim;
                Dim = axvdpro.ActiveDocument.Entities.AddDimAligned(point1, intersectPoint1, new double[] { desPoint[0], desPoint[1], 0 });
                Dim.dimType = VdConstDimType.vdDimAligned;
                lenth = (int)(AntiScale(Dim.DimLength) + 0.005);
                Dim.dimText = lenth.ToString();
                Dim.Invalidate();

                vdDimension Dim1;
                Dim1 = axvdpro.ActiveDocument.Entities.AddDimAligned(intersectPoint1, point2, new double[] { desPoint[0], desPoint[1], 0 });
                Dim1.dimType = VdConstDimType.vdDimAligned;
                lenth = (int)(AntiScale(Dim1.DimLength) + 0.005);
                Dim1.dimText = lenth.ToString();
                Dim1.Invalidate();
            }

            // The second edge follows the same rule, placed through desPoint[2..3].
            if (intersectPoint2[2] == 1)
            {
                vdDimension Dim1;
                Dim1 = axvdpro.ActiveDocument.Entities.AddDimAligned(point2, point3, new double[] { desPoint[2], desPoint[3], 0 });
                Dim1.dimType = VdConstDimType.vdDimAligned;
                lenth = (int)(AntiScale(Dim1.DimLength) + 0.005);
                Dim1.dimText = lenth.ToString();
                Dim1.Invalidate();
            }
            else
            {
                vdDimension Dim2;
                Dim2 = axvdpro.ActiveDocument.Entities.AddDimAligned(point2, intersectPoint2, new double[] { desPoint[2], desPoint[3], 0 });
                Dim2.dimType = VdConstDimType.vdDimAligned;
                lenth = (int)(AntiScale(Dim2.DimLength) + 0.005);
                Dim2.dimText = lenth.ToString();
                Dim2.Invalidate();

                vdDimension Dim3;
                Dim3 = axvdpro.ActiveDocument.Entities.AddDimAligned(intersectPoint2, point3, new double[] { desPoint[2], desPoint[3], 0 });
                Dim3.dimType = VdConstDimType.vdDimAligned;
                lenth = (int)(AntiScale(Dim3.DimLength) + 0.005);
                Dim3.dimText = lenth.ToString();
                Dim3.Invalidate();
            }
            #endregion 标注原来的标注
        }

        /// <summary>
        /// 交叉点为0时的柱多段线坐标
        /// </summary>
        /// <param name="figure">标注的柱图形</param>
        private void AddDimensionNoneLine(vdFigure figure)
        {
            // Same color change before entities are added.
            axvdpro.ActiveDocument.ActiveColor.ColorIndex = 3;
            int lenth = 0, lenth1 = 0;
            double[] bounding = (double[])figure.GetBoundingBox();
            double[] point1 = null;
            double[] point2 = null;
            double[] point3 = null;
            double[] desPoint = new double[6];

            // Corner selection matches the other drawing methods; with no crossing each figure
            // gets exactly two dimensions, point1 to point2 and point2 to point3.
            if (figure is vdPolyline)
            {
                double[,] array = (double[,])(((vdPolyline)figure).VertexList);

                int count = array.GetLength(0);
                bool isSquareColumns = isSquareColumniation(array, count);
                if (isSquareColumns)//矩形柱多段线坐标矩阵：特殊标注
                {
                    double x1, y1, ux1, uy1;
                    double radians;
                    double ux2 = 0, uy2 = 0;

                    x1 = array[1, 0] - array[0, 0];
                    y1 = array[1, 1] - array[0, 1];
                    // The slope angle and the sign of x1 together choose the outward offset
                    // direction in getLabelPoint.
                    radians = Math.Atan(y1 / x1);

                    ux1 = 0;
                    uy1 = 0;
                    ux2 = 0;
                    uy2 = 0;

                    if (count == 5)//5个图元矩形柱多段线
                    {
                        point1 = new double[3] { array[0, 0], array[0, 1], 0 };
                        // Five vertices: vertices 0, 1 and 2 are the corners.
                        point2 = new double[3] { array[1, 0], array[1, 1], 0 };
                        point3 = new double[3] { array[2, 0], array[2, 1], 0 };

                        ux1 = array[0, 0];
                        uy1 = array[0, 1];
                        ux2 = array[1, 0];
                        uy2 = array[1, 1];
                    }

                    else if (count == 7)//7个图元矩形柱多段线
                    {
                        point1 = new double[3] { array[0, 0], array[0, 1], 0 };
                        point2 = new double[3] { array[1, 0], array[1, 1], 0 };
                        point3 = new double[3] { array[2, 0] - array[3, 0] + array[4, 0], array[4, 1] - array[3, 1] + array[2, 1], 0 };

                        ux1 = array[0, 0];
                        uy1 = array[0, 1];
                        ux2 = array[1, 0];
                        uy2 = array[1, 1];
                    }

                    else if (count == 9)//9个图元矩形柱多段线
                    {
                        int x1mX2, y1mY2, x5mX6, y5mY6;
                        x1mX2 = Math.Abs((int)((array[1, 0] - array[0, 0] + 0.005) * 100));
                        y1mY2 = Math.Abs((int)((array[1, 1] - array[0, 1] + 0.005) * 100));
                        x5mX6 = Math.Abs((int)((array[5, 0] - array[4, 0] + 0.005) * 100));
                        y5mY6 = Math.Abs((int)((array[5, 1] - array[4, 1] + 0.005) * 100));

                        if ((x1mX2 > x5mX6) || (y1mY2 > y5mY6))
                        {
                            point1 = new double[3] { array[0, 0], array[0, 1], 0 };
                            point2 = new double[3] { array[1, 0], array[1, 1], 0 };
                            point3 = new double[3] { array[2, 0], array[2, 1], 0 };

                            ux1 = array[0, 0];
                            uy1 = array[0, 1];
                            ux2 = array[1, 0];
                            uy2 = array[1, 1];
                        }
                        else
                        {
                            point1 = new double[3] { array[0, 0] - array[7, 0] + array[6, 0], array[6, 1] - array[7, 1] + array[0, 1], 0 };
                            point2 = new double[3] { array[3, 0] - array[2, 0] + array[1, 0], array[3, 1] - array[2, 1] + array[1, 1], 0 };
                            point3 = new double[3] { array[4, 0], array[4, 1], 0 };

                            ux1 = array[0, 0];
                            uy1 = array[0, 1];
                            ux2 = array[3, 0];
                            uy2 = array[3, 1];
                        }
                    }
                    else if (count == 13)//13个图元矩形柱多段线
                    {
                        int x1mX2, y1mY2, x5mX6, y5mY6;
                        x1mX2 = Math.Abs((int)((array[1, 0] - array[0, 0] + 0.005) * 100));
                        y1mY2 = Math.Abs((int)((array[1, 1] - array[0, 1] + 0.005) * 100));
                        x5mX6 = Math.Abs((int)((array[3, 0] - array[10, 0] + 0.005) * 100));
                        y5mY6 = Math.Abs((int)((array[3, 1] - array[10, 1] + 0.005) * 100));

                        if ((x1mX2 > x5mX6) || (y1mY2 > y5mY6))
                        {
                            point1 = new double[3] { array[0, 0], array[0, 1], 0 };
                            point2 = new double[3] { array[1, 0], array[1, 1], 0 };
                            point3 = new double[3] { array[6, 0], array[6, 1], 0 };

                            ux1 = array[0, 0];
                            uy1 = array[0, 1];
                            ux2 = array[1, 0];
                            uy2 = array[1, 1];
                        }
                        else
                        {
                            point1 = new double[3] { array[0, 0] - array[11, 0] + array[10, 0], array[10, 1] - array[11, 1] + array[0, 1], 0 };
                            point2 = new double[3] { array[3, 0] - array[2, 0] + array[1, 0], array[3, 1] - array[2, 1] + array[1, 1], 0 };
                            point3 = new double[3] { array[4, 0] - array[5, 0] + array[6, 0], array[6, 1] - array[5, 1] + array[4, 1], 0 };

                            ux1 = array[0, 0];
                            uy1 = array[0, 1];
                            ux2 = array[3, 0];
                            uy2 = array[3, 1];
                        }
                    }
                    desPoint = getLabelPoint(ux1, uy1, ux2, uy2, radians, x1);
                }
                else//矩形柱多段线坐标矩阵错误：普通标注
                {
                    point1 = new double[3] { bounding[0], bounding[1], 0 };
                    point2 = new double[3] { bounding[2], bounding[1], 0 };
                    point3 = new double[3] { bounding[2], bounding[3], 0 };
                    desPoint[0] = point1[0] - dimDistance;
                    desPoint[1] = point1[1] - dimDistance;
                    desPoint[2] = point2[0] + dimDistance;
                    desPoint[3] = point2[1] + dimDistance;
                }

                #region 标注
                // First edge dimension, placed through desPoint[0..1].
                vdDimension Dim;
                Dim = axvdpro.ActiveDocument.Entities.AddDimAligned(point1, point2, new double[] { desPoint[0], desPoint[1], 0 });
                Dim.dimType = VdConstDimType.vdDimAligned;
                lenth = (int)(AntiScale(Dim.DimLength) + 0.005);
                Dim.dimText = lenth.ToString();
                Dim.Invalidate();

                vdDimension Dim1;
                // Second edge dimension, placed through desPoint[2..3].
                Dim1 = axvdpro.ActiveDocument.Entities.AddDimAligned(point2, point3, new double[] { desPoint[2], desPoint[3], 0 });
                Dim1.dimType = VdConstDimType.vdDimAligned;
                lenth1 = (int)(AntiScale(Dim1.DimLength) + 0.005);
                Dim1.dimText = lenth1.ToString();
                Dim1.Invalidate();
                #endregion 标注

            }
            else
            {
                // Circles and other non-polyline figures are dimensioned on their bounding box.
                point1 = new double[3] { bounding[0], bounding[1], 0 };
                point2 = new double[3] { bounding[2], bounding[1], 0 };
                point3 = new double[3] { bounding[2], bounding[3], 0 };

                desPoint[0] = point1[0] - dimDistance;
                desPoint[1] = point1[1] - dimDistance;
                desPoint[2] = point2[0] + dimDistance;
                desPoint[3] = point2[1] + dimDistance;
                #region 标注
                vdDimension Dim;
                Dim = axvdpro.ActiveDocument.Entities.AddDimAligned(point1, point2, new double[] { desPoint[0], desPoint[1], 0 });
                Dim.dimType = VdConstDimType.vdDimAligned;
                lenth = (int)(AntiScale(Dim.DimLength) + 0.005);
                Dim.dimText = lenth.ToString();
                Dim.Invalidate();

                vdDimension Dim1;
                Dim1 = axvdpro.ActiveDocument.Entities.AddDimAligned(point2, point3, new double[] { desPoint[2], desPoint[3], 0 });
                Dim1.dimType = VdConstDimType.vdDimAligned;
                lenth1 = (int)(AntiScale(Dim1.DimLength) + 0.005);
                Dim1.dimText = lenth1.ToString();
                Dim1.Invalidate();
                #endregion 标注
            }
        }

        /// <summary>
        /// 定位标注位置坐标
        /// </summary>
        /// <param name="dimx1">第一个交点坐标</param>
        /// <param name="dimy1">第二个交点坐标</param>
        /// <param name="dimx2">第三个交点坐标</param>
        /// <param name="dimy2">第四个交点坐标</param>
        /// <param name="angle">图形与X轴正方向的夹角</param>
        /// <param name="dx">图形坐标差值（x1-x2）</param>
        /// <returns></returns>
        private double[] getLabelPoint(double dimx1, double dimy1, double dimx2, double dimy2, double angle, double dx)
        {
            double[] label = null;
            // The angle is bucketed by truncation: (int)((angle + 0.005) * 100) is 0 for any angle
            // above -0.015, so slightly negative angles such as -0.012 take this first branch.
            if ((int)((angle + 0.005) * 100) >= 0)//角度大于0度
            {
                // dx, the x change of the first segment, picks the outward side: with angle 0 and
                // dx > 0 the first point moves dimDistance straight down and the second moves
                // dimDistance right, matching the bounding-box placement; a negative dx flips both
                // moves.
                if (dx >= 0)
                {
                    dimx1 = dimx1 + dimDistance * (Math.Sin(angle));
                    dimy1 = dimy1 - dimDistance * (Math.Cos(angle));
                    dimx2 = dimx2 + dimDistance * (Math.Cos(angle));
                    dimy2 = dimy2 + dimDistance * (Math.Sin(angle));
                }
                else
                {
                    dimx1 = dimx1 - dimDistance * (Math.Sin(angle));
                    dimy1 = dimy1 + dimDistance * (Math.Cos(angle));
                    dimx2 = dimx2 - dimDistance * (Math.Cos(angle));
                    dimy2 = dimy2 - dimDistance * (Math.Sin(angle));
                }
            }
            else//角度小于0度
            {
                // For negative angles sine and cosine are taken of -angle, so the magnitudes are
                // positive and the signs are set per branch; with a negative dx the first point
                // moves by (sin, cos) and the second by (-cos, sin), both scaled by dimDistance.
                if (dx < 0)
                {
                    dimx1 = dimx1 + dimDistance * (Math.Sin(-angle));
                    dimy1 = dimy1 + dimDistance * (Math.Cos(-angle));
                    dimx2 = dimx2 - dimDistance * (Math.Cos(-angle));
                    dimy2 = dimy2 + dimDistance * (Math.Sin(-angle));
                }
                else
                {
                    dimx1 = dimx1 - dimDistance * (Math.Sin(-angle));
                    dimy1 = dimy1 - dimDistance * (Math.Cos(-angle));
                    dimx2 = dimx2 + dimDistance * (Math.Cos(-angle));
                    dimy2 = dimy2 - dimDistance * (Math.Sin(-angle));
                }
            }
            // Returns x, y of the first dimension-line position followed by x, y of the second.
            label = new double[4] { dimx1, dimy1, dimx2, dimy2 };
            return label;
        }

        /// <summary>
        /// 判断线段是否线段或射线或直线相交的工具方法
        /// </summary>
        /// <returns></returns>
        private double[] CrossSegLine(double[] dStart1, double[] dEnd1, double[] dStart2, double[] dEnd2)
        {
            Point2D point = new Point2D();
            // The default {0, 0, 1} means no crossing and is returned unchanged when the lines are
            // treated as parallel or the crossing falls outside the first segment.
            double[] tempPoint = new double[] { 0, 0, 1 };
            Point2D pStart1 = new Point2D(dStart1[0], dStart1[1]);
            Point2D pEnd1 = new Point2D(dEnd1[0], dEnd1[1]);
            Line2D l1 = new Line2D(pStart1, pEnd1);
            Point2D pStart2 = new Point2D(dStart2[0], dStart2[1]);
            Point2D pEnd2 = new Point2D(dEnd2[0], dEnd2[1]);
            Line2D l2 = new Line2D(pStart2, pEnd2);

            Point2D p1 = l1.GetOnePos;
            Point2D p2 = l2.GetOnePos;
            double dtemp1 = l1.GetDir ^ l2.GetDir;
            // A ^ product of the two directions below 1e-12 in magnitude is treated as parallel,
            // the same test crossLineLine uses.
            if (Math.Abs(dtemp1) < 1e-12)//当两线平行时,不记录交点
            {
                return tempPoint;
            }
            double dtemp2 = l2.GetDir ^ (p1 - p2);
            point = p1 + l1.GetDir * (dtemp2 / dtemp1);

            // Only the first segment is range-checked, so the second pair of points acts as an
            // infinite line.
            if (GeometryEngine2D.IsOnSeg(point, pStart1, pEnd1))
            {
                tempPoint[0] = point.x;
                tempPoint[1] = point.y;
                tempPoint[2] = 0;
            }
            return tempPoint;
        }

        /// <summary>
        /// 判断线段是否线段或射线或直线相交的工具方法
        /// </summary>
        /// <returns></returns>
        private double[] CrossSegArc(double[] dStart, double[] dEnd, vdArc arc)
        {
            // Same flag convention as CrossSegLine: {0, 0, 1} unless a crossing on the segment is
            // found.
            double[] tempPoint = new double[] { 0, 0, 1 };
            double[] center = (Double[])arc.CenterPoint;
            Point2D[] intersectPoint = new Point2D[2];//解析交点

            Point2D pStart = new Point2D(dStart[0], dStart[1]);
            Point2D pEnd = new Point2D(dEnd[0], dEnd[1]);
            Point2D pCenter = new Point2D(center[0], center[1]);

            // The sweep is wrapped by 2π in the same way as in crossLineArc.
            double angle = arc.EndAngle - arc.StartAngle;
            if (arc.EndAngle < arc.StartAngle)
            {
                angle += 2 * Math.PI;
            }

            Arc2D a = new Arc2D(pCenter, arc.Radius, arc.StartAngle, angle);

            // The returned count is discarded; the first out-point is kept only if IsOnSeg places
            // it on the segment.
            GeometryEngine2D.CrossSegArc(pStart, pEnd, a, ref intersectPoint[0], ref intersectPoint[1]);

            if (GeometryEngine2D.IsOnSeg(intersectPoint[0], pStart, pEnd))
            {
                tempPoint[0] = intersectPoint[0].x;
                tempPoint[1] = intersectPoint[0].y;
                tempPoint[2] = 0;
            }
            return tempPoint;
        }

        /// <summary>
        /// 判断顶层多段线是否矩形的方法
        /// </summary>
        /// <returns></returns>
        private bool isSquareColumniation(double[,] polylineArray, int length)
        {
            bool flag = false;
            // Any 5-vertex polyline passes without a geometric test; 7, 9 and 13 vertices pass
            // only when segment 0-1 is treated as parallel to segment 2-3; every other count fails
            // and sends callers to the bounding-box fallback.
            if (5 == length)//5个图元矩形柱多段线
            {
                flag = true;
            }
            else if ((7 == length) || (9 == length) || (13 == length))
            {
                if (isParallel(polylineArray[0, 0], polylineArray[0, 1], polylineArray[1, 0], polylineArray[1, 1], polylineArray[2, 0], polylineArray[2, 1], polylineArray[3, 0], polylineArray[3, 1]))
                {
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// 判断顶层多段线的线段某两条是否平行的工具方法
        /// </summary>
        /// <returns></returns>
        private bool isParallel(double start1x, double start1y, double end1x, double end1y,
            double start2x, double start2y, double end2x, double end2y)
        {
            bool flag = false;

            Point2D p1 = new Point2D(start1x, start1y);
            Point2D p2 = new Point2D(end1x, end1y);
            Line2D l1 = new Line2D(p1, p2);

            Point2D pp1 = new Point2D(start2x, start2y);
            Point2D pp2 = new Point2D(end2x, end2y);
            Line2D l2 = new Line2D(pp1, pp2);

            Point2D point1 = l1.GetOnePos;
            Point2D point2 = l2.GetOnePos;
            // Parallel means the ^ product of the two directions is within 1e-12 of zero; the
            // segments' positions do not matter, so collinear and offset parallel segments both
            // pass.
            double dtemp1 = (l1.GetDir ^ l2.GetDir);
            if (Math.Abs(dtemp1) < 1e-12)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 重载displayprompt方法
        /// </summary>
        /// <param name="strPrompt">初始提示文本</param>
        /// <returns>处理后的提示文本</returns>
        public override string ConvertPrompt(string strPrompt)
        {
            string strDisplay = string.Empty;
            // Only the two prompt keys used in AddDimension are mapped, through
            // stringParserService resource lookups; any other key returns an empty string.
            switch (strPrompt)
            {
                #region Select
                case "Choose object or first point:":
                    strDisplay = stringParserService.Parse("${res:CMD.Prompt.AddDimension.Choose object or Chosse first point}");     //"Choose object or Chosse first point: "
                    break;

                case "Window select:":
                    strDisplay = stringParserService.Parse("${res:CMD.Prompt.Other corner}");
                    break;
                #endregion
            }
            return strDisplay;
        }
        
        /// <summary>
        /// 重载InputDispose
        /// </summary>
        /// <param name="strIn"></param>
        public override void InputDispose(string strIn)
        {
            string strExp = "Position";
            // Typed input is checked against the "Position" pattern before anything is forwarded.
            int iCheckResult = CheckRegEx(strIn, strExp);

            if (iCheckResult < 1)//检查输入合法性不修改任何数值
            {
                // A check result below 1 shows the invalid-point message in the history display
                // and drops the input.
                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                //"输入点格式无效，请重新输入!" 
                return;
            }
            // Accepted text is posted to the command line unchanged.
            axvdpro.PostCommandString(strIn);
        }
    }
}
