/*
 * Keeps the bars of one straight row between startPoint and endPoint and recomputes their
 * positions when bars are added or an end moves. Bars live as DotRebar values in an ArrayList.
 * UpData copies them to an array, hands it to Distribute (which sets each bar's Site), and writes
 * the array back, throwing when Distribute rejects the list. Distribute fills positions
 * alternately from the two ends at equal intervals. CanDistribute is a separate capacity check
 * that the MaxCount setter consults before accepting a new limit. The AddRebar overload taking a
 * site distance appends a bar without redistributing.
 */
using System;
using System.Collections;
using BELSAZO.Common.Geometry2D;
namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 平面点钢筋排，目前只用于绘制柱，墙截面，所以一些方法简单的假定了，只能采用两排钢筋，两个角点布置的方法
    /// </summary>
    public class DotRebarRow
    {
        private int rowID;
        public Point2D startPoint;
        public Point2D endPoint;
        /// <summary>
        /// Clear spacing between adjacent bars; it is read by CanDistribute, while the placement in
        /// Distribute does not use it.
        /// </summary>
        private double minRebarSpace;
        /// <summary>
        /// Upper limit on bars in the row; Distribute rejects a list longer than this, so UpData
        /// throws.
        /// </summary>
        private int maxRebarCount;
        /// <summary>
        /// Holds DotRebar values boxed in an ArrayList, so each element is cast back on read and
        /// changed only through an array copy.
        /// </summary>
        private ArrayList sectionRebar;

        public DotRebarRow(int maxCount)
        {
            this.startPoint = new Point2D();
            this.endPoint = new Point2D();
            this.minRebarSpace = 0;
            this.maxRebarCount = maxCount;
            sectionRebar = new ArrayList();
        }

        /// <summary>
        /// 钢筋排构造方法
        /// </summary>
        /// <param name="startPt">钢筋排的起点</param>
        /// <param name="endPt">钢筋排的终点</param>
        /// <param name="minSpace">钢筋间的最小净距</param>
        /// <param name="maxCount">钢筋的最大个数</param>
        public DotRebarRow(Point2D startPt, Point2D endPt, double minSpace, int maxCount)
        {
            startPoint = new Point2D(startPt.x, startPt.y);
            endPoint = new Point2D(endPt.x, endPt.y);
            this.minRebarSpace = minSpace;
            this.maxRebarCount = maxCount;
            sectionRebar = new ArrayList();
        }

        /// <summary>
        /// 钢筋的列表
        /// </summary>
        public DotRebar[] RebarList
        {
            get
            {
                // ToArray creates a new array of copied struct values, so editing its elements
                // does not move bars inside the row.
                return (DotRebar[])this.sectionRebar.ToArray(typeof(DotRebar));
            }
        }

        /// <summary>
        /// 在钢筋排的起点（startPoint）按照钢筋间净距（minSpace）和已经有的钢筋个数以及该钢筋排采用各种直径钢筋的个数都确定的情况
        /// 下添加钢筋的方法
        /// </summary>
        /// <param name="site">钢筋起点所在位置</param>
        /// <param name="rebarDiameter">钢筋的直径</param>
        /// <param name="rebarClass">钢筋的类别</param>
        /// <param name="index">钢筋编号</param>
        /// <returns></returns>
        public bool AddRebar(double site, double rebarDiameter, int rebarClass, int index)
        {
            // Places the bar at distance site from startPoint along the unit direction toward
            // endPoint; a row from (0,0) to (0,400) with site 50 gives (0,50).
            Vector2D v = new Vector2D(startPoint, endPoint).Normalize();
            Point2D insert = startPoint + v * site;
            // The rebar built here is added at the given site without redistributing the row.
            DotRebar dotRebar = new DotRebar(insert, index, rebarClass, rebarDiameter);
            sectionRebar.Add(dotRebar);
            return true;
        }

        /// <summary>
        /// 在排的基础上再添加几根钢筋
        /// </summary>
        /// <param name="diameter">钢筋直径</param>
        /// <param name="count">钢筋个数</param>
        /// <param name="index">钢筋编号</param>
        /// <param name="rebarClass">钢筋类别</param>
        /// <returns></returns>
        public bool AddRebar(double diameter, int count, int index, int rebarClass)
        {
            // Bars are appended at the origin with the same index, class and diameter, and UpData
            // then assigns their real positions. With count zero the existing bars are only
            // redistributed.
            DotRebar rebar = new DotRebar(new Point2D(), index, rebarClass, diameter);
            for (int i = 0; i < count; i++)
            {
                sectionRebar.Add(rebar.Copy());
            }
            UpData();
            return true;
        }

        /// <summary>
        /// 在已有钢筋排的基础上继续添加钢筋
        /// </summary>
        /// <param name="dotRebar">钢筋</param>
        /// <returns></returns>
        public bool AddRebar(DotRebar dotRebar)
        {
            sectionRebar.Add(dotRebar);
            UpData();
            return true;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public void UpData()
        {
            // Works on an array copy because struct elements read from the ArrayList are copies.
            // The list is cleared and refilled only after Distribute succeeds, so on failure it
            // keeps its contents, including bars a caller appended just before calling UpData.
            DotRebar[] dotRebarList = (DotRebar[])this.sectionRebar.ToArray(typeof(DotRebar));
            string information;
            if (Distribute(this.startPoint, this.endPoint, this.maxRebarCount, ref dotRebarList, out information))
            {
                this.sectionRebar.Clear();
                this.sectionRebar.AddRange(dotRebarList);
            }
            else
            {
                throw new Exception(information);
            }
        }

        /// <summary>
        /// 钢筋个数
        /// </summary>
        public int MaxCount
        {
            set
            {
                // A negative value sets the limit to 0 and returns without redistributing.
                if (value < 0)
                {
                    maxRebarCount = 0;
                    return;
                }
                // The new limit is kept only if CanDistribute accepts it; otherwise the previous
                // limit is restored. Example: length 500, bars totalling 60 and minimum space 50
                // allow a limit of 5 (60 + 4×50 = 260) but not 10 (60 + 9×50 = 510).
                int max = maxRebarCount;
                maxRebarCount = value;
                if (!CanDistribute())
                {
                    maxRebarCount = max;
                }
                // Runs even after a revert, and throws when the row holds more bars than the limit
                // then in force.
                UpData();
            }
            get
            {
                return maxRebarCount;
            }
        }

        /// <summary>
        /// 钢筋最小间距
        /// </summary>
        public double MinSpace
        {
            set
            {

            }
            get
            {
                return minRebarSpace;
            }
        }

        public Point2D StartPoint
        {
            set
            {
                // Setting either end redistributes every bar along the new segment, so changing
                // both ends runs Distribute twice.
                startPoint = value;
                UpData();
            }
            get
            {
                return startPoint;
            }
        }

        public Point2D EndPoint
        {
            set
            {
                endPoint = value;
                UpData();
            }
            get
            {
                return endPoint;
            }
        }

        /// <summary>
        /// 钢筋最大直径
        /// </summary>
        public double MaxDiameter
        {
            get
            {
                double maxDiameter;
                // Needs at least one bar: on an empty row the index access throws
                // ArgumentOutOfRangeException.
                DotRebar dotRebar = (DotRebar)sectionRebar[0];
                maxDiameter = dotRebar.Diameter;
                for (int i = 1; i < sectionRebar.Count; i++)
                {
                    if (maxDiameter < ((DotRebar)sectionRebar[i]).Diameter)
                    {
                        maxDiameter = ((DotRebar)sectionRebar[i]).Diameter;
                    }
                }
                return maxDiameter;
            }
        }

        /// <summary>
        /// 钢筋最小直径
        /// </summary>
        public double MinDiameter
        {
            get
            {
                double minDiameter;
                // Same scan as MaxDiameter with the comparison reversed; an empty row throws the
                // same way.
                DotRebar dotRebar = (DotRebar)sectionRebar[0];
                minDiameter = dotRebar.Diameter;
                for (int i = 1; i < sectionRebar.Count; i++)
                {
                    if (minDiameter > ((DotRebar)sectionRebar[i]).Diameter)
                    {
                        minDiameter = ((DotRebar)sectionRebar[i]).Diameter;
                    }
                }
                return minDiameter;
            }
        }

        /// <summary>
        /// 判断在起点与终点连线的上是否可以布置上最大个的钢筋
        /// </summary>
        /// <returns>true：可以，false：不可以</returns>
        public bool CanDistribute()
        {
            // Capacity test for maxRebarCount bars: the segment length must be at least the summed
            // diameters of the bars already present plus (maxRebarCount − 1) clear spaces.
            double length = Math.Sqrt((endPoint.x - startPoint.x) * (endPoint.x - startPoint.x) + (endPoint.y - startPoint.y) * (endPoint.y - startPoint.y));
            double totalDia = 0;
            for (int i = 0; i < sectionRebar.Count; i++)
            {
                totalDia += ((DotRebar)sectionRebar[i]).Diameter;
            }
            double minSpace = (maxRebarCount - 1) * minRebarSpace;
            if (length >= totalDia + minSpace)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 根据所给直线上的两点及钢筋个数布置钢筋
        /// </summary>
        /// <param name="pt1">钢筋起点</param>
        /// <param name="pt2">钢筋终点</param>
        /// <param name="totalCount">钢筋总个数</param>
        /// <param name="rebarList">钢筋数组</param>
        /// <param name="information">返回信息作为调试用</param>
        /// <returns>true：成功，false：失败</returns>
        private bool Distribute(Point2D pt1, Point2D pt2, int totalCount, ref DotRebar[] rebarList, out string information)
        {
            // Fails when the list holds more bars than totalCount; the message returned then is
            // only a short marker.
            if (totalCount < rebarList.Length || rebarList == null)
            {
                information = "false:";
                return false;
            }
            double length = Math.Sqrt((pt2.x - pt1.x) * (pt2.x - pt1.x) + (pt2.y - pt1.y) * (pt2.y - pt1.y));
            double sumDia = 0;
            for (int i = 0; i < rebarList.Length; i++)
            {
                sumDia += rebarList[i].Diameter;
            }
            // Only the summed diameters are compared with the length here; clear spacing is not
            // part of this test.
            if (length < sumDia)
            {
                information = "所给范围（" + pt1.x.ToString() + pt1.y.ToString() + "," + pt2.x.ToString() + pt2.y.ToString() + "）内不能布置所给的钢筋";
                return false;
            }
            Vector2D v = new Vector2D(pt1, pt2).Normalize();
            // The length is divided by (count - 1); a single bar sits at the start with no
            // interval, and with two bars the interval is the full length.
            double interval = rebarList.Length > 1 ? length / (rebarList.Length - 1) : 0;
            // Even positions fill from the start and odd ones from the end, each side stepping one
            // interval inward. With a 300-long row and four bars the interval is 100: bar 0 at 0,
            // bar 1 at 300, bar 2 at 100, bar 3 at 200. With three bars the interval is 150 and
            // bar 2 lands at the midpoint.
            int index1 = 0;
            int index2 = 0;
            for (int i = 0; i < rebarList.Length; i++)
            {
                if (i % 2 == 0)
                {
                    Point2D insert1 = startPoint + v * index1 * interval;
                    // Assigning Site on the array element changes it in place, and the ref
                    // parameter passes those changes back to UpData.
                    rebarList[i].Site = insert1;
                    index1++;
                }
                else
                {
                    Point2D insert2 = endPoint - v * index2 * interval;
                    rebarList[i].Site = insert2;
                    index2++;
                }
            }
            information = "success!";
            return true;
        }
    }
}
