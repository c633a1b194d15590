// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// Plane geometry shared by the entities and the built-in commands. Points are double[3].
    /// </summary>
    internal static class Geometry
    {
        internal const double Epsilon = 1e-9;

        /// <summary>
        /// A copy of a double[2] or double[3] as double[3], or null.
        /// </summary>
        internal static double[] Point(object value)
        {
            double[] a = value as double[];
            if (a == null || a.Length < 2)
            {
                return null;
            }
            return new double[] { a[0], a[1], a.Length > 2 ? a[2] : 0 };
        }

        internal static double[] Point(double x, double y)
        {
            return new double[] { x, y, 0 };
        }

        internal static double[] Copy(double[] p)
        {
            return p == null ? null : (double[])p.Clone();
        }

        internal static double Distance(double[] a, double[] b)
        {
            return Math.Sqrt((b[0] - a[0]) * (b[0] - a[0]) + (b[1] - a[1]) * (b[1] - a[1]));
        }

        /// <summary>
        /// The direction from a to b in [0, 2π).
        /// </summary>
        internal static double Angle(double[] a, double[] b)
        {
            return Normalize(Math.Atan2(b[1] - a[1], b[0] - a[0]));
        }

        internal static double Normalize(double angle)
        {
            angle %= 2 * Math.PI;
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        internal static double[] Polar(double[] p, double angle, double distance)
        {
            return new double[] { p[0] + distance * Math.Cos(angle), p[1] + distance * Math.Sin(angle), p[2] };
        }

        internal static double[] Lerp(double[] a, double[] b, double t)
        {
            return new double[] { a[0] + t * (b[0] - a[0]), a[1] + t * (b[1] - a[1]), a[2] + t * (b[2] - a[2]) };
        }

        /// <summary>
        /// The vertices of a double[n,2] or double[n,3], or of a list or array of double[].
        /// </summary>
        internal static List<double[]> Vertices(object value)
        {
            List<double[]> list = new List<double[]>();
            double[,] rows = value as double[,];
            if (rows != null)
            {
                for (int i = 0; i < rows.GetLength(0); i++)
                {
                    list.Add(new double[] { rows[i, 0], rows[i, 1], rows.GetLength(1) > 2 ? rows[i, 2] : 0 });
                }
            }
            else if (value is IEnumerable)
            {
                foreach (object item in (IEnumerable)value)
                {
                    double[] p = Point(item);
                    if (p != null)
                    {
                        list.Add(p);
                    }
                }
            }
            return list;
        }

        internal static double[,] ToRows(List<double[]> points)
        {
            double[,] rows = new double[points.Count, 3];
            for (int i = 0; i < points.Count; i++)
            {
                rows[i, 0] = points[i][0];
                rows[i, 1] = points[i][1];
                rows[i, 2] = points[i][2];
            }
            return rows;
        }

        /// <summary>
        /// minX, minY, maxX, maxY of the points, or null when there are none.
        /// </summary>
        internal static double[] Bounds(IEnumerable<double[]> points)
        {
            double[] box = null;
            foreach (double[] p in points)
            {
                box = box == null ? new double[] { p[0], p[1], p[0], p[1] }
                    : new double[] { Math.Min(box[0], p[0]), Math.Min(box[1], p[1]), Math.Max(box[2], p[0]), Math.Max(box[3], p[1]) };
            }
            return box;
        }

        /// <summary>
        /// The extreme points of the segments: ends, and the quadrant points an arc passes.
        /// </summary>
        internal static List<double[]> ExtremePoints(List<Segment> segments)
        {
            List<double[]> points = new List<double[]>();
            foreach (Segment s in segments)
            {
                points.Add(s.P);
                points.Add(s.Q);
                for (int k = 0; s.IsArc && k < 4; k++)
                {
                    if (s.Contains(k * Math.PI / 2))
                    {
                        points.Add(Polar(s.C, k * Math.PI / 2, s.R));
                    }
                }
            }
            return points;
        }

        internal static double SegmentsDistance(List<Segment> segments, double[] p)
        {
            double best = double.MaxValue;
            foreach (Segment s in segments)
            {
                best = Math.Min(best, Distance(s.Nearest(p), p));
            }
            return best;
        }

        /// <summary>
        /// Distance from p to the polygon outline, 0 inside it.
        /// </summary>
        internal static double PolygonDistance(double[][] corners, double[] p)
        {
            bool inside = false;
            double best = double.MaxValue;
            for (int i = 0, j = corners.Length - 1; i < corners.Length; j = i++)
            {
                double[] a = corners[j];
                double[] b = corners[i];
                if ((b[1] > p[1]) != (a[1] > p[1]) && p[0] < (a[0] - b[0]) * (p[1] - b[1]) / (a[1] - b[1]) + b[0])
                {
                    inside = !inside;
                }
                best = Math.Min(best, Distance(Segment.Line(a, b).Nearest(p), p));
            }
            return inside ? 0 : best;
        }

        /// <summary>
        /// Width of a text line: capitals of Latin text about 0.7 of the height, other characters
        /// one height.
        /// </summary>
        internal static double TextWidth(string text, double height)
        {
            double width = 0;
            foreach (char c in text ?? "")
            {
                width += c < 0x80 ? 0.7 * height : height;
            }
            return width;
        }

        /// <summary>
        /// Lower-left, lower-right, upper-right and upper-left corners of a text placed at anchor
        /// with the justifications.
        /// </summary>
        internal static double[][] TextCorners(string text, double[] anchor, double height, double rotation, VdConstHorJust hj, VdConstVerJust vj)
        {
            double width = TextWidth(text, height);
            double left = hj == VdConstHorJust.vdAlignRight ? -width : hj == VdConstHorJust.vdAlignCenter ? -width / 2 : 0;
            double bottom = vj == VdConstVerJust.vdAlignTop ? -height : vj == VdConstVerJust.vdAlignMiddle ? -height / 2 : 0;
            double cos = Math.Cos(rotation);
            double sin = Math.Sin(rotation);
            double[][] corners = new double[4][];
            double[] xs = { left, left + width, left + width, left };
            double[] ys = { bottom, bottom, bottom + height, bottom + height };
            for (int i = 0; i < 4; i++)
            {
                corners[i] = new double[] { anchor[0] + xs[i] * cos - ys[i] * sin, anchor[1] + xs[i] * sin + ys[i] * cos, anchor[2] };
            }
            return corners;
        }

        /// <summary>
        /// The segment's fraction where it meets the other figures, on them and, when extend is
        /// true, anywhere on its own unbounded line or circle.
        /// </summary>
        internal static List<double> Cuts(Segment s, bool extend, IEnumerable<vdFigure> edges, vdFigure self)
        {
            List<double> cuts = new List<double>();
            foreach (vdFigure edge in edges)
            {
                if (edge == self || edge.Deleted)
                {
                    continue;
                }
                foreach (Segment e in edge.Segments())
                {
                    foreach (double[] p in s.Cross(e, extend, false))
                    {
                        cuts.Add(s.Fraction(p));
                    }
                }
            }
            cuts.Sort();
            return cuts;
        }
    }
}
