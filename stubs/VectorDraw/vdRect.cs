// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// A rectangle from the insertion corner over Width along its direction and Height across
    /// it; both may be negative.
    /// </summary>
    public class vdRect : vdFigure
    {
        private double[] insertion = new double[3];
        private double rotation;

        public override string Type
        {
            get { return "VDRECT"; }
        }

        public object InsertionPoint
        {
            set { insertion = Geometry.Point(value) ?? insertion; }
        }

        public double Width { get; set; }

        public double Height { get; set; }

        internal override bool Closed
        {
            get { return true; }
        }

        private double[][] Corners()
        {
            double cos = Math.Cos(rotation), sin = Math.Sin(rotation);
            double[] xs = { 0, Width, Width, 0 };
            double[] ys = { 0, 0, Height, Height };
            double[][] corners = new double[4][];
            for (int i = 0; i < 4; i++)
            {
                corners[i] = new double[] { insertion[0] + xs[i] * cos - ys[i] * sin, insertion[1] + xs[i] * sin + ys[i] * cos, insertion[2] };
            }
            return corners;
        }

        internal override List<Segment> Segments()
        {
            double[][] corners = Corners();
            List<Segment> segments = new List<Segment>();
            for (int i = 0; i < 4; i++)
            {
                segments.Add(Segment.Line(corners[i], corners[(i + 1) % 4]));
            }
            return segments;
        }

        /// <summary>
        /// Replaces the rectangle by its four sides.
        /// </summary>
        public override object Explode(bool b)
        {
            return CurveEdit.Explode(this);
        }

        internal override void Transform(vdmatrix m)
        {
            insertion = m.Apply(insertion);
            rotation = m.MapAngle(rotation);
            Width *= m.Factor;
            Height *= m.Mirrors ? -m.Factor : m.Factor;
        }

        internal override void SaveFields(FieldList fields)
        {
            fields.Add(insertion);
            fields.Add(Width);
            fields.Add(Height);
            fields.Add(rotation);
        }

        internal override void LoadFields(FieldList fields)
        {
            insertion = fields.NextPoint();
            Width = fields.NextDouble();
            Height = fields.NextDouble();
            rotation = fields.NextDouble();
        }
    }
}
