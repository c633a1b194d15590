// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AxVDrawLib5;

namespace VDrawI5
{
    /// <summary>
    /// The blocking input waits, the small pickers and the geometry helpers. Points are
    /// double[3]; a missing z counts as 0. Angles are radians.
    /// </summary>
    public class vdUtility
    {
        private AxVDraw owner;

        internal vdUtility(AxVDraw owner)
        {
            this.owner = owner;
        }

        internal static double Distance(double[] a, double[] b)
        {
            return Math.Sqrt((b[0] - a[0]) * (b[0] - a[0]) + (b[1] - a[1]) * (b[1] - a[1]) + (b[2] - a[2]) * (b[2] - a[2]));
        }

        /// <summary>
        /// Waits for a point; null on Enter, Esc or Cancel.
        /// </summary>
        public object GetPoint()
        {
            return owner.Wait(new InputWait(InputWait.Point, null));
        }

        /// <summary>
        /// Waits for a point with a rubber-band line from p; a typed number is the distance along
        /// the line to the cursor.
        /// </summary>
        public object GetLine(object p)
        {
            return owner.Wait(new InputWait(InputWait.Line, Geometry.Point(p)));
        }

        /// <summary>
        /// Waits for the opposite corner of a rubber-band rectangle from p.
        /// </summary>
        public object GetCorner(object p)
        {
            return owner.Wait(new InputWait(InputWait.Corner, Geometry.Point(p)));
        }

        /// <summary>
        /// Waits for a distance from p, typed or picked; a boxed double or null.
        /// </summary>
        public object GetDist(object p)
        {
            return owner.Wait(new InputWait(InputWait.Distance, Geometry.Point(p)));
        }

        /// <summary>
        /// Waits for an angle from p, typed in degrees or picked; a boxed double in radians or
        /// null.
        /// </summary>
        public object GetAngle(object p)
        {
            return owner.Wait(new InputWait(InputWait.Angle, Geometry.Point(p)));
        }

        /// <summary>
        /// Waits until an entity is picked and returns it with its pick point in p; null when
        /// cancelled.
        /// </summary>
        public vdFigure GetEntity(ref object p)
        {
            InputWait wait = new InputWait(InputWait.Entity, null);
            vdFigure fig = owner.Wait(wait) as vdFigure;
            if (fig != null)
            {
                p = wait.PickPoint;
            }
            return fig;
        }

        public bool GetReal(ref double v)
        {
            return GetValue(InputWait.Real, ref v);
        }

        public bool GetInt(ref int v)
        {
            return GetValue(InputWait.Integer, ref v);
        }

        /// <summary>
        /// Waits for a typed value of that kind into v; false, with v kept, when cancelled.
        /// </summary>
        private bool GetValue<T>(string kind, ref T v)
        {
            object value = owner.Wait(new InputWait(kind, null));
            if (value == null)
            {
                return false;
            }
            v = (T)value;
            return true;
        }

        /// <summary>
        /// Waits for a typed line; on cancel s becomes null and false is returned.
        /// </summary>
        public bool GetString(ref string s)
        {
            s = owner.Wait(new InputWait(InputWait.Text, null)) as string;
            return s != null;
        }

