/*
 * Rebuilds a pair of parallel double lines with openings cut into them. LineEntity collects the
 * vdLine pieces of an upper and a lower side. ComputeEndPointAndWidth derives their average
 * direction, spacing, centreline ends and per-side extents. SortGap then applies candidate
 * extension points, orients, clips, orders and merges each side's Gap list. RenewGraph replaces
 * the original pieces with new segments that skip the gaps. The calls must run in that order,
 * because each one reads fields the one before it sets. ArcGap holds a start/end angle pair for an
 * opening on an arc.
 */
using System;

namespace BELSAZO.CAD.Command
{
    #region 二维图形结构体、枚举

    /// <summary>
    /// 缺口
    /// </summary>
    public class Gap
    {
        /// <summary>
        /// After SortGap, ptL is the end nearer the side's start point and ptR the farther end.
        /// </summary>
        private BELSAZO.Common.Geometry2D.Point2D m_ptL;
        private BELSAZO.Common.Geometry2D.Point2D m_ptR;
        public BELSAZO.Common.Geometry2D.Point2D ptL
        {
            get { return m_ptL; }
            set { m_ptL = value; }
        }
        public BELSAZO.Common.Geometry2D.Point2D ptR
        {
            get { return m_ptR; }
            set { m_ptR = value; }
        }
    }

    /// <summary>
    /// 线实体
    /// </summary>
    public class LineEntity
    {
        /// <summary>
        /// Ends of the centreline, found by projecting every piece's endpoints onto the mid line
        /// between the two sides.
        /// </summary>
        private BELSAZO.Common.Geometry2D.Point2D m_ptStart;
        private BELSAZO.Common.Geometry2D.Point2D m_ptEnd;

        /// <summary>
        /// Outermost endpoints of the upper side along the centreline direction; SortGap may
        /// replace them with extension points.
        /// </summary>
        private BELSAZO.Common.Geometry2D.Point2D m_ptUpLineStart;
        private BELSAZO.Common.Geometry2D.Point2D m_ptUpLineEnd;
        /// <summary>
        /// Candidate points for moving an end of the upper side; SortGap sorts each list and uses
        /// its first point when the list is not empty.
        /// </summary>
        private BELSAZO.Common.Types.Point2DObjList m_ptlistUpLineStartExtend;
        private BELSAZO.Common.Types.Point2DObjList m_ptlistUpLineEndExtend;

        private BELSAZO.Common.Geometry2D.Point2D m_ptDownLineStart;
        private BELSAZO.Common.Geometry2D.Point2D m_ptDownLineEnd;
        private BELSAZO.Common.Types.Point2DObjList m_ptlistDownLineStartExtend;
        private BELSAZO.Common.Types.Point2DObjList m_ptlistDownLineEndExtend;

        /// <summary>
        /// Both side lists hold VDrawI5.vdLine objects, and every method casts the elements to that
        /// type.
        /// </summary>
        private System.Collections.ArrayList m_listUpLine;
        private System.Collections.ArrayList m_listDownLine;
        /// <summary>
        /// Perpendicular spacing between the two sides, measured from the first upper piece to the
        /// first lower piece.
        /// </summary>
        private double m_dWidth;
        /// <summary>
        /// Gap lists hold Gap objects; RenewGraph draws each side with these openings left out.
        /// </summary>
        private System.Collections.ArrayList m_listUpGap;
        private System.Collections.ArrayList m_listDownGap;

        public BELSAZO.Common.Geometry2D.Point2D ptStart
        {
            get { return m_ptStart; }
            set { m_ptStart = value; }
        }

        public BELSAZO.Common.Geometry2D.Point2D ptEnd
        {
            get { return m_ptEnd; }
            set { m_ptEnd = value; }
        }

