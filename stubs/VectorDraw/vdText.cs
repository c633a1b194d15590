// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// One line of text. Without an alignment point it is placed at the insertion point; with
    /// one, left text starts at the insertion point, right text ends at the alignment point and
    /// centred, aligned or fitted text is centred between the two.
    /// </summary>
    public class vdText : vdFigure
    {
        private double[] insertion = new double[3];
        private double[] alignment;

        public vdText()
        {
            Height = 1;
            TextString = "";
            HorJustify = VdConstHorJust.vdAlignLeft;
            VerJustify = VdConstVerJust.VdvjBaseline;
        }

        public override string Type
        {
            get { return "VDTEXT"; }
        }

        public string TextString { get; set; }

        public object InsertionPoint
        {
            get { return Geometry.Copy(insertion); }
            set { insertion = Geometry.Point(value) ?? insertion; }
        }

        public object AlignmentPoint
        {
            set { alignment = Geometry.Point(value); }
        }

        public double Height { get; set; }

        /// <summary>
        /// The direction of the baseline in radians.
        /// </summary>
        public double Rotation { get; set; }

        public VdConstHorJust HorJustify { get; set; }

        public VdConstVerJust VerJustify { get; set; }

        public string StyleName { get; set; }

        /// <summary>
        /// The four corners (lower-left, lower-right, upper-right, upper-left) as double[12].
        /// </summary>
        public object GetTextBox()
        {
            double[] box = new double[12];
            double[][] corners = Corners();
            for (int i = 0; i < 4; i++)
            {
                Array.Copy(corners[i], 0, box, 3 * i, 3);
            }
            return box;
        }

        /// <summary>
        /// Where and how the text is drawn: the anchor, the baseline direction and the plain
        /// horizontal justification at the anchor.
        /// </summary>
        private double[] Anchor(out double rotation, out VdConstHorJust justify)
        {
            rotation = Rotation;
            justify = HorJustify == VdConstHorJust.vdAlignAlign || HorJustify == VdConstHorJust.vdAlignFit ? VdConstHorJust.vdAlignCenter : HorJustify;
            if (alignment == null || justify == VdConstHorJust.vdAlignLeft)
            {
                return insertion;
            }
            if (justify == VdConstHorJust.vdAlignRight)
            {
                return alignment;
            }
            if (HorJustify != justify)
            {
                rotation = Geometry.Angle(insertion, alignment);
            }
            return Geometry.Lerp(insertion, alignment, 0.5);
        }

        private double[][] Corners()
        {
            double rotation;
            VdConstHorJust justify;
            double[] anchor = Anchor(out rotation, out justify);
            return Geometry.TextCorners(TextString, anchor, Height, rotation, justify, VerJustify);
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
            double rotation;
            VdConstHorJust justify;
            double[] anchor = Anchor(out rotation, out justify);
            r.Drawtext(TextString, anchor[0], anchor[1], anchor[2], Document == null ? null : Document.TextStyles.FindName(StyleName), Height, rotation, justify, VerJustify);
        }

        /// <summary>
        /// The baseline direction after the transform; mirrored text is turned to stay readable.
        /// </summary>
        internal static double MapRotation(vdmatrix m, double rotation)
        {
            double mapped = m.MapAngle(rotation);
            return m.Mirrors && Math.Cos(mapped) < -Geometry.Epsilon ? Geometry.Normalize(mapped + Math.PI) : mapped;
        }

        internal override void Transform(vdmatrix m)
        {
            double mapped = m.MapAngle(Rotation);
            insertion = m.Apply(insertion);
            alignment = m.Apply(alignment);
            Height *= m.Factor;
            Rotation = MapRotation(m, Rotation);
            if (m.Mirrors)
            {
                MirrorJustify(Math.Cos(Rotation - mapped) < 0);
            }
        }

        /// <summary>
        /// Keeps mirrored text in the mirror image of its box: text turned to stay readable swaps
        /// left and right (and its two points), other mirrored text swaps bottom and top.
        /// </summary>
        private void MirrorJustify(bool bTurned)
        {
            if (!bTurned)
            {
                VerJustify = VerJustify == VdConstVerJust.vdAlignBottom ? VdConstVerJust.vdAlignTop : VerJustify == VdConstVerJust.vdAlignTop ? VdConstVerJust.vdAlignBottom : VerJustify;
            }
            else if (HorJustify == VdConstHorJust.vdAlignLeft || HorJustify == VdConstHorJust.vdAlignRight)
            {
                HorJustify = HorJustify == VdConstHorJust.vdAlignLeft ? VdConstHorJust.vdAlignRight : VdConstHorJust.vdAlignLeft;
                if (alignment != null)
                {
                    double[] point = insertion;
                    insertion = alignment;
                    alignment = point;
                }
            }
        }

        internal override void SaveFields(FieldList fields)
        {
            fields.Add(TextString);
            fields.Add(insertion);
            fields.Add(alignment);
            fields.Add(Height);
            fields.Add(Rotation);
            fields.Add((int)HorJustify);
            fields.Add((int)VerJustify);
            fields.Add(StyleName);
        }

        internal override void LoadFields(FieldList fields)
        {
            TextString = fields.Next();
            insertion = fields.NextPoint();
            alignment = fields.NextPoint();
            Height = fields.NextDouble();
            Rotation = fields.NextDouble();
            HorJustify = (VdConstHorJust)fields.NextInt();
            VerJustify = (VdConstVerJust)fields.NextInt();
            StyleName = fields.Next();
        }
    }
}
