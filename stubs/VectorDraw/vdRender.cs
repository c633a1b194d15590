// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace VDrawI5
{
    /// <summary>
    /// Draws in world coordinates (y up) on a Graphics: the painter of the control, the printer,
    /// and the render handed to CommandActionDraw for previews.
    /// </summary>
    public class vdRender
    {
        private Graphics graphics;
        private double centerX;
        private double centerY;
        private double scale;
        private float halfWidth;
        private float halfHeight;
        private vdDocument document;
        private Color foreColor;
        private Color penColor;
        private float penWidth = 1;
        private float[] dashPattern;

        /// <summary>
        /// A render that shows the world point (cx, cy) at the middle of a width by height area,
        /// at scale device units per drawing unit. Colour 7 is drawn in foreColor.
        /// </summary>
        internal vdRender(Graphics g, vdDocument doc, double cx, double cy, double scale, float width, float height, Color foreColor)
        {
            graphics = g;
            document = doc;
            centerX = cx;
            centerY = cy;
            this.scale = scale;
            halfWidth = width / 2;
            halfHeight = height / 2;
            this.foreColor = foreColor;
            penColor = foreColor;
        }

        /// <summary>
        /// The colour of an ACI index (1 to 255); 0, 7 and 256 give the foreground colour.
        /// </summary>
        internal static Color AciColor(int index, Color foreColor)
        {
            if (index <= 0 || index == 7 || index >= 256)
            {
                return foreColor;
            }
            int[] basic = { 0, 0xFF0000, 0xFFFF00, 0x00FF00, 0x00FFFF, 0x0000FF, 0xFF00FF, 0xFFFFFF, 0x808080, 0xC0C0C0 };
            if (index < 10)
            {
                return Color.FromArgb(255, Color.FromArgb(basic[index]));
            }
            if (index >= 250)
            {
                int grey = 51 + (index - 250) * 204 / 5;
                return Color.FromArgb(grey, grey, grey);
            }
            // 10 to 249: 24 hues of 15 degrees, each in five shades, full and half saturated.
            double hue = (index / 10 - 1) * 15.0;
            double[] values = { 1.0, 0.8, 0.6, 0.5, 0.3 };
            double value = values[(index % 10) / 2];
            double saturation = index % 2 == 0 ? 1.0 : 0.5;
            double[] rgb = new double[3];
            for (int i = 0; i < 3; i++)
            {
                double k = (5 - 2 * i + hue / 60) % 6;
                double f = 1 - Math.Max(0, Math.Min(Math.Min(k, 4 - k), 1));
                rgb[i] = value * (1 - saturation * (1 - f));
            }
            return Color.FromArgb((int)(rgb[0] * 255), (int)(rgb[1] * 255), (int)(rgb[2] * 255));
        }

        /// <summary>
        /// Sets the pen of the following calls: a built-in pen or document line type, a colour as
        /// ACI index (or RGB above 256), and a width in device units (0 is the thinnest).
        /// </summary>
        public void Select_Pen(VdConstPen pen, int color, double width)
        {
            penColor = color > 256 ? Color.FromArgb(255, Color.FromArgb(color)) : AciColor(color, foreColor);
            penWidth = (float)Math.Max(1, width);
            dashPattern = DashPattern(pen);
        }

        /// <summary>
        /// Sets the pen from a figure: its colour (ByLayer takes the layer's), pen style, line
        /// weight, and the highlight colour when it is highlighted.
        /// </summary>
        internal void SelectFigurePen(vdFigure fig)
        {
            vdLayer layer = document == null ? null : document.Layers.FindName(fig.LayerName);
            vdColor color = fig.PenColor;
            if (color == null || color.ColorIndex == 256)
            {
                color = layer == null ? null : layer.PenColor;
            }
            penColor = color == null ? foreColor : color.ToColor(foreColor);
            if (fig.HighLight != VdConstHighLight.vdhlOff)
            {
                penColor = Color.FromArgb(0, 160, 255);
            }
            VdConstPen pen = fig.PenStyle;
            if (pen == VdConstPen.VdPenByLayer)
            {
                pen = layer == null ? VdConstPen.VdPenSolid : layer.PenStyle;
            }
            dashPattern = DashPattern(pen);
            // Weights are hundredths of a millimetre, shown at 96 dots an inch.
            double weight = fig.PenWidth > 0 ? fig.PenWidth * 100 : (int)fig.LineWeight;
            penWidth = (float)Math.Max(1, Math.Min(10, weight / 100 * 96 / 25.4));
        }

        private float[] DashPattern(VdConstPen pen)
        {
            int index = (int)pen;
            switch (index)
            {
                case 1:
                    return new float[] { 8, 4 };
                case 2:
                    return new float[] { 1, 3 };
                case 3:
                    return new float[] { 8, 3, 1, 3 };
                case 4:
                    return new float[] { 8, 3, 1, 3, 1, 3 };
            }
            if (document != null && index >= 100 && index < 100 + document.LineTypes.Count)
            {
                return document.LineTypes[index - 100].Pattern;
            }
            return null;
        }

        private Pen MakePen()
        {
            Pen pen = new Pen(penColor, penWidth);
            if (dashPattern != null)
            {
                pen.DashPattern = dashPattern;
            }
            return pen;
        }

        private PointF ToDevice(double x, double y)
        {
            return new PointF((float)(halfWidth + (x - centerX) * scale), (float)(halfHeight - (y - centerY) * scale));
        }

        /// <summary>
        /// Draws a figure with the current pen.
        /// </summary>
        public void DrawEntity(vdFigure f)
        {
            f.Draw(this);
        }

        /// <summary>
        /// Draws the arc from startAng to endAng counter-clockwise (radians); equal angles draw the
        /// full circle.
        /// </summary>
        public void Drawarc(double x, double y, double z, double r, double sa, double ea)
        {
            double sweep = (ea - sa) * 180 / Math.PI % 360;
            if (sweep <= 0)
            {
                sweep += 360;
            }
            float size = (float)(2 * r * scale);
            if (size < 0.5 || size > 1e6)
            {
                return;
            }
            PointF corner = ToDevice(x - r, y + r);
            using (Pen pen = MakePen())
            {
                graphics.DrawArc(pen, corner.X, corner.Y, size, size, (float)(-ea * 180 / Math.PI), (float)sweep);
            }
        }

        public void Drawcircle(double x, double y, double z, double r)
        {
            Drawarc(x, y, z, r, 0, 0);
        }

        public void Drawline(double x1, double y1, double z1, double x2, double y2, double z2, double w)
        {
            using (Pen pen = MakePen())
            {
                graphics.DrawLine(pen, ToDevice(x1, y1), ToDevice(x2, y2));
            }
        }

        /// <summary>
        /// Draws the points as connected segments; flag 1 closes the outline.
        /// </summary>
        public void Drawpolyline(vdxyzlist l, int f)
        {
            double[][] points = l.ToArray();
            if (points.Length < 2)
            {
                return;
            }
            PointF[] device = new PointF[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                device[i] = ToDevice(points[i][0], points[i][1]);
            }
            using (Pen pen = MakePen())
            {
                if (f == 1)
                {
                    graphics.DrawPolygon(pen, device);
                }
                else
                {
                    graphics.DrawLines(pen, device);
                }
            }
        }

        /// <summary>
        /// Draws text of height h (drawing units, the height of a capital) at (x, y), rotated by rot
        /// radians and placed by the justifications.
        /// </summary>
        public void Drawtext(string s, double x, double y, double z, vdTextstyle st, double h, double rot, VdConstHorJust hj, VdConstVerJust vj)
        {
            float capHeight = (float)(h * scale);
            if (string.IsNullOrEmpty(s) || capHeight < 1 || capHeight > 5000)
            {
                return;
            }
            FontFamily family = FontFamily.GenericSansSerif;
            float emSize = capHeight / 0.72f;
            float ascent = emSize * family.GetCellAscent(FontStyle.Regular) / family.GetEmHeight(FontStyle.Regular);
            using (Font font = new Font(family, emSize, GraphicsUnit.Pixel))
            using (Brush brush = new SolidBrush(penColor))
            {
                float width = graphics.MeasureString(s, font, PointF.Empty, StringFormat.GenericTypographic).Width;
                float left = hj == VdConstHorJust.vdAlignCenter ? -width / 2 : hj == VdConstHorJust.vdAlignRight ? -width : 0;
                float baseline = vj == VdConstVerJust.vdAlignMiddle ? capHeight / 2 : vj == VdConstVerJust.vdAlignTop ? capHeight : 0;
                PointF origin = ToDevice(x, y);
                GraphicsState state = graphics.Save();
                graphics.TranslateTransform(origin.X, origin.Y);
                graphics.RotateTransform((float)(-rot * 180 / Math.PI));
                graphics.DrawString(s, font, brush, left, baseline - ascent, StringFormat.GenericTypographic);
                graphics.Restore(state);
            }
        }

        /// <summary>
        /// Fills the polygon x0,y0,x1,y1,... in the pen colour.
        /// </summary>
        internal void FillPolygon(double[] xy)
        {
            PointF[] device = new PointF[xy.Length / 2];
            for (int i = 0; i < device.Length; i++)
            {
                device[i] = ToDevice(xy[2 * i], xy[2 * i + 1]);
            }
            if (device.Length < 3)
            {
                return;
            }
            using (Brush brush = new SolidBrush(penColor))
            {
                graphics.FillPolygon(brush, device);
            }
        }
    }
}