        public BELSAZO.Common.Geometry2D.Point2D ptUpLineStart
        {
            get { return m_ptUpLineStart; }
            set { m_ptUpLineStart = value; }
        }
        public BELSAZO.Common.Geometry2D.Point2D ptUpLineEnd
        {
            get { return m_ptUpLineEnd; }
            set { m_ptUpLineEnd = value; }
        }
        public BELSAZO.Common.Types.Point2DObjList ptlistUpLineStartExtend
        {
            get { return m_ptlistUpLineStartExtend; }
            set { m_ptlistUpLineStartExtend = value; }
        }
        public BELSAZO.Common.Types.Point2DObjList ptlistUpLineEndExtend
        {
            get { return m_ptlistUpLineEndExtend; }
            set { m_ptlistUpLineEndExtend = value; }
        }

        public BELSAZO.Common.Geometry2D.Point2D ptDownLineStart
        {
            get { return m_ptDownLineStart; }
            set { m_ptDownLineStart = value; }
        }
        public BELSAZO.Common.Geometry2D.Point2D ptDownLineEnd
        {
            get { return m_ptDownLineEnd; }
            set { m_ptDownLineEnd = value; }
        }
        public BELSAZO.Common.Types.Point2DObjList ptlistDownLineStartExtend
        {
            get { return m_ptlistDownLineStartExtend; }
            set { m_ptlistDownLineStartExtend = value; }
        }
        public BELSAZO.Common.Types.Point2DObjList ptlistDownLineEndExtend
        {
            get { return m_ptlistDownLineEndExtend; }
            set { m_ptlistDownLineEndExtend = value; }
        }

        public System.Collections.ArrayList listUpLine
        {
            get { return m_listUpLine; }
            set { m_listUpLine = value; }
        }
        public System.Collections.ArrayList listDownLine
        {
            get { return m_listDownLine; }
            set { m_listDownLine = value; }
        }
        public double Width
        {
            get { return m_dWidth; }
            set { m_dWidth = value; }
        }
        public System.Collections.ArrayList listUpGap
        {
            get { return m_listUpGap; }
            set { m_listUpGap = value; }
        }
        public System.Collections.ArrayList listDownGap
        {
            get { return m_listDownGap; }
            set { m_listDownGap = value; }
        }

        #region 成员事件、方法

        /// <summary>
        /// 构造函数
        /// </summary>
        public LineEntity()
        {
            // All lists start empty, so callers can add to them without creating them; the point
            // fields stay unset until ComputeEndPointAndWidth runs.
            m_listUpLine = new System.Collections.ArrayList();
            m_listDownLine = new System.Collections.ArrayList();
            m_listUpGap = new System.Collections.ArrayList();
            m_listDownGap = new System.Collections.ArrayList();

            m_ptlistUpLineStartExtend = new BELSAZO.Common.Types.Point2DObjList();
            m_ptlistUpLineEndExtend = new BELSAZO.Common.Types.Point2DObjList();
            m_ptlistDownLineStartExtend = new BELSAZO.Common.Types.Point2DObjList();
            m_ptlistDownLineEndExtend = new BELSAZO.Common.Types.Point2DObjList();
        }

