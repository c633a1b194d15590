// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;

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

        /// <summary>
        /// An unattached text of what it shows, with its properties; it gives the attribute's
        /// box, grip and drawing.
        /// </summary>
        internal vdText ToText()
        {
            vdText text = new vdText();
            text.CopyProperties(this);
            text.TextString = Shown;
            text.InsertionPoint = insertion;
            text.Height = Height;
            text.Rotation = Rotation * Math.PI / 180;
            text.HorJustify = HorJustify;
            text.VerJustify = VerJustify;
            text.StyleName = StyleName;
            return text;
        }

        public override object Grips
        {
            get { return ToText().Grips; }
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
            return ToText().Box();
        }

        internal override double Distance(double x, double y)
        {
            return ToText().Distance(x, y);
        }

        internal override void Draw(vdRender r)
        {
            if (!(Invisible && ShowsValue))
            {
                ToText().Draw(r);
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
