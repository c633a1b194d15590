using System.Collections.Generic;
using System.Linq;
using BELSAZO.Common.Geometry2D;

namespace BELSAZO.Common.Types
{
    /// <summary>
    /// Points, each with an object, in insertion order; repeated points are kept.
    /// </summary>
    public class Point2DObjList
    {
        private List<KeyValuePair<Point2D, object>> m_listItem = new List<KeyValuePair<Point2D, object>>();

        public int Count
        {
            get { return m_listItem.Count; }
        }

        public void Add(Point2D p, object obj)
        {
            m_listItem.Add(new KeyValuePair<Point2D, object>(p, obj));
        }

        public void AddPoint2D(Point2D p)
        {
            Add(p, null);
        }

        public Point2D GetPoint2D(int i)
        {
            return m_listItem[i].Key;
        }

        /// <summary>
        /// Sorts ascending along dir; points level along it keep their order.
        /// </summary>
        internal void SortDir(Vector2D dir)
        {
            m_listItem = m_listItem.OrderBy(item => item.Key.x * dir.x + item.Key.y * dir.y).ToList();
        }
    }
}
