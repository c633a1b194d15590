// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// Break, trim, extend, offset and corner on curves. A place on a curve is a parameter t:
    /// segment index plus the fraction along that segment.
    /// </summary>
    internal static class CurveEdit
    {
        private const double Tolerance = 1e-9;

        internal static double ParamOf(List<Segment> segments, double[] p)
        {
            double best = double.MaxValue;
            double t = 0;
            for (int i = 0; i < segments.Count; i++)
            {
                double[] q = segments[i].Nearest(p);
                double d = Geometry.Distance(q, p);
                if (d < best - 1e-12)
                {
                    best = d;
                    t = i + Math.Max(0, Math.Min(1, segments[i].Fraction(q)));
                }
            }
            return t;
        }

        /// <summary>
        /// The pieces from t0 to t1; on a closed curve t1 may pass the end and go round.
        /// </summary>
        internal static List<Segment> Run(List<Segment> segments, double t0, double t1)
        {
            List<Segment> run = new List<Segment>();
            for (int i = (int)Math.Floor(t0); i < t1 - Tolerance; i++)
            {
                double a = Math.Max(t0, i) - i;
                double b = Math.Min(t1, i + 1) - i;
                if (b - a > Tolerance)
                {
                    run.Add(segments[i % segments.Count].Part(a, b));
                }
            }
            return run.Count > 0 ? run : null;
        }

        /// <summary>
        /// Adds f to the entities when like is one of them.
        /// </summary>
        private static void AddLike(vdFigure like, vdFigure f)
        {
            if (f != null && like.InEntities)
            {
                like.Document.Entities.AddItem(f);
            }
        }

        /// <summary>
        /// Erases the figure and adds the pieces in its place when it is one of the entities.
        /// </summary>
        internal static void Replace(vdFigure f, List<vdFigure> pieces)
        {
            if (f.InEntities)
            {
                foreach (vdFigure piece in pieces)
                {
                    AddLike(f, piece);
                }
                f.Erase();
            }
        }

        /// <summary>
        /// Replaces the curve by a line or arc for each of its pieces and returns them.
        /// </summary>
        internal static vdFigure[] Explode(vdFigure f)
        {
            List<vdFigure> pieces = new List<vdFigure>();
            foreach (Segment s in f.Segments())
            {
                vdFigure piece = s.IsArc ? (vdFigure)new vdArc() : new vdLine();
                piece.CopyProperties(f);
                piece.SetRun(new List<Segment> { s });
                pieces.Add(piece);
            }
            Replace(f, pieces);
            return pieces.ToArray();
        }

        /// <summary>
        /// Gives the figure the first run and a new figure the second; a figure that cannot take
        /// a run is replaced. Returns the figures of the two runs (null for a missing run).
        /// </summary>
        internal static vdFigure[] Split(vdFigure f, List<Segment> first, List<Segment> second)
        {
            vdFigure[] parts = new vdFigure[2];
            List<Segment> own = first ?? second;
            if (own == null)
            {
                f.Erase();
                return parts;
            }
            vdFigure carrier = f;
            if (!f.SetRun(own))
            {
                carrier = f.FromRun(own);
                AddLike(f, carrier);
                f.Erase();
            }
            parts[first != null ? 0 : 1] = carrier;
            if (first != null && second != null)
            {
                parts[1] = f.FromRun(second);
                AddLike(f, parts[1]);
            }
            f.Invalidate();
            return parts;
        }

        /// <summary>
        /// Drops the part between p1 and p2; on a closed curve the part run from p1 to p2.
        /// </summary>
        internal static vdFigure[] Break(vdFigure f, double[] p1, double[] p2)
        {
            List<Segment> segments = f.Segments();
            int n = segments.Count;
            if (n == 0 || p1 == null || p2 == null)
            {
                return null;
            }
            double t1 = ParamOf(segments, p1);
            double t2 = ParamOf(segments, p2);
            if (f.Closed)
            {
                if (Math.Abs(t1 - t2) < Tolerance)
                {
                    return null;
                }
                return Split(f, Run(segments, t2, t1 < t2 ? t1 + n : t1), null);
            }
            double low = Math.Min(t1, t2);
            double high = Math.Max(t1, t2);
            return Split(f, low > Tolerance ? Run(segments, 0, low) : null, high < n - Tolerance ? Run(segments, high, n) : null);
        }

        /// <summary>
        /// Removes the part around pick that lies between the nearest crossings with the edges.
        /// False when no edge crosses the figure there.
        /// </summary>
        internal static bool Trim(vdFigure f, double[] pick, IEnumerable<vdFigure> edges)
        {
            List<Segment> segments = f.Segments();
            int n = segments.Count;
            List<double> cuts = new List<double>();
            for (int i = 0; i < n; i++)
            {
                foreach (double c in Geometry.Cuts(segments[i], false, edges, f))
                {
                    double t = (i + Math.Max(0, Math.Min(1, c))) % (f.Closed ? n : n + 1);
                    if ((f.Closed || (t > Tolerance && t < n - Tolerance)) && !cuts.Exists(x => Math.Abs(x - t) < Tolerance))
                    {
                        cuts.Add(t);
                    }
                }
            }
            cuts.Sort();
            if (cuts.Count == 0 || (f.Closed && cuts.Count < 2))
            {
                return false;
            }
            double tp = ParamOf(segments, pick);
            int above = cuts.FindIndex(c => c > tp);
            int below = cuts.FindLastIndex(c => c < tp);
            if (f.Closed)
            {
                double high = above >= 0 ? cuts[above] : cuts[0] + n;
                double low = below >= 0 ? cuts[below] + n : cuts[cuts.Count - 1];
                return Split(f, Run(segments, high, low), null) != null;
            }
            double from = below >= 0 ? cuts[below] : 0;
            double to = above >= 0 ? cuts[above] : n;
            Split(f, from > Tolerance ? Run(segments, 0, from) : null, to < n - Tolerance ? Run(segments, to, n) : null);
            return true;
        }

        /// <summary>
        /// Lengthens the end of an open curve nearer to pick up to the nearest edge it reaches.
        /// </summary>
        internal static bool Extend(vdFigure f, double[] pick, IEnumerable<vdFigure> edges)
        {
            List<Segment> segments = f.Segments();
            int n = segments.Count;
            if (n == 0 || f.Closed)
            {
                return false;
            }
            bool atEnd = ParamOf(segments, pick) >= n / 2.0;
            Segment s = segments[atEnd ? n - 1 : 0];
            double best = double.NaN;
            foreach (double c in Geometry.Cuts(s, true, edges, f))
            {
                bool beyond = s.IsArc ? c > 1 + Tolerance : atEnd ? c > 1 + Tolerance : c < -Tolerance;
                if (beyond && (double.IsNaN(best) || (atEnd ? c < best : c > best)))
                {
                    best = c;
                }
            }
            if (double.IsNaN(best))
            {
                return false;
            }
            if (atEnd)
            {
                segments[n - 1] = s.Part(0, best);
            }
            else
            {
                segments[0] = s.Part(s.IsArc ? best - 2 * Math.PI / s.Sweep : best, 1);
            }
            f.SetRun(segments);
            f.Invalidate();
            return true;
        }

        /// <summary>
        /// Adds a copy of the curve moved sideways by distance towards side; straight neighbours
        /// are joined where they cross. Returns the copy, or null.
        /// </summary>
        internal static vdFigure Offset(vdFigure f, double distance, double[] side)
        {
            List<Segment> segments = f.Segments();
            if (segments.Count == 0 || side == null)
            {
                return null;
            }
            Segment near = segments[0];
            foreach (Segment s in segments)
            {
                if (Geometry.Distance(s.Nearest(side), side) < Geometry.Distance(near.Nearest(side), side))
                {
                    near = s;
                }
            }
            bool left = near.IsArc ? (Geometry.Distance(near.C, side) < near.R) != near.Cw
                : (near.Q[0] - near.P[0]) * (side[1] - near.P[1]) - (near.Q[1] - near.P[1]) * (side[0] - near.P[0]) > 0;
            List<Segment> moved = new List<Segment>();
            foreach (Segment s in segments)
            {
                Segment o = s.Offset(left ? distance : -distance);
                if (o == null)
                {
                    return null;
                }
                moved.Add(o);
            }
            int m = moved.Count;
            for (int k = 0; m > 1 && (k + 1 < m || (f.Closed && k < m)); k++)
            {
                Segment a = moved[k];
                Segment b = moved[(k + 1) % m];
                List<double[]> cross = a.IsArc || b.IsArc ? null : a.Cross(b, true, true);
                if (cross != null && cross.Count == 1)
                {
                    a.Q = cross[0];
                    b.P = Geometry.Copy(cross[0]);
                }
            }
            vdFigure copy = f.FromRun(moved);
            AddLike(f, copy);
            return copy;
        }

        /// <summary>
        /// Trims or extends two lines or arcs to the crossing nearest the picks, keeping the
        /// picked sides (a fillet of radius 0).
        /// </summary>
        internal static bool Corner(vdFigure a, double[] pickA, vdFigure b, double[] pickB)
        {
            if (a == b || !a.Extendable || !b.Extendable)
            {
                return false;
            }
            Segment sa = a.Segments()[0];
            Segment sb = b.Segments()[0];
            double[] x = null;
            foreach (double[] p in sa.Cross(sb, true, true))
            {
                if (x == null || Geometry.Distance(p, pickA) + Geometry.Distance(p, pickB) < Geometry.Distance(x, pickA) + Geometry.Distance(x, pickB))
                {
                    x = p;
                }
            }
            if (x == null)
            {
                return false;
            }
            a.SetRun(new List<Segment> { ToCorner(sa, pickA, x) });
            b.SetRun(new List<Segment> { ToCorner(sb, pickB, x) });
            a.Invalidate();
            return true;
        }

        /// <summary>
        /// Rounds the corner of two lines with an arc of the radius tangent to both, keeping the
        /// picked sides; radius 0 makes a plain corner, which also serves arcs.
        /// </summary>
        internal static bool Fillet(vdFigure a, double[] pickA, vdFigure b, double[] pickB, double radius)
        {
            vdLine la = a as vdLine;
            vdLine lb = b as vdLine;
            if (radius <= 0)
            {
                return Corner(a, pickA, b, pickB);
            }
            List<double[]> cross = la == null || lb == null ? null : a.Segments()[0].Cross(b.Segments()[0], true, true);
            if (cross == null || cross.Count != 1)
            {
                return false;
            }
            double[] x = cross[0];
            double angleA = PickedSide(la, pickA, x);
            double angleB = PickedSide(lb, pickB, x);
            double turn = Geometry.Normalize(angleB - angleA);
            double half = Math.Min(turn, 2 * Math.PI - turn) / 2;
            double tangent = radius / Math.Tan(half);
            double[] centre = Geometry.Polar(x, turn <= Math.PI ? angleA + half : angleB + half, radius / Math.Sin(half));
            if (Reach(la, angleA, x) <= tangent || Reach(lb, angleB, x) <= tangent)
            {
                return false;
            }
            ToTangent(la, angleA, x, tangent);
            ToTangent(lb, angleB, x, tangent);
            double start = Geometry.Angle(centre, Geometry.Polar(x, angleA, tangent));
            double end = Geometry.Angle(centre, Geometry.Polar(x, angleB, tangent));
            vdArc arc = new vdArc();
            arc.CopyProperties(a);
            arc.CenterPoint = centre;
            arc.Radius = radius;
            arc.StartAngle = Geometry.Normalize(end - start) <= Math.PI ? start : end;
            arc.EndAngle = Geometry.Normalize(end - start) <= Math.PI ? end : start;
            AddLike(a, arc);
            a.Invalidate();
            return true;
        }

        /// <summary>
        /// The direction from x along the line towards the side of the pick.
        /// </summary>
        private static double PickedSide(vdLine line, double[] pick, double[] x)
        {
            double[] p = Geometry.Point(line.StartPoint);
            double[] q = Geometry.Point(line.EndPoint);
            double along = (q[0] - p[0]) * (pick[0] - x[0]) + (q[1] - p[1]) * (pick[1] - x[1]);
            return Geometry.Angle(along >= 0 ? p : q, along >= 0 ? q : p);
        }

        /// <summary>
        /// How far the line goes from x in the direction.
        /// </summary>
        private static double Reach(vdLine line, double angle, double[] x)
        {
            double[] p = Geometry.Point(line.StartPoint);
            double[] q = Geometry.Point(line.EndPoint);
            return Math.Max((p[0] - x[0]) * Math.Cos(angle) + (p[1] - x[1]) * Math.Sin(angle), (q[0] - x[0]) * Math.Cos(angle) + (q[1] - x[1]) * Math.Sin(angle));
        }

        /// <summary>
        /// Moves the line's end on the other side of the direction to the tangent point.
        /// </summary>
        private static void ToTangent(vdLine line, double angle, double[] x, double tangent)
        {
            double[] p = Geometry.Point(line.StartPoint);
            double[] q = Geometry.Point(line.EndPoint);
            if ((q[0] - p[0]) * Math.Cos(angle) + (q[1] - p[1]) * Math.Sin(angle) > 0)
            {
                line.StartPoint = Geometry.Polar(x, angle, tangent);
            }
            else
            {
                line.EndPoint = Geometry.Polar(x, angle, tangent);
            }
        }

        private static Segment ToCorner(Segment s, double[] pick, double[] x)
        {
            double fx = s.Fraction(x);
            if (s.IsArc && fx > 1 + Tolerance)
            {
                double turn = 2 * Math.PI / s.Sweep;
                return fx - 1 <= turn - fx ? s.Part(0, fx) : s.Part(fx - turn, 1);
            }
            return s.Fraction(s.Nearest(pick)) < fx ? s.Part(0, fx) : s.Part(fx, 1);
        }
    }
}
