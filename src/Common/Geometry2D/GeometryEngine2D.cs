using System;
using System.Linq;
using BELSAZO.Common.Types;

namespace BELSAZO.Common.Geometry2D
{
    /// <summary>
    /// Plane geometry. Degree gives degrees in [0, 360); every other angle is in radians. A
    /// crossing function returns how many points it found (0, 1 or 2), fills its outputs in that
    /// order and leaves the others unchanged.
    /// </summary>
    public static class GeometryEngine2D
    {
        /// <summary>
        /// Relative tolerance of the crossing tests (parallel, tangent, end of a segment or arc).
        /// </summary>
        private const double Eps = 1e-9;

        /// <summary>
        /// Tolerance of IsOnSeg and IsOnLine without a tol argument.
        /// </summary>
        private const double DefaultTol = 1e-6;

        public static double Dist2P(Point2D p1, Point2D p2)
        {
            return Math.Sqrt((p2.x - p1.x) * (p2.x - p1.x) + (p2.y - p1.y) * (p2.y - p1.y));
        }

        /// <summary>
        /// The direction of p1→p2 in degrees, [0, 360) counter-clockwise from +X; 0 when p1 == p2.
        /// </summary>
        public static double Degree(Point2D p1, Point2D p2)
        {
            return new Vector2D(p1, p2).GetRad2PI * 180 / Math.PI;
        }

        /// <summary>
        /// The angle in degrees, [0, 360), from the direction p1→p2 counter-clockwise to p3→p4.
        /// </summary>
        public static double Degree(Point2D p1, Point2D p2, Point2D p3, Point2D p4)
        {
            return NormalizeAngle(new Vector2D(p3, p4).GetRad2PI - new Vector2D(p1, p2).GetRad2PI) * 180 / Math.PI;
        }

        /// <summary>
        /// The angle brought into [0, 2π).
        /// </summary>
        internal static double NormalizeAngle(double rad)
        {
            double d = rad % (2 * Math.PI);
            if (d < 0)
            {
                d += 2 * Math.PI;
            }
            return d >= 2 * Math.PI ? 0 : d;
        }

        /// <summary>
        /// Moves a by da and b by db to the left of a→b (negative: to the right).
        /// </summary>
        public static void LineOffset(ref Point2D a, ref Point2D b, double da, double db)
        {
            Vector2D vNormal = (b - a).Normalize().RotateL90;
            a = a + vNormal * da;
            b = b + vNormal * db;
        }

        /// <summary>
        /// p moved by d along a→b.
        /// </summary>
        public static Point2D MovePointByLine(Point2D p, Point2D a, Point2D b, double d)
        {
            return p + (b - a).Normalize() * d;
        }

        public static Point2D MovePointByLine(Point2D p, Line2D line, double d)
        {
            return p + line.GetDir * d;
        }

        /// <summary>
        /// p moved by d to the left of a→b (negative: to the right).
        /// </summary>
        public static Point2D MovePointByLineV(Point2D p, Point2D a, Point2D b, double d)
        {
            return p + (b - a).Normalize().RotateL90 * d;
        }

        public static Point2D MovePointByLineV(Point2D p, Line2D line, double d)
        {
            return p + line.GetDir.RotateL90 * d;
        }

        public static bool IsOnSeg(Point2D p, Point2D a, Point2D b)
        {
            return IsOnSeg(p, a, b, DefaultTol);
        }

        /// <summary>
        /// True when p is at most tol from the segment ab, ends included.
        /// </summary>
        public static bool IsOnSeg(Point2D p, Point2D a, Point2D b, double tol)
        {
            Point2D ptFoot = p;
            double t = 0;
            int nPos = 0;
            Point2Seg(p, a, b, 0, ref ptFoot, ref t, ref nPos);
            return Dist2P(p, ptFoot) <= tol;
        }

        public static bool IsOnLine(Point2D p, Point2D a, Point2D b)
        {
            return IsOnLine(p, a, b, DefaultTol);
        }

        /// <summary>
        /// True when p is at most tol from the infinite line through a and b.
        /// </summary>
        public static bool IsOnLine(Point2D p, Point2D a, Point2D b, double tol)
        {
            return DistPL(p, new Line2D(a, b)) <= tol;
        }

