/*
 * Describes one bar drawn in plan as a Polyline2D path plus diameter, class code, index and
 * purpose code, and puts that path into a drawing control. Besides accepting a ready path, it can
 * build a rectangular stirrup with rounded corners and 135-degree end hooks through
 * GetRecStirrupWithFillet. It can also build a straight bar with 180-degree hooks at both ends
 * through GetRebarWithHoopPolyLine. Both assemble their output from hook pieces made by
 * GetRebarHoopPolyLine, with arcs stored as bulges on Polyline2D vertices. Draw passes the path to
 * DrawPolyLine, which copies the vertices into the active document and converts each bulge to the
 * control's form.
 */
using System;
using VDrawI5;
using BELSAZO.Common.Geometry2D;
namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 平面钢筋定义
    /// </summary>
    public class PlanRebar
    {
        /// <summary>
        /// Reference to the path; RebarPath returns this same object, so changes made through it
        /// affect what Draw produces.
        /// </summary>
        Polyline2D rebarPath;
        double diameter;
        int rebarClass;
        int index;

        /// <summary>
        /// 钢筋路径
        /// </summary>
        public Polyline2D RebarPath
        {
            get
            {
                return this.rebarPath;
            }
        }

        /// <summary>
        /// 钢筋直径
        /// </summary>
        public double Diameter
        {
            set
            {
                // Zero is accepted and only negative values throw; the constructors assign the
                // field directly and skip this check.
                if (value < 0)
                {
                    throw new Exception("钢筋直径太小");
                }
                else
                {
                    diameter = value;
                }
            }
            get
            {
                return diameter;
            }
        }

        /// <summary>
        /// 钢筋等级（索引，下标）
        /// </summary>
        public int RebarCalssIndex
        {
            set
            {
                // Accepts 0 through 4; any other value throws.
                if (value < 0 || value > 4)
                {
                    throw new Exception("钢筋等级设置错误：钢筋等级只能设置1：一级钢筋，2：二级钢筋，3：三级钢筋，4四级钢筋");
                }
                else
                {
                    rebarClass = value;
                }
            }
            get
            {
                return rebarClass;
            }
        }

        /// <summary>
        /// 钢筋编号
        /// </summary>
        public int Index
        {
            set
            {
                // Negative numbers throw; zero is accepted.
                if (value < 0)
                {
                    throw new Exception("钢筋编号不能小于0");
                }
                else
                {
                    index = value;
                }
            }
            get
            {
                return index;
            }
        }

        /// <summary>
        /// Holds -1 until set; the property applies no range check.
        /// </summary>
        private int purposeIndex = -1;
        /// <summary>
        /// 钢筋用途的索引：0.箍筋
        /// </summary>
        public int Purpose
        {
            get { return purposeIndex; }
            set { purposeIndex = value; }
        }

        #region 构造函数
        /// <summary>
        /// 通过钢筋路径、钢筋直径、钢筋等级构造平面钢筋
        /// </summary>
        /// <param name="rebarPath">钢筋路径</param>
        /// <param name="rebarDiameter">钢筋直径</param>
        /// <param name="rebarClass">钢筋等级</param>
        /// <param name="index">钢筋编号</param>
        public PlanRebar(Polyline2D rebarPath, double rebarDiameter, int rebarClass, int index)
        {
            // Stores the given path object itself rather than a copy.
            this.rebarPath = rebarPath;
            diameter = rebarDiameter;
            this.rebarClass = rebarClass;
            this.index = index;
        }

        /// <summary>
        /// 通过钢筋的插入点、宽度、高度、直径、和等级绘制平面钢筋
        /// </summary>
        /// <param name="insert">插入点</param>
        /// <param name="height">钢筋高度</param>
        /// <param name="width">钢筋宽度</param>
        /// <param name="rebarDiameter">钢筋直径</param>
        /// <param name="rebarClass">钢筋等级</param>
        /// <param name="index">钢筋编号</param>
        public PlanRebar(double[] insert, double width, double height, double rebarDiameter, int rebarClass, int index)
        {
            #region 插入点x,y
            // Only insert[0] and insert[1] are read. For positive width and height the corners run
            // counterclockwise: (x,y), (x+width,y), (x+width,y+height), (x,y+height).
            Point2D p0 = new Point2D(insert[0], insert[1]);
            
            Point2D pt = p0;
            #endregion
            #region 插入点第一个点
            Point2D pt1 = new Point2D(pt.x + width, pt.y);
            #endregion

            #region 插入点第二个点
            Point2D pt2 = new Point2D(pt.x + width, pt.y + height);
            #endregion

            #region 插入点第三个点
            Point2D pt3 = new Point2D(pt.x, pt.y + height);
            #endregion

            #region 平面钢筋四个顶点数组
            Point2D[] ptCorner = new Point2D[4] { pt, pt1, pt2, pt3 };
            #endregion

            #region 修改钢筋路径
            // The bend radius is twice the diameter and the hook length ten times it, so a
            // diameter of 8 gives radius 16 and hooks of 80.
            this.rebarPath = GetRecStirrupWithFillet(ptCorner, 2 * rebarDiameter, 10 * rebarDiameter);
            #endregion

            #region 给属性赋值
            this.diameter = rebarDiameter;
            this.rebarClass = rebarClass;
            this.index = index;
            #endregion
        }

        /// <summary>
        /// 通过钢筋起点、钢筋终点、钢筋直径、钢筋类别、钢筋编号 绘制平面钢筋
        /// </summary>
        /// <param name="startPt">钢筋起点</param>
        /// <param name="endPt">钢筋终点</param>
        /// <param name="rebarDiameter">钢筋直径</param>
        /// <param name="rebarClass">钢筋类别</param>
        /// <param name="index">钢筋编号1.2.3...</param>
        public PlanRebar(double[] startPt, double[] endPt, double rebarDiameter, int rebarClass, int index)
        {
            Point2D startPoint2D = new Point2D(startPt[0], startPt[1]);
            Point2D endPoint3D = new Point2D(endPt[0], endPt[1]);
            // Builds a straight bar with 180-degree hooks (type 2), a hook length of five
            // diameters, a bend radius of two diameters and direction 2; a diameter of 10 gives
            // hooks of 50 and radius 20.
            this.rebarPath = GetRebarWithHoopPolyLine(2, 5 * rebarDiameter, 2 * rebarDiameter, 2, startPoint2D, endPoint3D);
            this.diameter = rebarDiameter;
            this.rebarClass = rebarClass;
            this.index = index;
        }
        #endregion

        #region 平面钢筋绘制，删除,修改的方法
        /// <summary>
        /// 绘制平面钢筋
        /// </summary>
        public vdPolyline Draw(AxVDrawLib5.AxVDraw vdraw)
        {
            // Adds a new polyline entity to the control's active document on each call and returns
            // it, so calling twice draws two copies.
            return DrawPolyLine(vdraw, this.rebarPath);
        }
        #endregion

        #region 绘制平面钢筋路径
        /// <summary>
        /// 绘制包含矩形箍筋的平面钢筋路径
        /// </summary>
        /// <param name="ptCorner">箍筋四个顶点</param>
        /// <param name="dRadius">钢筋半径</param>
        /// <param name="dHoopLength">弯钩长度</param>
        /// <returns>钢筋</returns>
        private Polyline2D GetRecStirrupWithFillet(Point2D[] ptCorner, double dRadius, double dHoopLength)
        {
            Polyline2D rebarPath = new Polyline2D();
            Polyline2D pline1 = null;
            Polyline2D pline2 = null;
            // Any array other than four corners yields null instead of a path.
            if (ptCorner.Length != 4)
            {
                return null;
            }
            Point2D pt1, pt2, pt3, temPt;
            temPt = new Point2D();
            // Edges are visited from corner 2, then 3, 0 and 1, so the path begins on the edge
            // from corner 2 to corner 3 and ends on the edge from corner 1 to corner 2. index1 and
            // index2 are the next two corners, wrapped past 3 back to 0.
            int[] nums = { 2, 3, 0, 1 };
            for (int i = 0; i < 4; i++)
            {
                int index = nums[i];
                int index1 = index + 1;
                if (index1 > 3)
                {
                    index1 -= 4;
                }
                int index2 = index + 2;
                if (index2 > 3)
                {
                    index2 -= 4;
                }
                pt1 = ptCorner[index];
                pt2 = ptCorner[index1];
                pt3 = ptCorner[index1];
                // All three points are offset by dRadius from the corners: pt1 along the edge from
                // corner index toward index1, pt2 back along that edge from index1, and pt3 from
                // index1 along the next edge. So pt2 to pt3 spans the rounded corner.
                pt1 = GeometryEngine2D.MovePointByLine(pt1, ptCorner[index], ptCorner[index1], dRadius);
                pt2 = GeometryEngine2D.MovePointByLine(pt2, ptCorner[index1], ptCorner[index], dRadius);
                pt3 = GeometryEngine2D.MovePointByLine(pt3, ptCorner[index1], ptCorner[index2], dRadius);
                double angle = GeometryEngine2D.Degree(pt1, pt2);
                angle = (angle + 90) * Math.PI / 180;
                temPt.x = pt2.x + dRadius * Math.Cos(angle);
                temPt.y = pt2.y + dRadius * Math.Sin(angle);
                #region 最后一条边：以弯钩结束
                // The last edge, from corner 1, ends in a 135-degree hook on the left built on pt1
                // toward pt2 and appended after pt2; no corner arc is added here.
                if (index == 1)
                {
                    pline1 = GetRebarHoopPolyLine(3, dHoopLength, dRadius, 1, pt1, pt2);
                    rebarPath.AddVertex(pt1);
                    rebarPath.AddVertex(pt2);
                    rebarPath.AddPLine(pline1);
                }
                    #endregion
                #region 第一条边：以弯钩开始
                else if (index == 2)
                {
                    // The first edge, from corner 2, gets its hook on the right, built on the
                    // reversed direction pt2 to pt1 so that the hook starts at pt1; its vertices
                    // are appended after the corner arc.
                    pline2 = GetRebarHoopPolyLine(3, dHoopLength, dRadius, 2, pt2, pt1);
                    rebarPath.AddVertex(pt1);
                    // The nonzero bulge on pt2 makes the segment from pt2 to pt3 an arc;
                    // DrawPolyLine later rescales it by the chord length.
                    rebarPath.AddVertex(pt2, 0.293 * dRadius);
                    rebarPath.AddVertex(pt3);
                    rebarPath.AddPLine(pline2);
                }
                    #endregion
                else
                {
                    rebarPath.AddVertex(pt1);
                    rebarPath.AddVertex(pt2, 0.293 * dRadius);
                    rebarPath.AddVertex(pt3);
                }
            }
            // Reverses the arc direction at vertex 1 and at the third vertex from the end by
            // negating their bulges.
            rebarPath.SetBulge(1, -rebarPath.GetBulge(1));
            rebarPath.SetBulge(rebarPath.VertexCount - 3, -(rebarPath.GetBulge(rebarPath.VertexCount - 3)));

            return rebarPath;
        }

        /// <summary>
        /// 绘制两头带弯钩的钢筋
        /// </summary>
        /// <param name="nType">弯钩类型：1：90，2：180，3：135</param>
        /// <param name="dHoopLength">弯钩长度</param>
        /// <param name="dRadius">钢筋半径</param>
        /// <param name="Direction">生成的方向：1：顺钢笔画，2：逆钢笔画</param>
        /// <param name="ptLineStt">钢筋起点</param>
        /// <param name="ptLineEnd">钢筋终点</param>
        /// <returns></returns>
        private Polyline2D GetRebarWithHoopPolyLine(int nType, double dHoopLength, double dRadius, int Direction, Point2D ptLineStt, Point2D ptLineEnd)
        {
            Polyline2D rebarPath = null;
            Polyline2D pline = null;
            Point2D pt1 = ptLineStt;
            Point2D pt2 = ptLineEnd;
            // Both ends are moved by dRadius along the bar line, each toward the other end, before
            // the hooks are attached.
            pt1 = GeometryEngine2D.MovePointByLine(pt1, ptLineStt, ptLineEnd, dRadius);
            pt2 = GeometryEngine2D.MovePointByLine(pt2, ptLineEnd, ptLineStt, dRadius);
            #region 当钢笔画方向为顺时针
            // Direction 1 pairs a right-side hook on pt1→pt2 with a left-side hook on pt2→pt1.
            // Direction 2 swaps the sides and then forces the bulges at vertex 1 and the third
            // vertex from the end to be positive. Any other Direction returns null.
            if (Direction == 1)
            {
                rebarPath = GetRebarHoopPolyLine(nType, dHoopLength, dRadius, 2, pt1, pt2);
                pline = new Polyline2D();
                pline.AddVertex(pt1);
                pline.AddVertex(pt2);
                rebarPath.AddPLine(pline);
                pline = GetRebarHoopPolyLine(nType, dHoopLength, dRadius, 1, pt2, pt1);
                rebarPath.AddPLine(pline);
            }
            #endregion
            #region 当钢笔画方向为逆时针
            else if (Direction == 2)
            {
                rebarPath = GetRebarHoopPolyLine(nType, dHoopLength, dRadius, 1, pt1, pt2);
                pline = new Polyline2D();
                pline.AddVertex(pt1);
                pline.AddVertex(pt2);
                rebarPath.AddPLine(pline);
                pline = GetRebarHoopPolyLine(nType, dHoopLength, dRadius, 2, pt2, pt1);
                rebarPath.AddPLine(pline);
                rebarPath.SetBulge(1, Math.Abs(rebarPath.GetBulge(1)));
                rebarPath.SetBulge(rebarPath.VertexCount - 3, Math.Abs(rebarPath.GetBulge(rebarPath.VertexCount - 3)));
            }
            #endregion
            return rebarPath;
        }

        /// <summary>
        /// 钢筋的弯钩
        /// </summary>
        /// <param name="nType">弯钩类型：1：90，2：180，3：135</param>
        /// <param name="dHoopLength">弯钩长度</param>
        /// <param name="dRadius">弯钩与钢筋主路径相交的圆弧半径</param>
        /// <param name="HoopDirection">弯钩方向：1：左边，2：右边</param>
        /// <param name="ptLineStt">钢筋起点</param>
        /// <param name="ptLineEnd">钢筋终点</param>
        /// <returns>带弯钩的钢筋</returns>
        private Polyline2D GetRebarHoopPolyLine(int nType, double dHoopLength, double dRadius, int HoopDirection, Point2D ptLineStt, Point2D ptLineEnd)
        {
            Polyline2D pline = new Polyline2D();
            #region 弯钩方向
            // Degree yields the bar direction in degrees, as the π/180 conversions below show.
            // HoopDirection 1 turns it 90° to the left and 2 turns it 90° to the right; any other
            // value leaves tempAngle at 0, pointing along +x.
            double angle = GeometryEngine2D.Degree(ptLineStt, ptLineEnd);
            double tempAngle = 0;
            double tempAngle1 = 0;
            if (HoopDirection == 1)
            {
                tempAngle = (angle + 90) * Math.PI / 180;
            }
            else if (HoopDirection == 2)
            {
                tempAngle = (angle - 90) * Math.PI / 180;
            }
            #endregion
            Point2D pt = new Point2D();
            Point2D pt1 = new Point2D();
            Point2D pt2 = new Point2D();
            switch (nType)
            {
                 #region 圆弧：90度
                // For a line along +x ending at (100,0), with HoopDirection 1 and hook length 50,
                // the leg runs from (100,0) to (100,50).
                case 1:
                    {
                        pt.x = ptLineEnd.x + dHoopLength * Math.Cos(tempAngle);
                        pt.y = ptLineEnd.y + dHoopLength * Math.Sin(tempAngle);

                        pline.AddVertex(ptLineEnd);
                        pline.AddVertex(pt);

                    }
                    break;
                #endregion
                #region 圆弧：180度
                // pt1 sits two radii to the chosen side of the end, and the arc from the end to
                // pt1 carries bulge -dRadius. The leg then runs back parallel to the bar. With
                // angle 0, left side, radius 16, length 80 and end (100,0): pt1 is (100,32) and
                // the leg ends at (20,32).
                case 2:
                    {
                        pt1.x = ptLineEnd.x + 2 * dRadius * Math.Cos(tempAngle);
                        pt1.y = ptLineEnd.y + 2 * dRadius * Math.Sin(tempAngle);

                        pt2.x = 0.5 * (ptLineEnd.x + pt1.x);
                        pt2.y = 0.5 * (ptLineEnd.y + pt1.y);
                        pt.x = pt1.x + dHoopLength * Math.Cos((angle + 180) * Math.PI / 180);
                        pt.y = pt1.y + dHoopLength * Math.Sin((angle + 180) * Math.PI / 180);

                        pline.AddVertex(ptLineEnd, -dRadius);
                        pline.AddVertex(pt1);
                        pline.AddVertex(pt);

                    }
                    break;
                #endregion
                #region 圆弧：135度
                // pt1 ends up 1.414·dRadius from the end at angle ±45° to the bar, and the leg of
                // length dHoopLength runs at ±135°. The sign follows HoopDirection.
                case 3:
                    {
                        pt1.x = ptLineEnd.x + 2 * dRadius * Math.Cos(tempAngle);
                        pt1.y = ptLineEnd.y + 2 * dRadius * Math.Sin(tempAngle);

                        pt2.x = 0.5 * (ptLineEnd.x + pt1.x);
                        pt2.y = 0.5 * (ptLineEnd.y + pt1.y);
                        #region 当弯钩方向为左边时
                        if (HoopDirection == 1)
                        {
                            tempAngle1 = (angle + 45) * Math.PI / 180;
                        }
                        #endregion
                        #region 当弯钩方向为右边时
                        else if (HoopDirection == 2)
                        {
                            tempAngle1 = (angle - 45) * Math.PI / 180;
                        }
                        #endregion
                        pt1.x = ptLineEnd.x + 1.414 * dRadius * Math.Cos(tempAngle1);
                        pt1.y = ptLineEnd.y + 1.414 * dRadius * Math.Sin(tempAngle1);
                        #region 当弯钩方向为左边时
                        if (HoopDirection == 1)
                        {
                            tempAngle1 = (angle + 135) * Math.PI / 180;
                        }
                        #endregion
                        #region 当弯钩方向为右边时
                        else if (HoopDirection == 2)
                        {
                            tempAngle1 = (angle - 135) * Math.PI / 180;
                        }
                        #endregion
                        pt.x = pt1.x + dHoopLength * Math.Cos(tempAngle1);
                        pt.y = pt1.y + dHoopLength * Math.Sin(tempAngle1);

                        pline.AddVertex(ptLineEnd, -0.293 * dRadius);
                        pline.AddVertex(pt1);
                        pline.AddVertex(pt);

                    }
                    break;
                    #endregion
            }
            // An nType outside 1 to 3 gives an empty polyline.
            return pline;
        }

        #endregion

        #region 绘制路径
        /// <summary>
        /// 绘制pline路径
        /// </summary>
        /// <param name="pline">二维多段线</param>
        private vdPolyline DrawPolyLine(AxVDrawLib5.AxVDraw vdraw, Polyline2D pline)
        {
            // A closed path gets one extra point, a repeat of vertex 0, so the drawn polyline
            // includes the closing segment.
            int npt = pline.VertexCount;
            if (pline.IsClosed)
            {
                npt = npt + 1;
            }
            double[,] pt = new double[npt, 3];
            Point2D point;
            int i;
            for (i = 0; i < pline.VertexCount; i++)
            {
                point = pline.GetPoint(i);
                pt[i, 0] = point.x;
                pt[i, 1] = point.y;
                pt[i, 2] = 0;
            }
            if (pline.IsClosed)
            {
                point = pline.GetPoint(0);
                pt[pline.VertexCount, 0] = point.x;
                pt[pline.VertexCount, 1] = point.y;
                pt[pline.VertexCount, 2] = 0;
            }
            vdPolyline tempPline = null;
            tempPline = vdraw.ActiveDocument.Entities.AddPolyLine(pt);
            // Each stored bulge is converted to 2·bulge divided by the segment's chord length, so
            // a stored 5 on a segment of length 20 becomes 0.5. Segments with zero bulge stay
            // straight.
            for (int j = 0; j < pline.VertexCount; j++)
            {
                double bulge = pline.GetBulge(j);
                if (bulge != 0)
                {
                    double dist = GeometryEngine2D.Dist2P(pline.GetPoint(j), pline.GetPoint(j + 1));
                    double abulge = 2 * bulge / dist;
                    tempPline.SetBulge(j, abulge);
                }
            }
            tempPline.Update();
            tempPline.Invalidate();
            return tempPline;
        }
        #endregion
    }
}