        /// <summary>
        /// Shows a modal list and returns the chosen index, or -1 when cancelled.
        /// </summary>
        internal static int PickFromList(string title, List<string> items, int selected)
        {
            using (Form form = new Form())
            using (ListBox list = new ListBox())
            using (Button ok = new Button())
            using (Button cancel = new Button())
            {
                form.Text = title;
                form.ClientSize = new System.Drawing.Size(260, 320);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                list.SetBounds(8, 8, 244, 268);
                list.Items.AddRange(items.ToArray());
                list.SelectedIndex = selected >= 0 && selected < items.Count ? selected : 0;
                list.DoubleClick += delegate { form.DialogResult = DialogResult.OK; };
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.SetBounds(96, 286, 75, 26);
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.SetBounds(177, 286, 75, 26);
                form.Controls.AddRange(new Control[] { list, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK ? list.SelectedIndex : -1;
            }
        }

        /// <summary>
        /// Picks a colour: ByLayer (256), ByBlock (0) or ACI 1 to 255. Returns a new vdColor, or
        /// the current one when cancelled.
        /// </summary>
        public vdColor GetColorDlgEx(int a, int b, vdColor c, string s)
        {
            string[] names = { "ByBlock", "Red", "Yellow", "Green", "Cyan", "Blue", "Magenta", "White" };
            List<string> items = new List<string> { "ByLayer" };
            for (int i = 0; i < 256; i++)
            {
                items.Add(i < names.Length ? names[i] : "Color " + i);
            }
            int index = PickFromList("Select Color", items, c.ColorIndex == 256 ? 0 : c.ColorIndex + 1);
            if (index < 0)
            {
                return c;
            }
            vdColor color = new vdColor();
            color.ColorIndex = (short)(index == 0 ? 256 : index - 1);
            return color;
        }

        /// <summary>
        /// Picks a pen: ByLayer, ByBlock, the five built-in pens or a document line type (100 +
        /// i). Returns the current pen when cancelled.
        /// </summary>
        public int GetLineTypeDlg(int a, bool b)
        {
            List<int> pens = new List<int> { (int)VdConstPen.VdPenByLayer, (int)VdConstPen.vdPenByBlock, 0, 1, 2, 3, 4 };
            List<string> items = new List<string> { "ByLayer", "ByBlock", "Continuous", "Dash", "Dot", "DashDot", "DashDotDot" };
            vdLineTypes lineTypes = owner.ActiveDocument.LineTypes;
            for (int i = 0; i < lineTypes.Count; i++)
            {
                pens.Add(100 + i);
                items.Add(lineTypes[i].Comments);
            }
            int index = PickFromList("Select Linetype", items, pens.IndexOf(a));
            return index < 0 ? a : pens[index];
        }

        /// <summary>
        /// Picks a line weight in hundredths of a millimetre (-1 is the default). Returns w when
        /// cancelled.
        /// </summary>
        public VdConstLineWeight GetLineWeightDlg(VdConstLineWeight w)
        {
            int[] weights = { -1, 0, 5, 9, 13, 15, 18, 20, 25, 30, 35, 40, 50, 53, 60, 70, 80, 90, 100, 106, 120, 140, 158, 200, 211 };
            List<string> items = new List<string>();
            foreach (int weight in weights)
            {
                items.Add(weight < 0 ? "Default" : (weight / 100.0).ToString("0.00") + " mm");
            }
            int index = PickFromList("Select Lineweight", items, Array.IndexOf(weights, (int)w));
            return index < 0 ? w : (VdConstLineWeight)weights[index];
        }

        /// <summary>
        /// The angle of the direction from a to b, in [0, 2π).
        /// </summary>
        public double geomAngle(object a, object b)
        {
            double[] p = Geometry.Point(a);
            double[] q = Geometry.Point(b);
            return Geometry.Normalize(Math.Atan2(q[1] - p[1], q[0] - p[0]));
        }

        public double geomDistance(object a, object b)
        {
            return Distance(Geometry.Point(a), Geometry.Point(b));
        }

        public object geomPolar(object p, double a, double d)
        {
            double[] point = Geometry.Point(p);
            return new double[] { point[0] + d * Math.Cos(a), point[1] + d * Math.Sin(a), point[2] };
        }

        /// <summary>
        /// Where the unbounded lines a1-a2 and b1-b2 meet, or null when they are parallel.
        /// </summary>
        public object geomInters(short m, object a1, object a2, object b1, object b2)
        {
            double[] p = Geometry.Point(a1);
            double[] p2 = Geometry.Point(a2);
            double[] q = Geometry.Point(b1);
            double[] q2 = Geometry.Point(b2);
            double dx1 = p2[0] - p[0], dy1 = p2[1] - p[1], dx2 = q2[0] - q[0], dy2 = q2[1] - q[1];
            double cross = dx1 * dy2 - dy1 * dx2;
            if (Math.Abs(cross) <= 1e-12 * Math.Sqrt((dx1 * dx1 + dy1 * dy1) * (dx2 * dx2 + dy2 * dy2)))
            {
                return null;
            }
            double t = ((q[0] - p[0]) * dy2 - (q[1] - p[1]) * dx2) / cross;
            return new double[] { p[0] + t * dx1, p[1] + t * dy1, p[2] };
        }

        /// <summary>
        /// The centre of the circle through three points; false when they are collinear.
        /// </summary>
        public bool geom3PointCenter(object a, object b, object c, ref object r)
        {
            double[] p = Geometry.Point(a);
            double[] q = Geometry.Point(b);
            double[] s = Geometry.Point(c);
            double d = 2 * (p[0] * (q[1] - s[1]) + q[0] * (s[1] - p[1]) + s[0] * (p[1] - q[1]));
            if (Math.Abs(d) < 1e-12)
            {
                return false;
            }
            double p2 = p[0] * p[0] + p[1] * p[1], q2 = q[0] * q[0] + q[1] * q[1], s2 = s[0] * s[0] + s[1] * s[1];
            r = new double[]
            {
                (p2 * (q[1] - s[1]) + q2 * (s[1] - p[1]) + s2 * (p[1] - q[1])) / d,
                (p2 * (s[0] - q[0]) + q2 * (p[0] - s[0]) + s2 * (q[0] - p[0])) / d,
                p[2]
            };
            return true;
        }

        /// <summary>
        /// The angle brought into [0, 2π).
        /// </summary>
        public double geomFixAngle(double a)
        {
            return Geometry.Normalize(a);
        }

        public double geomDegreesToRad(double d)
        {
            return d * Math.PI / 180;
        }

        public double geomRadToDegrees(double r)
        {
            return r * 180 / Math.PI;
        }
    }
}
