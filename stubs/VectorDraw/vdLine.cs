// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System.Collections.Generic;

namespace VDrawI5
{
    public class vdLine : vdFigure
    {
        private double[] start = new double[3];
        private double[] end = new double[3];

        public override string Type
        {
            get { return "VDLINE"; }
        }

        public object StartPoint
        {
            get { return Geometry.Copy(start); }
            set { start = Geometry.Point(value) ?? start; }
        }

        public object EndPoint
        {
            get { return Geometry.Copy(end); }
            set { end = Geometry.Point(value) ?? end; }
        }

        internal override bool Extendable
        {
            get { return true; }
        }

        internal override List<Segment> Segments()
        {
            return new List<Segment> { Segment.Line(start, end) };
        }

        internal override bool SetRun(List<Segment> run)
        {
            if (run.Count != 1 || run[0].IsArc)
            {
                return false;
            }
            start = Geometry.Copy(run[0].P);
            end = Geometry.Copy(run[0].Q);
            return true;
        }

        internal override void Transform(vdmatrix m)
        {
            start = m.Apply(start);
            end = m.Apply(end);
        }

        internal override void SaveFields(FieldList fields)
        {
            fields.Add(start);
            fields.Add(end);
        }

        internal override void LoadFields(FieldList fields)
        {
            start = fields.NextPoint();
            end = fields.NextPoint();
        }
    }
}
