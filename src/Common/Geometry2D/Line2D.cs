namespace BELSAZO.Common.Geometry2D
{
    /// <summary>
    /// An infinite line through a base point.
    /// </summary>
    public class Line2D
    {
        private Point2D m_ptBase;
        private Vector2D m_vDir;

        public Line2D()
        {
            m_vDir = new Vector2D(1, 0);
        }

        public Line2D(Point2D a, Point2D b)
        {
            m_ptBase = a;
            m_vDir = new Vector2D(a, b);
        }

        public Line2D(Point2D p, Vector2D dir)
        {
            m_ptBase = p;
            m_vDir = dir;
        }

        /// <summary>
        /// The unit direction.
        /// </summary>
        public Vector2D GetDir
        {
            get { return m_vDir.Normalize(); }
        }

        /// <summary>
        /// The base point the line was built from.
        /// </summary>
        public Point2D GetOnePos
        {
            get { return m_ptBase; }
        }
    }
}