        /// <summary>
        /// True when p is strictly to the left of a→b.
        /// </summary>
        public static bool IsLeftToLine(Point2D p, Point2D a, Point2D b)
        {
            return ((b - a) ^ (p - a)) > 0;
        }

        /// <summary>
        /// The foot of the perpendicular from p on the infinite line.
        /// </summary>
        public static Point2D Point2Line(Point2D p, Line2D line)
        {
            Vector2D vDir = line.GetDir;
            return line.GetOnePos + vDir * ((p - line.GetOnePos) * vDir);
        }

        /// <summary>
        /// Projects p on the segment ab: t is the position along ab (0 at a, 1 at b), foot the
        /// nearest point of the segment, pos -1 before a, 1 beyond b, else 0. Only mode 0 is
        /// known. Returns 0 when a == b.
        /// </summary>
        public static int Point2Seg(Point2D p, Point2D a, Point2D b, int mode, ref Point2D foot, ref double t, ref int pos)
        {
            Vector2D vAB = b - a;
            double dLen2 = vAB * vAB;
            if (dLen2 == 0)
            {
                foot = a;
                return 0;
            }
            t = ((p - a) * vAB) / dLen2;
            pos = t < 0 ? -1 : (t > 1 ? 1 : 0);
            foot = a + vAB * Math.Max(0, Math.Min(1, t));
            return 1;
        }

        /// <summary>
        /// Projects p radially on the arc's circle: foot, its distance dist from p, and pos, where
        /// tol is an angle: -1 at the start and 1 at the end (within tol), 0 between them,
        /// -3 or 3 off the arc nearer its start or its end. Returns 0 when p is the centre.
        /// </summary>
        public static int Point2Arc(Point2D p, Arc2D arc, double tol, ref Point2D foot, ref double dist, ref int pos)
        {
            Vector2D vRadial = p - arc.Center;
            if (vRadial.AbsoluteValue == 0)
            {
                return 0;
            }
            foot = arc.Center + vRadial.Normalize() * arc.Radius;
            dist = Dist2P(p, foot);
            double dRel = ArcPosition(arc, p);
            double dSweep = Math.Abs(arc.SweepAng);
            if (dRel <= tol || dRel >= 2 * Math.PI - tol)
            {
                pos = -1;
            }
            else if (Math.Abs(dRel - dSweep) <= tol)
            {
                pos = 1;
            }
            else if (dRel < dSweep)
            {
                pos = 0;
            }
            else
            {
                pos = dRel - dSweep < 2 * Math.PI - dRel ? 3 : -3;
            }
            return 1;
        }

        /// <summary>
        /// The angle from the arc's start to p's direction, measured in the arc's own sense, in
        /// [0, 2π).
        /// </summary>
        private static double ArcPosition(Arc2D arc, Point2D p)
        {
            double dAng = (p - arc.Center).GetRad2PI;
            return NormalizeAngle(arc.SweepAng >= 0 ? dAng - arc.StartAng : arc.StartAng - dAng);
        }

        private static bool IsOnArc(Arc2D arc, Point2D p)
        {
            double dRel = ArcPosition(arc, p);
            return dRel <= Math.Abs(arc.SweepAng) + Eps || dRel >= 2 * Math.PI - Eps;
        }

        /// <summary>
        /// Distance from p to the infinite line.
        /// </summary>
        public static double DistPL(Point2D p, Line2D line)
        {
            return Math.Abs(line.GetDir ^ (p - line.GetOnePos));
        }

        /// <summary>
        /// Distance from p to the line through a and b, measured square to it: the offset
        /// distance that its callers put a parallel line through p with.
        /// </summary>
        public static double DistPS(Point2D p, Point2D a, Point2D b)
        {
            return DistPL(p, new Line2D(a, b));
        }

        /// <summary>
        /// Reflects p across the infinite line through a and b.
        /// </summary>
        public static void Mirror(ref Point2D p, Point2D a, Point2D b)
        {
            Point2D ptFoot = Point2Line(p, new Line2D(a, b));
            p = new Point2D(2 * ptFoot.x - p.x, 2 * ptFoot.y - p.y);
        }

