/*
 * Keeps points in a list in insertion order and lets callers read or replace any slot by index,
 * insert, clear and enumerate it. SortDir swaps in a reordered list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BELSAZO.Common.Geometry2D;

namespace BELSAZO.Common.Types
{
    /// <summary>
    /// A list of points in insertion order.
    /// </summary>
    public class Point2D_List : IEnumerable
    {
        private List<Point2D> m_listPoint = new List<Point2D>();

        public Point2D_List()
        {
        }

        public Point2D_List(Point2D[] points)
        {
            // Copies the array's slots into the list, so replacing an array element afterwards
            // leaves this list unchanged.
            m_listPoint.AddRange(points);
        }

        public int Count
        {
            get { return m_listPoint.Count; }
        }

        public Point2D this[int i]
        {
            get { return m_listPoint[i]; }
            set { m_listPoint[i] = value; }
        }

        public void Add(Point2D p)
        {
            m_listPoint.Add(p);
        }

        public void Insert(int i, Point2D p)
        {
            m_listPoint.Insert(i, p);
        }

        public void Clear()
        {
            m_listPoint.Clear();
        }

        /// <summary>
        /// Sorts ascending along dir; points level along it keep their order.
        /// </summary>
        public void SortDir(Vector2D dir)
        {
            // The key is the dot product with dir, so dir need not be unit length; a zero dir
            // gives every point key 0 and leaves the order as it was.
            m_listPoint = m_listPoint.OrderBy(p => p.x * dir.x + p.y * dir.y).ToList();
        }

        public IEnumerator GetEnumerator()
        {
            // Items come out typed as object, so a foreach over this list names Point2D as its
            // loop type to cast them.
            return m_listPoint.GetEnumerator();
        }
    }
}
