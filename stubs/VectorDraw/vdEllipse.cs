// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// An ellipse with half axes MajorLength (along its direction) and MinorLength, worked on
    /// as 72 chords.
    /// </summary>
    public class vdEllipse : vdFigure
    {
        private double[] center = new double[3];
        private double rotation;

        public override string Type
        {
            get { return "VDELLIPSE"; }
        }

        public object CenterPoint
        {
            set { center = Geometry.Point(value) ?? center; }
        }

        public double MajorLength { get; set; }

        public double MinorLength { get; set; }

        internal override bool Closed
        {
            get { return true; }
        }

        internal override List<Segment> Segments()
        {
            double cos = Math.Cos(rotation), sin = Math.Sin(rotation);
            double[][] points = new double[72][];
            for (int i = 0; i < 72; i++)
            {
                double x = MajorLength * Math.Cos(i * Math.PI / 36), y = MinorLength * Math.Sin(i * Math.PI / 36);
                points[i] = new double[] { center[0] + x * cos - y * sin, center[1] + x * sin + y * cos, center[2] };
            }
            List<Segment> segments = new List<Segment>();
            for (int i = 0; i < 72; i++)
            {
                segments.Add(Segment.Line(points[i], points[(i + 1) % 72]));
            }
            return segments;
        }

        internal override void Transform(vdmatrix m)
        {
            center = m.Apply(center);
            rotation = m.MapAngle(rotation);
            MajorLength *= m.Factor;
            MinorLength *= m.Factor;
        }

        internal override void SaveFields(FieldList fields)
        {
            fields.Add(center);
            fields.Add(MajorLength);
            fields.Add(MinorLength);
            fields.Add(rotation);
        }

        internal override void LoadFields(FieldList fields)
        {
            center = fields.NextPoint();
            MajorLength = fields.NextDouble();
            MinorLength = fields.NextDouble();
            rotation = fields.NextDouble();
        }
    }
}
