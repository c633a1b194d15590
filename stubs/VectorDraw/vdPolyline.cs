// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// A polyline of vertices with one bulge per segment (the DXF tan(θ/4), positive
    /// counter-clockwise); bulge i belongs to the segment from vertex i to vertex i + 1.
    /// </summary>
    public class vdPolyline : vdFigure
    {
        private List<double[]> vertices = new List<double[]>();
        private List<double> bulges = new List<double>();

        public override string Type
        {
            get { return "VDPOLYLINE"; }
        }

        /// <summary>
        /// The vertices as double[n,3]; takes double[n,2], double[n,3] or a list of points.
        /// </summary>
        public object VertexList
        {
            get { return Geometry.ToRows(vertices); }
            set
            {
                vertices = Geometry.Vertices(value);
                FitBulges();
            }
        }

        public object BulgeList
        {
            get { return bulges.ToArray(); }
            set
            {
                bulges = new List<double>();
                foreach (object b in (IEnumerable)value ?? new double[0])
                {
                    bulges.Add(Convert.ToDouble(b));
                }
                FitBulges();
            }
        }

        public VdConstFill FillMode { get; set; }

        public VdConstPlineFlag flag { get; set; }

        internal override bool Closed
        {
            get
            {
                int n = vertices.Count;
                return (int)flag == 1 || (n > 2 && Geometry.Distance(vertices[0], vertices[n - 1]) < Geometry.Epsilon);
            }
        }

        private void FitBulges()
        {
            while (bulges.Count < vertices.Count)
            {
                bulges.Add(0);
            }
            if (bulges.Count > vertices.Count)
            {
                bulges.RemoveRange(vertices.Count, bulges.Count - vertices.Count);
            }
        }

        public double GetBulge(int i)
        {
            return i >= 0 && i < bulges.Count ? bulges[i] : 0;
        }

        public void SetBulge(int i, double b)
        {
            if (i >= 0 && i < bulges.Count)
            {
                bulges[i] = b;
            }
        }

        public int GetNumVerticies()
        {
            return vertices.Count;
        }

        public object GetVertexAt(int i)
        {
            return Geometry.Copy(vertices[i]);
        }

        public void SetVertexAt(int i, object p)
        {
            vertices[i] = Geometry.Point(p);
        }

        /// <summary>
        /// Inserts the point after vertex i: the callers' insert, remove and insert again at 0
        /// puts a new first vertex before the old one.
        /// </summary>
        public void InsertVertex(int i, object p)
        {
            int at = Math.Min(i + 1, vertices.Count);
            vertices.Insert(at, Geometry.Point(p));
            bulges.Insert(at, 0);
        }

        public void AppendVertex(object p)
        {
            vertices.Add(Geometry.Point(p));
            bulges.Add(0);
        }

        public void RemoveVertex(int i)
        {
            vertices.RemoveAt(i);
            bulges.RemoveAt(i);
        }

        public object GetNearestPoint(object p)
        {
            double[] point = Geometry.Point(p);
            double[] best = null;
            foreach (Segment s in Segments())
            {
                double[] q = s.Nearest(point);
                if (best == null || Geometry.Distance(q, point) < Geometry.Distance(best, point))
                {
                    best = q;
                }
            }
            return best;
        }

        /// <summary>
        /// The index of the first segment within tol of the point, or -1.
        /// </summary>
        public int SegmentIndexFromPoint(object p, double tol)
        {
            double[] point = Geometry.Point(p);
            List<Segment> segments = Segments();
            for (int i = 0; i < segments.Count; i++)
            {
                if (Geometry.Distance(segments[i].Nearest(point), point) <= tol)
                {
                    return i;
                }
            }
            return -1;
        }

        internal override List<Segment> Segments()
        {
            List<Segment> segments = new List<Segment>();
            int n = vertices.Count;
            for (int i = 0; i + 1 < n; i++)
            {
                segments.Add(Segment.Bulged(vertices[i], vertices[i + 1], bulges[i]));
            }
            if ((int)flag == 1 && n > 2 && Geometry.Distance(vertices[0], vertices[n - 1]) >= Geometry.Epsilon)
            {
                segments.Add(Segment.Bulged(vertices[n - 1], vertices[0], bulges[n - 1]));
            }
            return segments;
        }

        /// <summary>
        /// Takes the run as an open polyline; a run that returns to its start repeats the first
        /// vertex at the end.
        /// </summary>
        internal override bool SetRun(List<Segment> run)
        {
            if (run.Count == 0)
            {
                return false;
            }
            vertices = new List<double[]>();
            bulges = new List<double>();
            foreach (Segment s in run)
            {
                vertices.Add(Geometry.Copy(s.P));
                bulges.Add(s.Bulge);
            }
            vertices.Add(Geometry.Copy(run[run.Count - 1].Q));
            bulges.Add(0);
            flag = 0;
            return true;
        }

        /// <summary>
        /// Replaces the polyline by lines and arcs, one a segment.
        /// </summary>
        public override object Explode(bool b)
        {
            return CurveEdit.Explode(this);
        }

        internal override void Transform(vdmatrix m)
        {
            vertices = vertices.ConvertAll(m.Apply);
            if (m.Mirrors)
            {
                bulges = bulges.ConvertAll(b => -b);
            }
        }

        internal override double Distance(double x, double y)
        {
            if (FillMode != VdConstFill.vdcNoFill && Closed && Geometry.PolygonDistance(Outline().ToArray(), Geometry.Point(x, y)) == 0)
            {
                return 0;
            }
            return base.Distance(x, y);
        }

        internal override void Draw(vdRender r)
        {
            if (FillMode != VdConstFill.vdcNoFill)
            {
                List<double> xy = new List<double>();
                foreach (double[] p in Outline())
                {
                    xy.Add(p[0]);
                    xy.Add(p[1]);
                }
                r.FillPolygon(xy.ToArray());
            }
            base.Draw(r);
        }

        /// <summary>
        /// The outline as points, arcs divided into short chords.
        /// </summary>
        private List<double[]> Outline()
        {
            List<double[]> points = new List<double[]>();
            foreach (Segment s in Segments())
            {
                int steps = s.IsArc ? Math.Max(2, (int)(s.Sweep * 36 / Math.PI)) : 1;
                for (int k = 0; k < steps; k++)
                {
                    points.Add(s.At((double)k / steps));
                }
            }
            return points;
        }

        internal override void CloneParts()
        {
            vertices = vertices.ConvertAll(Geometry.Copy);
            bulges = new List<double>(bulges);
        }

        internal override void SaveFields(FieldList fields)
        {
            fields.Add((int)flag);
            fields.Add((int)FillMode);
            fields.Add(vertices.Count);
            for (int i = 0; i < vertices.Count; i++)
            {
                fields.Add(vertices[i]);
                fields.Add(bulges[i]);
            }
        }

        internal override void LoadFields(FieldList fields)
        {
            flag = (VdConstPlineFlag)fields.NextInt();
            FillMode = (VdConstFill)fields.NextInt();
            int count = fields.NextInt();
            for (int i = 0; i < count; i++)
            {
                vertices.Add(fields.NextPoint());
                bulges.Add(fields.NextDouble());
            }
        }
    }
}
