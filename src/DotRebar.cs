/*
 * Value type describing one bar seen in cross-section: a position kept as two separate
 * coordinates, plus an index, a class code and a diameter. DotRebarRow keeps these values in its
 * list and moves them by assigning Site on array elements. That works in place because array
 * elements of a struct type are variables, not copies.
 */
using BELSAZO.Common.Geometry2D;
namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 点钢筋
    /// </summary>
    public struct DotRebar
    {
        double x;
        double y;
        int index;
        int rebarClass;
        double diameter;

        /// <summary>
        /// 钢筋的位置
        /// </summary>
        public Point2D Site
        {
            set
            {
                x = value.x;
                y = value.y;
            }
            // Builds a fresh Point2D on each read, so changing the returned point does not move
            // the bar.
            get
            {
                return new Point2D(x, y);
            }
        }

        /// <summary>
        /// 钢筋编号
        /// </summary>
        public int Index
        {
            set
            {
                index = value;
            }
            get
            {
                return index;
            }
        }

        /// <summary>
        /// 钢筋等级
        /// </summary>
        public int RebarClass
        {
            set
            {
                rebarClass = value;
            }
            get
            {
                return rebarClass;
            }
        }

        /// <summary>
        /// 钢筋直径
        /// </summary>
        public double Diameter
        {
            set
            {
                diameter = value;
            }
            get
            {
                return diameter;
            }
        }

        #region 方法
        private void Initialize()
        {
            this.x = 0;
            this.y = 0;
            this.index = -1;
            this.rebarClass = 0;
            this.diameter = 0;
        }

        /// <summary>
        /// Copies only the coordinates out of site, so later changes to that point object do not
        /// affect the bar.
        /// </summary>
        public DotRebar(Point2D site, int index1, int rebarclass, double dia)
        {
            x = site.x;
            y = site.y;
            index = index1;
            rebarClass = rebarclass;
            diameter = dia;
        }

        /// <summary>
        /// 复制
        /// </summary>
        /// <returns></returns>
        public DotRebar Copy()
        {
            return new DotRebar(new Point2D(this.x, this.y), this.index, this.rebarClass, this.diameter);
        }
        #endregion
    }
}