        /// <summary>
        /// 计算双线始末点及线距
        /// </summary>
        public void ComputeEndPointAndWidth()
        {
            // Both sides need at least one piece, because the width comes from the first piece of
            // each; otherwise every field keeps its previous value.
            if (m_listUpLine.Count == 0 || m_listDownLine.Count == 0)
            {
                return;
            }
            //取平均方向角
            double dAngle = 0;
            double dSumCos = 0;
            double dSumSin = 0;
            double[] ptStartPoint = null;
            double[] ptEndPoint = null;
            // Each piece's direction is doubled before averaging, so a line drawn backwards (angle
            // plus 180°) adds the same vector as one drawn forwards. For example, 10° and 190°
            // both become 20° (380° wraps to 20°), their average is 20°, and halving gives 10°.
            for (int i = 0; i < m_listUpLine.Count; i++)
            {
                ptStartPoint = (double[])((VDrawI5.vdLine)m_listUpLine[i]).StartPoint;
                ptEndPoint = (double[])((VDrawI5.vdLine)m_listUpLine[i]).EndPoint;
                // Multiplying a degree value by π/90 gives twice its angle in radians.
                dAngle = BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(new BELSAZO.Common.Geometry2D.Point2D(ptStartPoint[0], ptStartPoint[1]), new BELSAZO.Common.Geometry2D.Point2D(ptEndPoint[0], ptEndPoint[1])) * Math.PI / 90;
                dSumCos += Math.Cos(dAngle);
                dSumSin += Math.Sin(dAngle);
            }
            for (int i = 0; i < m_listDownLine.Count; i++)
            {
                ptStartPoint = (double[])((VDrawI5.vdLine)m_listDownLine[i]).StartPoint;
                ptEndPoint = (double[])((VDrawI5.vdLine)m_listDownLine[i]).EndPoint;
                dAngle = BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(new BELSAZO.Common.Geometry2D.Point2D(ptStartPoint[0], ptStartPoint[1]), new BELSAZO.Common.Geometry2D.Point2D(ptEndPoint[0], ptEndPoint[1])) * Math.PI / 90;
                dSumCos += Math.Cos(dAngle);
                dSumSin += Math.Sin(dAngle);
            }
            // Halving the atan2 of the summed doubled-angle vector returns the average axis
            // direction in radians.
            double dAlpha = Math.Atan2(dSumSin, dSumCos) / 2;

            ptStartPoint = (double[])((VDrawI5.vdLine)m_listUpLine[0]).StartPoint;
            ptEndPoint = (double[])((VDrawI5.vdLine)m_listUpLine[0]).EndPoint;

            double xs1 = ptStartPoint[0];
            double ys1 = ptStartPoint[1];
            // A unit step along dAlpha+π/2 gives a second point on the perpendicular through the
            // first upper piece's start.
            double xe1 = xs1 + Math.Cos(dAlpha + Math.PI / 2);
            double ye1 = ys1 + Math.Sin(dAlpha + Math.PI / 2);

            ptStartPoint = (double[])((VDrawI5.vdLine)m_listDownLine[0]).StartPoint;
            ptEndPoint = (double[])((VDrawI5.vdLine)m_listDownLine[0]).EndPoint;
            BELSAZO.Common.Geometry2D.Point2D ptCross = new BELSAZO.Common.Geometry2D.Point2D();
            // Where that perpendicular meets the first lower piece is the foot of the spacing, so
            // the distance to it is the width. For example, an upper piece (0,0)-(10,0) and a
            // lower piece (0,2)-(10,2) meet it at (0,2), so the width is 2.
            BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineLine(
                new BELSAZO.Common.Geometry2D.Line2D(new BELSAZO.Common.Geometry2D.Point2D(xs1, ys1), new BELSAZO.Common.Geometry2D.Point2D(xe1, ye1)),
                new BELSAZO.Common.Geometry2D.Line2D(new BELSAZO.Common.Geometry2D.Point2D(ptStartPoint[0], ptStartPoint[1]), new BELSAZO.Common.Geometry2D.Point2D(ptEndPoint[0], ptEndPoint[1])),
                ref ptCross);

            m_dWidth = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(new BELSAZO.Common.Geometry2D.Point2D(xs1, ys1), ptCross);
            double dDist = m_dWidth / 2;
            // Half the width along the direction to the cross point gives the centreline point; in
            // the example above that is (0,1).
            double dAlpha1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(new BELSAZO.Common.Geometry2D.Point2D(xs1, ys1), ptCross) * Math.PI / 180;
            double xCen = xs1 + dDist * Math.Cos(dAlpha1);
            double yCen = ys1 + dDist * Math.Sin(dAlpha1);
            BELSAZO.Common.Geometry2D.Point2D ptCen = new BELSAZO.Common.Geometry2D.Point2D(xCen, yCen);
            BELSAZO.Common.Geometry2D.Point2D ptA = new BELSAZO.Common.Geometry2D.Point2D();
            // ptA is one unit along the average direction, so ptCen–ptA defines the infinite
            // centreline.
            ptA.x = ptCen.x + Math.Cos(dAlpha);
            ptA.y = ptCen.y + Math.Sin(dAlpha);
            BELSAZO.Common.Types.Point2DObjList listCross = new BELSAZO.Common.Types.Point2DObjList();
            // Every endpoint of every piece on both sides is projected perpendicularly onto the
            // centreline. In the example the projections are (0,1) and (10,1).
            for (int i = 0; i < m_listUpLine.Count; i++)
            {
                ptStartPoint = (double[])((VDrawI5.vdLine)m_listUpLine[i]).StartPoint;
                xs1 = ptStartPoint[0];
                ys1 = ptStartPoint[1];
                xe1 = xs1 + Math.Cos(dAlpha + Math.PI / 2);
                ye1 = ys1 + Math.Sin(dAlpha + Math.PI / 2);
                BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineLine(
                    new BELSAZO.Common.Geometry2D.Line2D(new BELSAZO.Common.Geometry2D.Point2D(xs1, ys1), new BELSAZO.Common.Geometry2D.Point2D(xe1, ye1)),
                    new BELSAZO.Common.Geometry2D.Line2D(ptCen, ptA), ref ptCross);
                listCross.AddPoint2D(ptCross);
                ptEndPoint = (double[])((VDrawI5.vdLine)m_listUpLine[i]).EndPoint;
                xs1 = ptEndPoint[0];
                ys1 = ptEndPoint[1];
                xe1 = xs1 + Math.Cos(dAlpha + Math.PI / 2);
                ye1 = ys1 + Math.Sin(dAlpha + Math.PI / 2);
                BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineLine(
                    new BELSAZO.Common.Geometry2D.Line2D(new BELSAZO.Common.Geometry2D.Point2D(xs1, ys1), new BELSAZO.Common.Geometry2D.Point2D(xe1, ye1)),
                    new BELSAZO.Common.Geometry2D.Line2D(ptCen, ptA), ref ptCross);
                listCross.AddPoint2D(ptCross);
            }
            for (int i = 0; i < m_listDownLine.Count; i++)
            {
                ptStartPoint = (double[])((VDrawI5.vdLine)m_listDownLine[i]).StartPoint;
                xs1 = ptStartPoint[0];
                ys1 = ptStartPoint[1];
                xe1 = xs1 + Math.Cos(dAlpha + Math.PI / 2);
                ye1 = ys1 + Math.Sin(dAlpha + Math.PI / 2);
                BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineLine(
                    new BELSAZO.Common.Geometry2D.Line2D(new BELSAZO.Common.Geometry2D.Point2D(xs1, ys1), new BELSAZO.Common.Geometry2D.Point2D(xe1, ye1)),
                    new BELSAZO.Common.Geometry2D.Line2D(ptCen, ptA), ref ptCross);
                listCross.AddPoint2D(ptCross);
                ptEndPoint = (double[])((VDrawI5.vdLine)m_listDownLine[i]).EndPoint;
                xs1 = ptEndPoint[0];
                ys1 = ptEndPoint[1];
                xe1 = xs1 + Math.Cos(dAlpha + Math.PI / 2);
                ye1 = ys1 + Math.Sin(dAlpha + Math.PI / 2);
                BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineLine(
                    new BELSAZO.Common.Geometry2D.Line2D(new BELSAZO.Common.Geometry2D.Point2D(xs1, ys1), new BELSAZO.Common.Geometry2D.Point2D(xe1, ye1)),
                    new BELSAZO.Common.Geometry2D.Line2D(ptCen, ptA), ref ptCross);
                listCross.AddPoint2D(ptCross);
            }
            ptStartPoint = (double[])((VDrawI5.vdLine)m_listUpLine[0]).StartPoint;
            ptEndPoint = (double[])((VDrawI5.vdLine)m_listUpLine[0]).EndPoint;
            // Projections are ordered along the first upper piece's own direction, so start and
            // end follow that piece's drawing orientation.
            BELSAZO.Common.Geometry2D.GeometryEngine2D.SortObjByDir(ref listCross,
                new BELSAZO.Common.Geometry2D.Vector2D(new BELSAZO.Common.Geometry2D.Point2D(ptStartPoint[0], ptStartPoint[1]), new BELSAZO.Common.Geometry2D.Point2D(ptEndPoint[0], ptEndPoint[1])));
            // The extreme projections become the centreline ends, here (0,1) to (10,1).
            m_ptStart = listCross.GetPoint2D(0);
            m_ptEnd = listCross.GetPoint2D(listCross.Count - 1);

            // Each side's raw endpoints are ordered along ptStart→ptEnd, and the first and last
            // become that side's extent.
            listCross = new BELSAZO.Common.Types.Point2DObjList();
            foreach (VDrawI5.vdLine line in m_listUpLine)
            {
                ptStartPoint = (double[])line.StartPoint;
                ptEndPoint = (double[])line.EndPoint;
                listCross.AddPoint2D(new BELSAZO.Common.Geometry2D.Point2D(ptStartPoint[0], ptStartPoint[1]));
                listCross.AddPoint2D(new BELSAZO.Common.Geometry2D.Point2D(ptEndPoint[0], ptEndPoint[1]));
            }
            BELSAZO.Common.Geometry2D.GeometryEngine2D.SortObjByDir(ref listCross, new BELSAZO.Common.Geometry2D.Vector2D(m_ptStart, m_ptEnd));
            m_ptUpLineStart = listCross.GetPoint2D(0);
            m_ptUpLineEnd = listCross.GetPoint2D(listCross.Count - 1);

            listCross = new BELSAZO.Common.Types.Point2DObjList();
            foreach (VDrawI5.vdLine line in m_listDownLine)
            {
                ptStartPoint = (double[])line.StartPoint;
                ptEndPoint = (double[])line.EndPoint;
                listCross.AddPoint2D(new BELSAZO.Common.Geometry2D.Point2D(ptStartPoint[0], ptStartPoint[1]));
                listCross.AddPoint2D(new BELSAZO.Common.Geometry2D.Point2D(ptEndPoint[0], ptEndPoint[1]));
            }
            BELSAZO.Common.Geometry2D.GeometryEngine2D.SortObjByDir(ref listCross, new BELSAZO.Common.Geometry2D.Vector2D(m_ptStart, m_ptEnd));
            m_ptDownLineStart = listCross.GetPoint2D(0);
            m_ptDownLineEnd = listCross.GetPoint2D(listCross.Count - 1);
        }
        /// <summary>
        /// Needs the side extents from ComputeEndPointAndWidth. It may move the side ends, and then
        /// normalizes the gap lists so RenewGraph can draw from start to end in one pass.
        /// </summary>
        public void SortGap()
        {
            // Start-extension points are ordered along end→start and end-extension points along
            // start→end, that is, outward from the end being moved.
            BELSAZO.Common.Geometry2D.GeometryEngine2D.SortObjByDir(ref m_ptlistUpLineStartExtend, new BELSAZO.Common.Geometry2D.Vector2D(m_ptUpLineEnd, m_ptUpLineStart));
            BELSAZO.Common.Geometry2D.GeometryEngine2D.SortObjByDir(ref m_ptlistUpLineEndExtend, new BELSAZO.Common.Geometry2D.Vector2D(m_ptUpLineStart, m_ptUpLineEnd));
            BELSAZO.Common.Geometry2D.GeometryEngine2D.SortObjByDir(ref m_ptlistDownLineStartExtend, new BELSAZO.Common.Geometry2D.Vector2D(m_ptDownLineEnd, m_ptDownLineStart));
            BELSAZO.Common.Geometry2D.GeometryEngine2D.SortObjByDir(ref m_ptlistDownLineEndExtend, new BELSAZO.Common.Geometry2D.Vector2D(m_ptDownLineStart, m_ptDownLineEnd));
            // Only non-empty candidate lists move an end; the later gap steps measure from the
            // updated ends.
            if (m_ptlistUpLineStartExtend.Count != 0)
            {
                m_ptUpLineStart = m_ptlistUpLineStartExtend.GetPoint2D(0);
            }
            if (m_ptlistUpLineEndExtend.Count != 0)
            {
                m_ptUpLineEnd = m_ptlistUpLineEndExtend.GetPoint2D(0);
            }
            if (m_ptlistDownLineStartExtend.Count != 0)
            {
                m_ptDownLineStart = m_ptlistDownLineStartExtend.GetPoint2D(0);
            }
            if (m_ptlistDownLineEndExtend.Count != 0)
            {
                m_ptDownLineEnd = m_ptlistDownLineEndExtend.GetPoint2D(0);
            }

            double dDist1;
            double dDist2;
            BELSAZO.Common.Geometry2D.Point2D pt;
            #region 端点设为较远点
            // Orients every gap so that ptL is the end closer to the side start; Gap is a class,
            // so the swap changes the objects held in the list.
            foreach (Gap gap in m_listUpGap)
            {
                dDist1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(ptUpLineStart, gap.ptL);
                dDist2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(ptUpLineStart, gap.ptR);
                if (dDist1 > dDist2)
                {
                    pt = gap.ptL;
                    gap.ptL = gap.ptR;
                    gap.ptR = pt;
                }
            }
            foreach (Gap gap in m_listDownGap)
            {
                dDist1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(ptDownLineStart, gap.ptL);
                dDist2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(ptDownLineStart, gap.ptR);
                if (dDist1 > dDist2)
                {
                    pt = gap.ptL;
                    gap.ptL = gap.ptR;
                    gap.ptR = pt;
                }
            }
            #endregion

            #region 去超出范围的缺口
            // Drops any gap with either end off the final side segment. Setting i to -1 makes the
            // loop's increment restart the scan at index 0 after each removal.
            for (int i = 0; i < m_listUpGap.Count; i++)
            {
                Gap tmpGap = (Gap)m_listUpGap[i];
                if (!BELSAZO.Common.Geometry2D.GeometryEngine2D.IsOnSeg(tmpGap.ptL, m_ptUpLineStart, m_ptUpLineEnd))
                {
                    m_listUpGap.RemoveAt(i);
                    i = -1;
                    continue;
                }
                if (!BELSAZO.Common.Geometry2D.GeometryEngine2D.IsOnSeg(tmpGap.ptR, m_ptUpLineStart, m_ptUpLineEnd))
                {
                    m_listUpGap.RemoveAt(i);
                    i = -1;
                    continue;
                }
            }
            for (int i = 0; i < m_listDownGap.Count; i++)
            {
                Gap tmpGap = (Gap)m_listDownGap[i];
                if (!BELSAZO.Common.Geometry2D.GeometryEngine2D.IsOnSeg(tmpGap.ptL, m_ptDownLineStart, m_ptDownLineEnd))
                {
                    m_listDownGap.RemoveAt(i);
                    i = -1;
                    continue;
                }
                if (!BELSAZO.Common.Geometry2D.GeometryEngine2D.IsOnSeg(tmpGap.ptR, m_ptDownLineStart, m_ptDownLineEnd))
                {
                    m_listDownGap.RemoveAt(i);
                    i = -1;
                    continue;
                }
            }
            #endregion

            #region 按起点排序
            // Orders gaps by the distance of ptL from the side start, nearest first, by swapping
            // each pair found out of order.
            for (int i = 0; i < m_listUpGap.Count; i++)
            {
                for (int j = i + 1; j < m_listUpGap.Count; j++)
                {
                    dDist1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(ptUpLineStart, ((Gap)m_listUpGap[i]).ptL);
                    dDist2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(ptUpLineStart, ((Gap)m_listUpGap[j]).ptL);
                    if (dDist1 > dDist2)
                    {
                        Gap gap = (Gap)m_listUpGap[i];
                        m_listUpGap[i] = m_listUpGap[j];
                        m_listUpGap[j] = gap;
                    }
                }
            }
            for (int i = 0; i < m_listDownGap.Count; i++)
            {
                for (int j = i + 1; j < m_listDownGap.Count; j++)
                {
                    dDist1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(ptDownLineStart, ((Gap)m_listDownGap[i]).ptL);
                    dDist2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(ptDownLineStart, ((Gap)m_listDownGap[j]).ptL);
                    if (dDist1 > dDist2)
                    {
                        Gap gap = (Gap)m_listDownGap[i];
                        m_listDownGap[i] = m_listDownGap[j];
                        m_listDownGap[j] = gap;
                    }
                }
            }
            #endregion

            #region 缺口本身合并
            // Merges gaps that overlap or touch. With distances from the start, [2,4] and [3,6]
            // give 4 ≥ 3, so the result is [2,6]; [2,4] and [5,6] stay separate. A gap lying
            // inside another keeps the outer ptR.
            for (int i = 0; i < m_listUpGap.Count; i++)
            {
                for (int j = i + 1; j < m_listUpGap.Count; j++)
                {
                    dDist1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(ptUpLineStart, ((Gap)m_listUpGap[i]).ptR);
                    dDist2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(ptUpLineStart, ((Gap)m_listUpGap[j]).ptL);
                    if (dDist1 >= dDist2)
                    {
                        if (BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(ptUpLineStart, ((Gap)m_listUpGap[i]).ptR) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(ptUpLineStart, ((Gap)m_listUpGap[j]).ptR))
                        {
                            ((Gap)m_listUpGap[i]).ptR = ((Gap)m_listUpGap[j]).ptR;
                        }
                        m_listUpGap.RemoveAt(j);
                        // After a removal the scan restarts from the first gap, so chains such as
                        // [1,3],[2,5],[4,8] collapse into a single [1,8].
                        i = -1;
                        break;
                    }
                }
            }
            for (int i = 0; i < m_listDownGap.Count; i++)
            {
                for (int j = i + 1; j < m_listDownGap.Count; j++)
                {
                    dDist1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(ptDownLineStart, ((Gap)m_listDownGap[i]).ptR);
                    dDist2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(ptDownLineStart, ((Gap)m_listDownGap[j]).ptL);
                    if (dDist1 >= dDist2)
                    {
                        if (BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(ptDownLineStart, ((Gap)m_listDownGap[i]).ptR) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(ptDownLineStart, ((Gap)m_listDownGap[j]).ptR))
                        {
                            ((Gap)m_listDownGap[i]).ptR = ((Gap)m_listDownGap[j]).ptR;
                        }
                        m_listDownGap.RemoveAt(j);
                        i = -1;
                        break;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 修正图层
        /// </summary>
        /// <param name="VDraw"></param>
        public void RenewGraph(AxVDrawLib5.AxVDraw VDraw)
        {
            // Removes the original pieces from the document and redraws each side as separate
            // lines that skip its gaps, so gaps must already be sorted, merged and inside the
            // side, as SortGap leaves them.
            string strLayer = VDraw.ActiveDocument.ActiveLayer;
            string strLayerUpLine = string.Empty;
            string strLayerDownLine = string.Empty;
            // New lines take the layer of each side's first piece; an empty side leaves the
            // current layer in use.
            if (0 < m_listUpLine.Count)
            {
                strLayerUpLine = ((VDrawI5.vdFigure)m_listUpLine[0]).LayerName;
            }
            if (0 < m_listDownLine.Count)
            {
                strLayerDownLine = ((VDrawI5.vdFigure)m_listDownLine[0]).LayerName;
            }

            // Originals are removed from the document's entities and invalidated so their old area
            // is redrawn.
            for (int j = 0; j < m_listUpLine.Count; j++)
            {
                VDraw.ActiveDocument.Entities.RemoveItem(m_listUpLine[j] as VDrawI5.vdFigure);
                ((VDrawI5.vdFigure)m_listUpLine[j]).Invalidate();
            }
            for (int j = 0; j < m_listDownLine.Count; j++)
            {
                VDraw.ActiveDocument.Entities.RemoveItem(m_listDownLine[j] as VDrawI5.vdFigure);
                ((VDrawI5.vdFigure)m_listDownLine[j]).Invalidate();
            }
            Gap gapTmp;
            double[] arPoint1 = new double[3];
            double[] arPoint2 = new double[3];
            if (string.Empty != strLayerUpLine)
            {
                VDraw.ActiveDocument.ActiveLayer = strLayerUpLine;
            }
            // Draws from the side start to each gap's ptL, then continues from that gap's ptR.
            // With start 0, gaps [2,4] and [6,7] and end 10, the lines are 0–2, 4–6 and 7–10, all
            // at z = 0.
            arPoint1[0] = m_ptUpLineStart.x;
            arPoint1[1] = m_ptUpLineStart.y;
            for (int i = 0; i < m_listUpGap.Count; i++)
            {
                gapTmp = (Gap)m_listUpGap[i];
                arPoint2[0] = gapTmp.ptL.x;
                arPoint2[1] = gapTmp.ptL.y;
                VDraw.ActiveDocument.Entities.AddLine(arPoint1, arPoint2).Invalidate();
                arPoint1[0] = gapTmp.ptR.x;
                arPoint1[1] = gapTmp.ptR.y;
            }
            // The last segment always runs from the last gap's ptR, or from the start when there
            // are no gaps, to the side end.
            arPoint2[0] = m_ptUpLineEnd.x;
            arPoint2[1] = m_ptUpLineEnd.y;
            VDraw.ActiveDocument.Entities.AddLine(arPoint1, arPoint2).Invalidate();
            if (string.Empty != strLayerDownLine)
            {
                VDraw.ActiveDocument.ActiveLayer = strLayerDownLine;
            }
            arPoint1[0] = m_ptDownLineStart.x;
            arPoint1[1] = m_ptDownLineStart.y;
            for (int i = 0; i < m_listDownGap.Count; i++)
            {
                gapTmp = (Gap)m_listDownGap[i];
                arPoint2[0] = gapTmp.ptL.x;
                arPoint2[1] = gapTmp.ptL.y;
                VDraw.ActiveDocument.Entities.AddLine(arPoint1, arPoint2).Invalidate();
                arPoint1[0] = gapTmp.ptR.x;
                arPoint1[1] = gapTmp.ptR.y;
            }
            arPoint2[0] = m_ptDownLineEnd.x;
            arPoint2[1] = m_ptDownLineEnd.y;
            VDraw.ActiveDocument.Entities.AddLine(arPoint1, arPoint2).Invalidate();
            // Restores the layer that was active on entry, so the drawing's current layer is
            // unchanged afterwards.
            VDraw.ActiveDocument.ActiveLayer = strLayer;
        }
        #endregion
    }

    /// <summary>
    /// 圆弧缺口
    /// </summary>
    public class ArcGap
    {
        /// <summary>
        /// Angle range of an opening on an arc; no conversion or ordering is applied to these
        /// values here.
        /// </summary>
        private double m_dAngleStart;
        private double m_dAngleEnd;

        public double AngleStart
        {
            get { return m_dAngleStart; }
            set { m_dAngleStart = value; }
        }
        public double AngleEnd
        {
            get { return m_dAngleEnd; }
            set { m_dAngleEnd = value; }
        }

        /// <summary>
        /// Both angles start at zero, which gives an empty range until they are set.
        /// </summary>
        public ArcGap()
        {
            m_dAngleStart = 0;
            m_dAngleEnd = 0;
        }
    }
    #endregion
}
