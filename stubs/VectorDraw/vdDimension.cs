// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace VDrawI5
{
    /// <summary>
    /// A dimension. Aligned and rotated ones measure DefPoint1 to DefPoint2 along the line
    /// through LinePosition; angular and arc length ones measure the angle at DefPoint1 from
    /// DefPoint3 to DefPoint4 (the side that holds LinePosition); radial ones run from the centre
    /// LinePosition to DefPoint1, diametric ones from DefPoint1 to LinePosition. An empty dimText
    /// shows the measured value.
    /// </summary>
    public class vdDimension : vdFigure
    {
        private double[] defPoint1;
        private double[] defPoint2;
        private double[] defPoint3;
        private double[] defPoint4;
        private double[] linePosition;
        private double[] textPosition;
        private vdXProperties xProperties = new vdXProperties();

        public vdDimension()
        {
            dimType = VdConstDimType.VdConstDimAligned;
            dimText = "";
        }

        public override string Type
        {
            get { return "VDDIMENSION"; }
        }

        public object DefPoint1
        {
            get { return Geometry.Copy(defPoint1); }
            set { defPoint1 = Geometry.Point(value); }
        }

        public object DefPoint2
        {
            get { return Geometry.Copy(defPoint2); }
            set { defPoint2 = Geometry.Point(value); }
        }

        public object DefPoint3
        {
            get { return Geometry.Copy(defPoint3); }
            set { defPoint3 = Geometry.Point(value); }
        }

        public object DefPoint4
        {
            get { return Geometry.Copy(defPoint4); }
            set { defPoint4 = Geometry.Point(value); }
        }

        public object LinePosition
        {
            get { return Geometry.Copy(linePosition); }
            set { linePosition = Geometry.Point(value); }
        }

        public object TextPosition
        {
            get { return Geometry.Copy(textPosition); }
            set { textPosition = Geometry.Point(value); }
        }

        /// <summary>
        /// The direction of a rotated dimension, in radians.
        /// </summary>
        public double Rotation { get; set; }

        public string dimText { get; set; }

        public VdConstDimType dimType { get; set; }

        public vdXProperties XProperties
        {
            get { return xProperties; }
        }

        internal string StyleName { get; set; }

        private bool IsAngular
        {
            get { return dimType == VdConstDimType.vdAngularDimension || dimType == VdConstDimType.vdDimArcLength || (int)dimType == 133; }
        }

        /// <summary>
        /// The measured value: a length, or the angle in degrees for angular and arc length
        /// dimensions.
        /// </summary>
        public double DimLength
        {
            get
            {
                if (IsAngular)
                {
                    double start;
                    return defPoint1 == null || defPoint3 == null || defPoint4 == null ? 0 : Sweep(out start) * 180 / Math.PI;
                }
                if (dimType == VdConstDimType.VDDIM_RADIAL || dimType == VdConstDimType.VDDIM_DIAMETRIC)
                {
                    return defPoint1 == null || linePosition == null ? 0 : Geometry.Distance(defPoint1, linePosition);
                }
                if (defPoint1 == null || defPoint2 == null)
                {
                    return 0;
                }
                if (dimType == VdConstDimType.vdRotatedDimension)
                {
                    return Math.Abs((defPoint2[0] - defPoint1[0]) * Math.Cos(Rotation) + (defPoint2[1] - defPoint1[1]) * Math.Sin(Rotation));
                }
                return Geometry.Distance(defPoint1, defPoint2);
            }
        }

        /// <summary>
        /// The angle at DefPoint1 from one arm to the other, counter-clockwise from start, on the
        /// side of LinePosition.
        /// </summary>
        private double Sweep(out double start)
        {
            start = Geometry.Angle(defPoint1, defPoint3);
            double sweep = Geometry.Normalize(Geometry.Angle(defPoint1, defPoint4) - start);
            if (linePosition != null && Geometry.Distance(defPoint1, linePosition) > Geometry.Epsilon
                && Geometry.Normalize(Geometry.Angle(defPoint1, linePosition) - start) > sweep)
            {
                start = Geometry.Angle(defPoint1, defPoint4);
                sweep = 2 * Math.PI - sweep;
            }
            return sweep;
        }

        private vdDimstyle Style
        {
            get { return Document == null ? null : Document.DimStyles.FindName(StyleName ?? Document.ActiveDimStyle); }
        }

        /// <summary>
        /// The shown text: dimText, or the measured value in the style's units and precision.
        /// </summary>
        private string Text
        {
            get
            {
                if (!string.IsNullOrEmpty(dimText))
                {
                    return dimText;
                }
                vdDimstyle style = Style;
                double linear = (style == null || style.LinearScaleFactor <= 0 ? 1 : style.LinearScaleFactor) * (style == null || style.ScaleFactor <= 0 ? 1 : style.ScaleFactor);
                string digits = "F" + (style == null ? 2 : Math.Max(0, style.DecimalPrecision));
                if (dimType == VdConstDimType.vdDimArcLength)
                {
                    double start;
                    double radius = (Geometry.Distance(defPoint1, defPoint3) + Geometry.Distance(defPoint1, defPoint4)) / 2;
                    return (Sweep(out start) * radius * linear).ToString(digits, CultureInfo.InvariantCulture);
                }
                if (IsAngular)
                {
                    return DimLength.ToString("F" + (style == null ? 0 : Math.Max(0, (int)style.DimAdec)), CultureInfo.InvariantCulture) + "°";
                }
                string value = (DimLength * linear).ToString(digits, CultureInfo.InvariantCulture);
                return dimType == VdConstDimType.VDDIM_RADIAL ? "R" + value : dimType == VdConstDimType.VDDIM_DIAMETRIC ? "Φ" + value : value;
            }
        }

        /// <summary>
        /// The lines, arcs, arrow outlines and text the dimension is drawn with.
        /// </summary>
        private class Picture
        {
            internal List<Segment> Strokes = new List<Segment>();
            internal List<double[]> Arrows = new List<double[]>();
            internal double[] TextAt;
            internal double TextRotation;
            internal VdConstHorJust Justify = VdConstHorJust.vdAlignCenter;
            internal string Text;
            internal double TextHeight;
        }

        private Picture Layout()
        {
            vdDimstyle style = Style;
            double arrow = style == null ? 2.5 : style.ArrowSize;
            double offset = style == null ? 0.625 : style.ExtLineDist1;
            double beyond = style == null ? 1.25 : style.ExtLineDist2;
            double gap = style == null ? 0.625 : style.TextDist;
            bool ticks = style != null && style.ArrowName == "VDDIM_DASH";
            Picture picture = new Picture();
            picture.Text = Text;
            picture.TextHeight = style == null ? 2.5 : style.TextHeight;
            if (IsAngular)
            {
                if (defPoint1 == null || defPoint3 == null || defPoint4 == null)
                {
                    return picture;
                }
                double start;
                double sweep = Sweep(out start);
                double radius = linePosition != null ? Geometry.Distance(defPoint1, linePosition)
                    : Math.Min(Geometry.Distance(defPoint1, defPoint3), Geometry.Distance(defPoint1, defPoint4));
                picture.Strokes.Add(Segment.ArcSweep(defPoint1, radius, start, sweep, false));
                foreach (double[] arm in new double[][] { defPoint3, defPoint4 })
                {
                    double length = Geometry.Distance(defPoint1, arm);
                    double angle = Geometry.Angle(defPoint1, arm);
                    if (radius > length + offset)
                    {
                        picture.Strokes.Add(Segment.Line(Geometry.Polar(defPoint1, angle, length + offset), Geometry.Polar(defPoint1, angle, radius + beyond)));
                    }
                }
                double end = start + sweep;
                AddArrow(picture, Geometry.Polar(defPoint1, start, radius), start - Math.PI / 2, arrow, ticks);
                AddArrow(picture, Geometry.Polar(defPoint1, end, radius), end + Math.PI / 2, arrow, ticks);
                double middle = start + sweep / 2;
                picture.TextAt = textPosition ?? Geometry.Polar(defPoint1, middle, radius + gap);
                picture.TextRotation = Readable(middle - Math.PI / 2);
            }
            else if (dimType == VdConstDimType.VDDIM_RADIAL || dimType == VdConstDimType.VDDIM_DIAMETRIC)
            {
                if (defPoint1 == null || linePosition == null)
                {
                    return picture;
                }
                bool radial = dimType == VdConstDimType.VDDIM_RADIAL;
                double[] text = textPosition ?? (radial ? defPoint1 : Geometry.Lerp(defPoint1, linePosition, 0.5));
                double[] from = radial ? linePosition : defPoint1;
                double[] to = radial ? defPoint1 : linePosition;
                picture.Strokes.Add(Segment.Line(from, to));
                if (radial && Geometry.Distance(linePosition, text) > Geometry.Distance(linePosition, defPoint1))
                {
                    picture.Strokes.Add(Segment.Line(defPoint1, text));
                }
                AddArrow(picture, to, Geometry.Angle(from, to), arrow, ticks);
                if (!radial)
                {
                    AddArrow(picture, from, Geometry.Angle(to, from), arrow, ticks);
                }
                picture.TextAt = text;
                picture.Justify = radial ? VdConstHorJust.vdAlignLeft : VdConstHorJust.vdAlignCenter;
            }
            else
            {
                if (defPoint1 == null || defPoint2 == null)
                {
                    return picture;
                }
                double direction = dimType == VdConstDimType.vdRotatedDimension || Geometry.Distance(defPoint1, defPoint2) < Geometry.Epsilon
                    ? Rotation : Geometry.Angle(defPoint1, defPoint2);
                double nx = -Math.Sin(direction), ny = Math.Cos(direction);
                double[] position = linePosition ?? defPoint1;
                double[][] feet = new double[2][];
                double[][] points = { defPoint1, defPoint2 };
                for (int i = 0; i < 2; i++)
                {
                    double[] p = points[i];
                    double across = (position[0] - p[0]) * nx + (position[1] - p[1]) * ny;
                    double side = across < 0 ? -1 : 1;
                    feet[i] = new double[] { p[0] + nx * across, p[1] + ny * across, p[2] };
                    if (Math.Abs(across) > offset)
                    {
                        picture.Strokes.Add(Segment.Line(new double[] { p[0] + nx * side * offset, p[1] + ny * side * offset, p[2] },
                            new double[] { feet[i][0] + nx * side * beyond, feet[i][1] + ny * side * beyond, p[2] }));
                    }
                }
                picture.Strokes.Add(Segment.Line(feet[0], feet[1]));
                double along = Geometry.Distance(feet[0], feet[1]) < Geometry.Epsilon ? direction : Geometry.Angle(feet[1], feet[0]);
                AddArrow(picture, feet[0], along, arrow, ticks);
                AddArrow(picture, feet[1], along + Math.PI, arrow, ticks);
                picture.TextRotation = Readable(direction);
                picture.TextAt = textPosition ?? Geometry.Polar(Geometry.Lerp(feet[0], feet[1], 0.5), picture.TextRotation + Math.PI / 2, gap);
            }
            return picture;
        }

        /// <summary>
        /// The angle turned by half a turn when text along it would read upside down.
        /// </summary>
        private static double Readable(double angle)
        {
            angle = Geometry.Normalize(angle);
            return angle > Math.PI / 2 + Geometry.Epsilon && angle <= 3 * Math.PI / 2 + Geometry.Epsilon ? Geometry.Normalize(angle + Math.PI) : angle;
        }

        /// <summary>
        /// An arrow whose tip is at tip, pointing in the direction angle: a filled triangle, or
        /// an oblique tick for VDDIM_DASH.
        /// </summary>
        private static void AddArrow(Picture picture, double[] tip, double angle, double size, bool tick)
        {
            if (tick)
            {
                picture.Strokes.Add(Segment.Line(Geometry.Polar(tip, angle + Math.PI / 4, size / 2), Geometry.Polar(tip, angle + Math.PI * 5 / 4, size / 2)));
                return;
            }
            double[] back = Geometry.Polar(tip, angle + Math.PI, size);
            double[] left = Geometry.Polar(back, angle + Math.PI / 2, size / 6);
            double[] right = Geometry.Polar(back, angle - Math.PI / 2, size / 6);
            picture.Arrows.Add(new double[] { tip[0], tip[1], left[0], left[1], right[0], right[1] });
        }

        private double[][] TextCorners(Picture picture)
        {
            return picture.TextAt == null ? null : Geometry.TextCorners(picture.Text, picture.TextAt, picture.TextHeight, picture.TextRotation,
                picture.Justify, VdConstVerJust.vdAlignBottom);
        }

        public override object Grips
        {
            get
            {
                List<double[]> points = new List<double[]>();
                foreach (double[] p in new double[][] { defPoint1, defPoint2, defPoint3, defPoint4, linePosition })
                {
                    if (p != null)
                    {
                        points.Add(p);
                    }
                }
                return Geometry.ToRows(points);
            }
        }

        internal override void Attach(vdDocument doc)
        {
            base.Attach(doc);
            if (StyleName == null)
            {
                StyleName = doc.ActiveDimStyle;
            }
        }

        internal override double[] Box()
        {
            Picture picture = Layout();
            List<double[]> points = Geometry.ExtremePoints(picture.Strokes);
            double[][] corners = TextCorners(picture);
            if (corners != null)
            {
                points.AddRange(corners);
            }
            return Geometry.Bounds(points);
        }

        /// <summary>
        /// Distance to the strokes and text; the measured points of a linear dimension count as
        /// part of it, so a pick there takes the dimension.
        /// </summary>
        internal override double Distance(double x, double y)
        {
            Picture picture = Layout();
            double[] p = Geometry.Point(x, y);
            double[][] corners = TextCorners(picture);
            double text = corners == null ? double.MaxValue : Geometry.PolygonDistance(corners, p);
            if (!IsAngular && dimType != VdConstDimType.VDDIM_RADIAL && dimType != VdConstDimType.VDDIM_DIAMETRIC)
            {
                foreach (double[] q in new double[][] { defPoint1, defPoint2 })
                {
                    text = q == null ? text : Math.Min(text, Geometry.Distance(q, p));
                }
            }
            return Math.Min(text, Geometry.SegmentsDistance(picture.Strokes, p));
        }

        internal override void Draw(vdRender r)
        {
            Picture picture = Layout();
            DrawSegments(r, picture.Strokes);
            foreach (double[] arrow in picture.Arrows)
            {
                r.FillPolygon(arrow);
            }
            if (picture.TextAt != null)
            {
                r.Drawtext(picture.Text, picture.TextAt[0], picture.TextAt[1], picture.TextAt[2], null, picture.TextHeight, picture.TextRotation,
                    picture.Justify, VdConstVerJust.vdAlignBottom);
            }
        }

        internal override void Transform(vdmatrix m)
        {
            defPoint1 = m.Apply(defPoint1);
            defPoint2 = m.Apply(defPoint2);
            defPoint3 = m.Apply(defPoint3);
            defPoint4 = m.Apply(defPoint4);
            linePosition = m.Apply(linePosition);
            textPosition = m.Apply(textPosition);
            Rotation = m.MapAngle(Rotation);
            if (m.Mirrors && IsAngular)
            {
                double[] arm = defPoint3;
                defPoint3 = defPoint4;
                defPoint4 = arm;
            }
        }

        internal override void CloneParts()
        {
            vdXProperties copy = new vdXProperties();
            foreach (vdXProperty property in xProperties.Items)
            {
                copy.AddXProperty(property.Name, property.PropertyType, property.Value);
            }
            xProperties = copy;
        }

        internal override void SaveFields(FieldList fields)
        {
            fields.Add((int)dimType);
            fields.Add(dimText);
            foreach (double[] p in new double[][] { defPoint1, defPoint2, defPoint3, defPoint4, linePosition, textPosition })
            {
                fields.Add(p);
            }
            fields.Add(Rotation);
            fields.Add(StyleName);
            fields.Add(xProperties.Items.Count);
            foreach (vdXProperty property in xProperties.Items)
            {
                fields.Add(property.Name);
                fields.Add(property.Value as string);
            }
        }

        internal override void LoadFields(FieldList fields)
        {
            dimType = (VdConstDimType)fields.NextInt();
            dimText = fields.Next();
            defPoint1 = fields.NextPoint();
            defPoint2 = fields.NextPoint();
            defPoint3 = fields.NextPoint();
            defPoint4 = fields.NextPoint();
            linePosition = fields.NextPoint();
            textPosition = fields.NextPoint();
            Rotation = fields.NextDouble();
            StyleName = fields.Next();
            int count = fields.NextInt();
            for (int i = 0; i < count; i++)
            {
                string name = fields.Next();
                xProperties.AddXProperty(name, VdConstXPropType.vdString, fields.Next());
            }
        }
    }
}
