// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// A straight piece or circular arc of a figure, run from P to Q. An arc covers Sweep
    /// radians counter-clockwise from Sa; Cw marks an arc run clockwise (from the Sa + Sweep
    /// end). A fraction f places a point from P (0) to Q (1); outside 0..1 it goes on along the
    /// unbounded line or circle.
    /// </summary>
    internal class Segment
    {
        private const double FractionTolerance = 1e-7;

        internal double[] P;
        internal double[] Q;
        internal double[] C;
        internal double R;
        internal double Sa;
        internal double Sweep;
        internal bool Cw;

        internal bool IsArc
        {
            get { return C != null; }
        }

        internal bool Full
        {
            get { return IsArc && Sweep >= 2 * Math.PI - Geometry.Epsilon; }
        }

        internal double Length
        {
            get { return IsArc ? R * Sweep : Geometry.Distance(P, Q); }
        }

        /// <summary>
        /// The DXF bulge of the piece: tan(θ/4), negative when clockwise.
        /// </summary>
        internal double Bulge
        {
            get { return IsArc ? (Cw ? -1 : 1) * Math.Tan(Sweep / 4) : 0; }
        }

        /// <summary>
        /// The direction of travel at Q.
        /// </summary>
        internal double EndDirection
        {
            get { return IsArc ? Geometry.Normalize(Geometry.Angle(C, Q) + (Cw ? -Math.PI / 2 : Math.PI / 2)) : Geometry.Angle(P, Q); }
        }

        internal static Segment Line(double[] p, double[] q)
        {
            Segment s = new Segment();
            s.P = Geometry.Copy(p);
            s.Q = Geometry.Copy(q);
            return s;
        }

        /// <summary>
        /// The counter-clockwise arc from sa to ea; equal angles give the full circle.
        /// </summary>
        internal static Segment Arc(double[] c, double r, double sa, double ea)
        {
            double sweep = Geometry.Normalize(ea - sa);
            return ArcSweep(c, r, sa, sweep < Geometry.Epsilon ? 2 * Math.PI : sweep, false);
        }

        internal static Segment ArcSweep(double[] c, double r, double sa, double sweep, bool cw)
        {
            Segment s = new Segment();
            s.C = Geometry.Copy(c);
            s.R = r;
            s.Sa = Geometry.Normalize(sa);
            s.Sweep = sweep;
            s.Cw = cw;
            s.P = s.At(0);
            s.Q = s.At(1);
            return s;
        }

        /// <summary>
        /// The piece from p to q with a DXF bulge (tan of a quarter of the included angle,
        /// positive counter-clockwise).
        /// </summary>
        internal static Segment Bulged(double[] p, double[] q, double bulge)
        {
            double chord = Geometry.Distance(p, q);
            if (Math.Abs(bulge) < Geometry.Epsilon || chord < Geometry.Epsilon)
            {
                return Line(p, q);
            }
            double sweep = 4 * Math.Atan(Math.Abs(bulge));
            double h = chord * (1 - bulge * bulge) / (4 * bulge);
            double[] c = { (p[0] + q[0]) / 2 - (q[1] - p[1]) / chord * h, (p[1] + q[1]) / 2 + (q[0] - p[0]) / chord * h, p[2] };
            double r = chord / (2 * Math.Sin(sweep / 2));
            Segment s = ArcSweep(c, r, Geometry.Angle(c, bulge > 0 ? p : q), sweep, bulge < 0);
            s.P = Geometry.Copy(p);
            s.Q = Geometry.Copy(q);
            return s;
        }

        internal double[] At(double f)
        {
            if (!IsArc)
            {
                return Geometry.Lerp(P, Q, f);
            }
            return Geometry.Polar(C, Cw ? Sa + Sweep - f * Sweep : Sa + f * Sweep, R);
        }

        /// <summary>
        /// The fraction of the foot of p; on an arc measured along the run from P, in [0, 2π/Sweep).
        /// </summary>
        internal double Fraction(double[] p)
        {
            if (!IsArc)
            {
                double dx = Q[0] - P[0], dy = Q[1] - P[1];
                double length2 = dx * dx + dy * dy;
                return length2 < Geometry.Epsilon ? 0 : ((p[0] - P[0]) * dx + (p[1] - P[1]) * dy) / length2;
            }
            double a = Geometry.Angle(C, p);
            double d = Geometry.Normalize(Cw ? Sa + Sweep - a : a - Sa);
            if (!Full && d > 2 * Math.PI - FractionTolerance * Sweep)
            {
                d = 0;
            }
            return d / Sweep;
        }

        /// <summary>
        /// True when the arc passes the direction angle.
        /// </summary>
        internal bool Contains(double angle)
        {
            double d = Geometry.Normalize(angle - Sa);
            return Full || d <= Sweep + FractionTolerance || d >= 2 * Math.PI - FractionTolerance;
        }

        internal double[] Nearest(double[] p)
        {
            if (!IsArc)
            {
                return At(Math.Max(0, Math.Min(1, Fraction(p))));
            }
            double a = Geometry.Angle(C, p);
            if (Contains(a))
            {
                return Geometry.Polar(C, a, R);
            }
            return Geometry.Distance(P, p) <= Geometry.Distance(Q, p) ? Geometry.Copy(P) : Geometry.Copy(Q);
        }

        /// <summary>
        /// The piece between two fractions, f0 &lt; f1, in the same run direction.
        /// </summary>
        internal Segment Part(double f0, double f1)
        {
            if (!IsArc)
            {
                return Line(At(f0), At(f1));
            }
            double start = Cw ? Sa + Sweep - f1 * Sweep : Sa + f0 * Sweep;
            return ArcSweep(C, R, start, (f1 - f0) * Sweep, Cw);
        }

        /// <summary>
        /// The piece moved sideways by d, to the left of the run when d &gt; 0; null when an arc
        /// would shrink to nothing.
        /// </summary>
        internal Segment Offset(double d)
        {
            if (!IsArc)
            {
                double length = Geometry.Distance(P, Q);
                double nx = -(Q[1] - P[1]) / length * d, ny = (Q[0] - P[0]) / length * d;
                return Line(new double[] { P[0] + nx, P[1] + ny, P[2] }, new double[] { Q[0] + nx, Q[1] + ny, Q[2] });
            }
            double r = Cw ? R + d : R - d;
            return r > Geometry.Epsilon ? ArcSweep(C, r, Sa, Sweep, Cw) : null;
        }

        /// <summary>
        /// True when p (on the unbounded line or circle) lies on the piece itself.
        /// </summary>
        private bool Holds(double[] p)
        {
            if (IsArc)
            {
                return Contains(Geometry.Angle(C, p));
            }
            double f = Fraction(p);
            return f >= -FractionTolerance && f <= 1 + FractionTolerance;
        }

        /// <summary>
        /// Where this piece meets the other; extendThis and extendOther let the unbounded line
        /// or whole circle count.
        /// </summary>
        internal List<double[]> Cross(Segment other, bool extendThis, bool extendOther)
        {
            List<double[]> found = new List<double[]>();
            foreach (double[] p in Carriers(this, other))
            {
                if ((extendThis || Holds(p)) && (extendOther || other.Holds(p))
                    && !found.Exists(q => Geometry.Distance(p, q) < 1e-7 * (1 + Math.Abs(p[0]) + Math.Abs(p[1]))))
                {
                    found.Add(p);
                }
            }
            return found;
        }

        /// <summary>
        /// The points where the unbounded lines and whole circles of a and b meet.
        /// </summary>
        private static List<double[]> Carriers(Segment a, Segment b)
        {
            List<double[]> points = new List<double[]>();
            if (!a.IsArc && !b.IsArc)
            {
                double dx1 = a.Q[0] - a.P[0], dy1 = a.Q[1] - a.P[1], dx2 = b.Q[0] - b.P[0], dy2 = b.Q[1] - b.P[1];
                double cross = dx1 * dy2 - dy1 * dx2;
                if (Math.Abs(cross) > 1e-12 * Math.Sqrt((dx1 * dx1 + dy1 * dy1) * (dx2 * dx2 + dy2 * dy2)))
                {
                    double t = ((b.P[0] - a.P[0]) * dy2 - (b.P[1] - a.P[1]) * dx2) / cross;
                    points.Add(a.At(t));
                }
            }
            else if (a.IsArc != b.IsArc)
            {
                Segment line = a.IsArc ? b : a;
                Segment arc = a.IsArc ? a : b;
                double dx = line.Q[0] - line.P[0], dy = line.Q[1] - line.P[1];
                double fx = line.P[0] - arc.C[0], fy = line.P[1] - arc.C[1];
                double qa = dx * dx + dy * dy, qb = 2 * (fx * dx + fy * dy), qc = fx * fx + fy * fy - arc.R * arc.R;
                double disc = qb * qb - 4 * qa * qc;
                if (qa > 0 && disc >= -1e-9 * qb * qb)
                {
                    double root = Math.Sqrt(Math.Max(0, disc));
                    points.Add(line.At((-qb - root) / (2 * qa)));
                    points.Add(line.At((-qb + root) / (2 * qa)));
                }
            }
            else
            {
                double d = Geometry.Distance(a.C, b.C);
                if (d > Geometry.Epsilon && d <= a.R + b.R + 1e-9 * d && d >= Math.Abs(a.R - b.R) - 1e-9 * d)
                {
                    double along = (a.R * a.R - b.R * b.R + d * d) / (2 * d);
                    double h = Math.Sqrt(Math.Max(0, a.R * a.R - along * along));
                    double ux = (b.C[0] - a.C[0]) / d, uy = (b.C[1] - a.C[1]) / d;
                    double mx = a.C[0] + ux * along, my = a.C[1] + uy * along;
                    points.Add(new double[] { mx - uy * h, my + ux * h, a.C[2] });
                    points.Add(new double[] { mx + uy * h, my - ux * h, a.C[2] });
                }
            }
            return points;
        }
    }
}
