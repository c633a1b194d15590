// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;

namespace VDrawI5
{
    /// <summary>
    /// A plane affine transform: x' = a·x + b·y + e, y' = c·x + d·y + f, z' = z + dz.
    /// </summary>
    public class vdmatrix
    {
        private double a = 1;
        private double b;
        private double c;
        private double d = 1;
        private double e;
        private double f;
        private double dz;

        /// <summary>
        /// Adds a move by (x, y, z) after the transform.
        /// </summary>
        public void Translate(double x, double y, double z)
        {
            e += x;
            f += y;
            dz += z;
        }

        internal static vdmatrix Move(double[] from, double[] to)
        {
            vdmatrix m = new vdmatrix();
            m.Translate(to[0] - from[0], to[1] - from[1], to[2] - from[2]);
            return m;
        }

        /// <summary>
        /// Scales by sx along x and sy along y, then turns by angle, both about center.
        /// </summary>
        internal static vdmatrix Placement(double[] center, double angle, double sx, double sy)
        {
            vdmatrix m = new vdmatrix();
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            m.a = cos * sx;
            m.b = -sin * sy;
            m.c = sin * sx;
            m.d = cos * sy;
            m.e = center[0] - m.a * center[0] - m.b * center[1];
            m.f = center[1] - m.c * center[0] - m.d * center[1];
            return m;
        }

        /// <summary>
        /// The reflection in the line through p1 and p2.
        /// </summary>
        internal static vdmatrix Mirror(double[] p1, double[] p2)
        {
            double angle = Math.Atan2(p2[1] - p1[1], p2[0] - p1[0]);
            vdmatrix m = new vdmatrix();
            m.a = Math.Cos(2 * angle);
            m.b = Math.Sin(2 * angle);
            m.c = m.b;
            m.d = -m.a;
            m.e = p1[0] - m.a * p1[0] - m.b * p1[1];
            m.f = p1[1] - m.c * p1[0] - m.d * p1[1];
            return m;
        }

        /// <summary>
        /// This transform followed by next.
        /// </summary>
        internal vdmatrix Then(vdmatrix next)
        {
            vdmatrix m = new vdmatrix();
            m.a = next.a * a + next.b * c;
            m.b = next.a * b + next.b * d;
            m.c = next.c * a + next.d * c;
            m.d = next.c * b + next.d * d;
            m.e = next.a * e + next.b * f + next.e;
            m.f = next.c * e + next.d * f + next.f;
            m.dz = dz + next.dz;
            return m;
        }

        internal double[] Apply(double[] p)
        {
            return p == null ? null : new double[] { a * p[0] + b * p[1] + e, c * p[0] + d * p[1] + f, p[2] + dz };
        }

        /// <summary>
        /// True when the transform turns the plane over (a mirror).
        /// </summary>
        internal bool Mirrors
        {
            get { return a * d - b * c < 0; }
        }

        /// <summary>
        /// How much lengths grow, taken as the root of the area factor.
        /// </summary>
        internal double Factor
        {
            get { return Math.Sqrt(Math.Abs(a * d - b * c)); }
        }

        /// <summary>
        /// The direction angle that the direction angle turns into.
        /// </summary>
        internal double MapAngle(double angle)
        {
            double x = Math.Cos(angle), y = Math.Sin(angle);
            return Geometry.Normalize(Math.Atan2(c * x + d * y, a * x + b * y));
        }
    }
}