        /// <summary>
        /// The centre of the circle through a, b and c; false for collinear points.
        /// </summary>
        public static bool CenterOfCircle(Point2D a, Point2D b, Point2D c, ref Point2D center)
        {
            Vector2D vB = b - a;
            Vector2D vC = c - a;
            double dCross = vB ^ vC;
            if (Math.Abs(dCross) <= Eps * vB.AbsoluteValue * vC.AbsoluteValue)
            {
                return false;
            }
            double dB = vB * vB;
            double dC = vC * vC;
            center = new Point2D(a.x + (vC.y * dB - vB.y * dC) / (2 * dCross), a.y + (vB.x * dC - vC.x * dB) / (2 * dCross));
            return true;
        }

        /// <summary>
        /// Sorts the list in place, ascending along dir.
        /// </summary>
        public static void SortObjByDir(ref Point2DObjList list, Vector2D dir)
        {
            list.SortDir(dir);
        }

        /// <summary>
        /// Crossing of two infinite lines: 1, or 0 when they are parallel.
        /// </summary>
        public static int CrossLineLine(Line2D line1, Line2D line2, ref Point2D p)
        {
            double t = 0;
            if (!LineParam(line1.GetOnePos, line1.GetDir, line2.GetOnePos, line2.GetDir, ref t))
            {
                return 0;
            }
            p = line1.GetOnePos + line1.GetDir * t;
            return 1;
        }

        /// <summary>
        /// Crossing of the segments ab and cd, ends included: 1, or 0 when they miss or are
        /// parallel.
        /// </summary>
        public static int CrossSegSeg(Point2D a, Point2D b, Point2D c, Point2D d, ref Point2D p)
        {
            double t = 0;
            double u = 0;
            if (!LineParam(a, b - a, c, d - c, ref t) || !LineParam(c, d - c, a, b - a, ref u)
                || t < -Eps || t > 1 + Eps || u < -Eps || u > 1 + Eps)
            {
                return 0;
            }
            p = a + (b - a) * t;
            return 1;
        }

        /// <summary>
        /// Crossing of the infinite line with the segment ab: 1, or 0 when it misses or is parallel.
        /// </summary>
        public static int CrossLineSeg(Line2D line, Point2D a, Point2D b, ref Point2D p)
        {
            double u = 0;
            if (!LineParam(a, b - a, line.GetOnePos, line.GetDir, ref u) || u < -Eps || u > 1 + Eps)
            {
                return 0;
            }
            p = a + (b - a) * u;
            return 1;
        }

        /// <summary>
        /// Sets t so that a + da * t lies on the line through c along dc; false when parallel.
        /// </summary>
        private static bool LineParam(Point2D a, Vector2D da, Point2D c, Vector2D dc, ref double t)
        {
            double dCross = da ^ dc;
            if (Math.Abs(dCross) <= 1e-12 * da.AbsoluteValue * dc.AbsoluteValue)
            {
                return false;
            }
            t = ((c - a) ^ dc) / dCross;
            return true;
        }

        /// <summary>
        /// Crossings of the infinite line with the circle, in the line's direction.
        /// </summary>
        public static int CrossLineCircle(Line2D line, Point2D center, double radius, ref Point2D p1, ref Point2D p2)
        {
            return Fill(LineCircle(line.GetOnePos, line.GetDir, center, radius), ref p1, ref p2);
        }

        /// <summary>
        /// Crossings of the segment ab with the circle, in order from a.
        /// </summary>
        public static int CrossSegCircle(Point2D a, Point2D b, Point2D center, double radius, ref Point2D p1, ref Point2D p2)
        {
            return Fill(SegCircle(a, b, center, radius, null), ref p1, ref p2);
        }

