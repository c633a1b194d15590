// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// An arc run counter-clockwise from StartAngle to EndAngle (radians).
    /// </summary>
    public class vdArc : vdFigure
    {
        private double[] center = new double[3];

        public override string Type
        {
            get { return "VDARC"; }
        }

        public object CenterPoint
        {
            get { return Geometry.Copy(center); }
            set { center = Geometry.Point(value) ?? center; }
        }

        public double Radius { get; set; }

        public double StartAngle { get; set; }

        public double EndAngle { get; set; }

        internal override bool Extendable
        {
            get { return true; }
        }

        internal override List<Segment> Segments()
        {
            return new List<Segment> { Segment.Arc(center, Radius, StartAngle, EndAngle) };
        }

        internal override bool SetRun(List<Segment> run)
        {
            if (run.Count != 1 || !run[0].IsArc)
            {
                return false;
            }
            Segment s = run[0];
            center = Geometry.Copy(s.C);
            Radius = s.R;
            StartAngle = s.Sa;
            EndAngle = Geometry.Normalize(s.Sa + s.Sweep);
            return true;
        }

        internal override void Transform(vdmatrix m)
        {
            center = m.Apply(center);
            Radius *= m.Factor;
            double start = m.MapAngle(StartAngle);
            double end = m.MapAngle(EndAngle);
            StartAngle = m.Mirrors ? end : start;
            EndAngle = m.Mirrors ? start : end;
        }

        internal override void SaveFields(FieldList fields)
        {
            fields.Add(center);
            fields.Add(Radius);
            fields.Add(StartAngle);
            fields.Add(EndAngle);
        }

        internal override void LoadFields(FieldList fields)
        {
            center = fields.NextPoint();
            Radius = fields.NextDouble();
            StartAngle = fields.NextDouble();
            EndAngle = fields.NextDouble();
        }
    }
}
