// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections.Generic;

namespace VDrawI5
{
    public class vdCircle : vdFigure
    {
        private double[] center = new double[3];
        private vdColor fillColor = new vdColor();

        public override string Type
        {
            get { return "VDCIRCLE"; }
        }

        public object CenterPoint
        {
            get { return Geometry.Copy(center); }
            set { center = Geometry.Point(value) ?? center; }
        }

        public double Radius { get; set; }

        public VdConstFill FillMode { get; set; }

        /// <summary>
        /// The colour of the fill; while it is ByLayer (unset) the fill takes the pen colour.
        /// </summary>
        public vdColor FillColor
        {
            get { return fillColor; }
        }

        internal override bool Closed
        {
            get { return true; }
        }

        internal override List<Segment> Segments()
        {
            return new List<Segment> { Segment.ArcSweep(center, Radius, 0, 2 * Math.PI, false) };
        }

        internal override bool SetRun(List<Segment> run)
        {
            if (run.Count != 1 || !run[0].Full)
            {
                return false;
            }
            center = Geometry.Copy(run[0].C);
            Radius = run[0].R;
            return true;
        }

        /// <summary>
        /// A part of a circle becomes an arc with the circle's properties.
        /// </summary>
        internal override vdFigure FromRun(List<Segment> run)
        {
            if (run.Count != 1 || !run[0].IsArc || run[0].Full)
            {
                return base.FromRun(run);
            }
            vdArc arc = new vdArc();
            arc.CopyProperties(this);
            arc.SetRun(run);
            return arc;
        }

        internal override void Transform(vdmatrix m)
        {
            center = m.Apply(center);
            Radius *= m.Factor;
        }

        internal override double Distance(double x, double y)
        {
            double d = Geometry.Distance(center, Geometry.Point(x, y));
            return FillMode != VdConstFill.vdcNoFill && d <= Radius ? 0 : Math.Abs(d - Radius);
        }

        internal override void Draw(vdRender r)
        {
            if (FillMode != VdConstFill.vdcNoFill)
            {
                double[] xy = new double[144];
                for (int i = 0; i < 72; i++)
                {
                    xy[2 * i] = center[0] + Radius * Math.Cos(i * Math.PI / 36);
                    xy[2 * i + 1] = center[1] + Radius * Math.Sin(i * Math.PI / 36);
                }
                bool own = fillColor.RGB >= 0 || fillColor.ColorIndex != 256;
                if (own)
                {
                    // Select_Pen reads values above 256 as RGB; the added bit keeps black (0) there.
                    r.Select_Pen(VdConstPen.VdPenSolid, fillColor.RGB >= 0 ? 0x1000000 | fillColor.RGB : fillColor.ColorIndex, 0);
                }
                r.FillPolygon(xy);
                if (own)
                {
                    r.SelectFigurePen(this);
                }
            }
            r.Drawcircle(center[0], center[1], center[2], Radius);
        }

        internal override void CloneParts()
        {
            vdColor color = new vdColor();
            color.ColorIndex = fillColor.ColorIndex;
            color.RGB = fillColor.RGB;
            fillColor = color;
        }

        internal override void SaveFields(FieldList fields)
        {
            fields.Add(center);
            fields.Add(Radius);
            fields.Add((int)FillMode);
            fields.Add(fillColor.ColorIndex);
            fields.Add(fillColor.RGB);
        }

        internal override void LoadFields(FieldList fields)
        {
            center = fields.NextPoint();
            Radius = fields.NextDouble();
            FillMode = (VdConstFill)fields.NextInt();
            fillColor.ColorIndex = (short)fields.NextInt();
            fillColor.RGB = fields.NextInt();
        }
    }
}