        /// <summary>
        /// Crossings of the segment ab with the arc, in order from a, and how many there are; the
        /// outputs left over take the other crossings of the line ab with the circle, which
        /// DisposeCrossing reads to extend a wall or beam edge that ends short of an arc.
        /// </summary>
        public static int CrossSegArc(Point2D a, Point2D b, Arc2D arc, ref Point2D p1, ref Point2D p2)
        {
            Point2D[] pts = SegCircle(a, b, arc.Center, arc.Radius, arc);
            Point2D[] ptsLine = LineCircle(a, (b - a).Normalize(), arc.Center, arc.Radius);
            Fill(pts.Concat(ptsLine.Where(p => Array.IndexOf(pts, p) < 0)).ToArray(), ref p1, ref p2);
            return pts.Length;
        }

        public static int CrossCircleCircle(Point2D center1, double radius1, Point2D center2, double radius2, ref Point2D p1, ref Point2D p2)
        {
            return Fill(CircleCircle(center1, radius1, center2, radius2), ref p1, ref p2);
        }

        public static int CrossCircleArc(Point2D center, double radius, Arc2D arc, ref Point2D p1, ref Point2D p2)
        {
            Point2D[] pts = CircleCircle(center, radius, arc.Center, arc.Radius);
            return Fill(Array.FindAll(pts, p => IsOnArc(arc, p)), ref p1, ref p2);
        }

        public static int CrossArcArc(Arc2D arc1, Arc2D arc2, ref Point2D p1, ref Point2D p2)
        {
            Point2D[] pts = CircleCircle(arc1.Center, arc1.Radius, arc2.Center, arc2.Radius);
            return Fill(Array.FindAll(pts, p => IsOnArc(arc1, p) && IsOnArc(arc2, p)), ref p1, ref p2);
        }

        private static int Fill(Point2D[] pts, ref Point2D p1, ref Point2D p2)
        {
            if (pts.Length > 0)
            {
                p1 = pts[0];
            }
            if (pts.Length > 1)
            {
                p2 = pts[1];
            }
            return pts.Length;
        }

        /// <summary>
        /// Crossings of the segment ab with the circle, on the arc when arc is not null.
        /// </summary>
        private static Point2D[] SegCircle(Point2D a, Point2D b, Point2D center, double radius, Arc2D arc)
        {
            Vector2D vAB = b - a;
            double dLen = vAB.AbsoluteValue;
            return Array.FindAll(LineCircle(a, vAB.Normalize(), center, radius), p =>
            {
                double t = (p - a) * vAB / dLen;
                return t >= -Eps * dLen && t <= dLen * (1 + Eps) && (arc == null || IsOnArc(arc, p));
            });
        }

        /// <summary>
        /// Crossings of the line through a along the unit vector dir with the circle, in the
        /// line's direction; one point where it touches.
        /// </summary>
        private static Point2D[] LineCircle(Point2D a, Vector2D dir, Point2D center, double radius)
        {
            Point2D ptFoot = a + dir * ((center - a) * dir);
            double d = Dist2P(center, ptFoot);
            if (d > radius * (1 + Eps))
            {
                return new Point2D[0];
            }
            if (d >= radius * (1 - Eps))
            {
                return new Point2D[] { ptFoot };
            }
            double h = Math.Sqrt(radius * radius - d * d);
            return new Point2D[] { ptFoot - dir * h, ptFoot + dir * h };
        }

        /// <summary>
        /// Crossings of two circles, the one left of centre1→centre2 first; one point where they
        /// touch, none when concentric.
        /// </summary>
        private static Point2D[] CircleCircle(Point2D center1, double radius1, Point2D center2, double radius2)
        {
            double d = Dist2P(center1, center2);
            double dSum = radius1 + radius2;
            double dDiff = Math.Abs(radius1 - radius2);
            double dTol = Eps * dSum;
            if (d == 0 || d > dSum + dTol || d < dDiff - dTol)
            {
                return new Point2D[0];
            }
            Vector2D u = (center2 - center1) / d;
            double a = (d * d + radius1 * radius1 - radius2 * radius2) / (2 * d);
            Point2D ptBase = center1 + u * a;
            if (d >= dSum - dTol || d <= dDiff + dTol)
            {
                return new Point2D[] { ptBase };
            }
            Vector2D vHeight = u.RotateL90 * Math.Sqrt(radius1 * radius1 - a * a);
            return new Point2D[] { ptBase + vHeight, ptBase - vHeight };
        }
    }
}
