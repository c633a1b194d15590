// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// An attribute: in a drawing or block it shows its tag; held by an insert it shows its value.
    /// Rotation is in degrees.
    /// </summary>
    public class vdAttrib : vdFigure
    {
        private double[] insertion = new double[3];

        public vdAttrib()
        {
            Height = 1;
            HorJustify = VdConstHorJust.vdAlignLeft;
            VerJustify = VdConstVerJust.VdvjBaseline;
        }

        public override string Type
        {
            get { return "VDATTRIB"; }
        }

        public string TagString { get; set; }

        public string PromptString { get; set; }

        public string ValueString { get; set; }

        public VdConstHorJust HorJustify { get; set; }

        public VdConstVerJust VerJustify { get; set; }

        public string StyleName { get; set; }

        public double Rotation { get; set; }

        internal bool Invisible { get; set; }

        internal double Height { get; set; }

        internal double[] Insertion
        {
            get { return Geometry.Copy(insertion); }
            set { insertion = Geometry.Point(value) ?? insertion; }
        }

        /// <summary>
        /// True while an insert holds it, so that the value is shown.
        /// </summary>
        internal bool ShowsValue { get; set; }

        private string Shown
        {
            get { return ShowsValue ? ValueString : TagString; }
        }

        private double[][] Corners()
        {
            return Geometry.TextCorners(Shown, insertion, Height, Rotation * Math.PI / 180, HorJustify, VerJustify);
        }

        public override object Grips
        {
            get { return Geometry.ToRows(new List<double[]> { insertion }); }
        }

        internal override void Attach(vdDocument doc)
        {
            base.Attach(doc);
            if (StyleName == null)
            {
                StyleName = doc.ActiveTextStyle;
            }
        }

        internal override double[] Box()
        {
            return Geometry.Bounds(Corners());
        }

        internal override double Distance(double x, double y)
        {
            return Geometry.PolygonDistance(Corners(), Geometry.Point(x, y));
        }

        internal override void Draw(vdRender r)
        {
            if (!(Invisible && ShowsValue))
            {
                r.Drawtext(Shown, insertion[0], insertion[1], insertion[2], Document == null ? null : Document.TextStyles.FindName(StyleName),
                    Height, Rotation * Math.PI / 180, HorJustify, VerJustify);
            }
        }

        internal override void Transform(vdmatrix m)
        {
            insertion = m.Apply(insertion);
            Height *= m.Factor;
            Rotation = vdText.MapRotation(m, Rotation * Math.PI / 180) * 180 / Math.PI;
        }

        internal override void SaveFields(FieldList fields)
        {
            fields.Add(TagString);
            fields.Add(PromptString);
            fields.Add(ValueString);
            fields.Add(insertion);
            fields.Add(Height);
            fields.Add(Rotation);
            fields.Add((int)HorJustify);
            fields.Add((int)VerJustify);
            fields.Add(StyleName);
            fields.Add(Invisible ? 1 : 0);
            fields.Add(ShowsValue ? 1 : 0);
        }

        internal override void LoadFields(FieldList fields)
        {
            TagString = fields.Next();
            PromptString = fields.Next();
            ValueString = fields.Next();
            insertion = fields.NextPoint();
            Height = fields.NextDouble();
            Rotation = fields.NextDouble();
            HorJustify = (VdConstHorJust)fields.NextInt();
            VerJustify = (VdConstVerJust)fields.NextInt();
            StyleName = fields.Next();
            Invisible = fields.NextInt() != 0;
            ShowsValue = fields.NextInt() != 0;
        }
    }
}
