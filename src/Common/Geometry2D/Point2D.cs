using System;

namespace BELSAZO.Common.Geometry2D
{
    /// <summary>
    /// A point in the plane. A value type: copies never alias, and an array or an unassigned
    /// local starts at (0,0).
    /// </summary>
    public struct Point2D
    {
        public double x;
        public double y;

        public Point2D(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public Point2D(Point2D p)
        {
            x = p.x;
            y = p.y;
        }

        public static Point2D ZERO
        {
            get { return new Point2D(0, 0); }
        }

        /// <summary>
        /// True when the two points are at most tol apart.
        /// </summary>
        public bool Equals(Point2D p, double tol)
        {
            return GeometryEngine2D.Dist2P(this, p) <= tol;
        }

        public override bool Equals(object obj)
        {
            return obj is Point2D && this == (Point2D)obj;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() * 397);
        }

        public static bool operator ==(Point2D a, Point2D b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(Point2D a, Point2D b)
        {
            return !(a == b);
        }

        public static Point2D operator +(Point2D p, Vector2D v)
        {
            return new Point2D(p.x + v.x, p.y + v.y);
        }

        public static Point2D operator -(Point2D p, Vector2D v)
        {
            return new Point2D(p.x - v.x, p.y - v.y);
        }

        /// <summary>
        /// The vector from b to a.
        /// </summary>
        public static Vector2D operator -(Point2D a, Point2D b)
        {
            return new Vector2D(a.x - b.x, a.y - b.y);
        }

        /// <summary>
        /// A VectorDraw point {x, y, 0}.
        /// </summary>
        public static explicit operator double[](Point2D p)
        {
            return new double[] { p.x, p.y, 0 };
        }

        /// <summary>
        /// Reads [0] and [1] of a VectorDraw point (2 or 3 elements); null gives (0,0).
        /// </summary>
        public static implicit operator Point2D(double[] a)
        {
            return a == null ? new Point2D() : new Point2D(a[0], a[1]);
        }
    }
}
