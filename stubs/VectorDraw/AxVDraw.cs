// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using VDrawI5;

namespace AxVDrawLib5
{
    /// <summary>
    /// The drawing control: one document painted with GDI+ in a zoomable view (world y up), and
    /// the input waits that block a command until a click or a typed line arrives.
    /// </summary>
    public class AxVDraw : Control
    {
        private List<InputWait> waits = new List<InputWait>();
        private Queue<string> posted = new Queue<string>();
        private List<double[]> previousViews = new List<double[]>();
        private double centerX;
        private double centerY;
        private double scale = 1;
        private bool drawEventsFrozen;
        private Bitmap scene;
        private Bitmap preview;
        private Point panFrom;

        public AxVDraw()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Black;
            ActiveDocument = new vdDocument(this);
            Utility = new vdUtility(this);
            CommandAction = new vdCommandAction(this);
            LastPoint = new double[3];
            CursorPoint = new double[3];
            ViewMode = "VTOP";
        }

        /// <summary>
        /// Raised when a wait starts, or goes on after input it could not use, with nothing
        /// queued: the host may post the next typed line from the handler. The host sets Handled
        /// when it took a line, so the wait asks again if the line never reached it.
        /// </summary>
        public event HandledEventHandler InputRequested;

        /// <summary>
        /// Raised by Prompt with the prompt text.
        /// </summary>
        public event PromptEventHandler PromptChanged;

        /// <summary>
        /// Raised on each mouse move during a wait, with the cursor point and a render that draws
        /// over the drawing until the next move.
        /// </summary>
        public event _DVdrawEvents_CommandActionDrawEventHandler CommandActionDraw;

        public vdDocument ActiveDocument { get; private set; }

        public vdCommandAction CommandAction { get; private set; }

        public vdUtility Utility { get; private set; }

        /// <summary>
        /// The last cursor point in drawing units, double[3].
        /// </summary>
        public object CursorPos
        {
            get { return CursorPoint.Clone(); }
        }

        internal double[] CursorPoint { get; set; }

        /// <summary>
        /// The last point given to a point wait; typed "@" points are relative to it.
        /// </summary>
        internal double[] LastPoint { get; set; }

        internal string ViewMode { get; set; }

        /// <summary>
        /// A new unattached object of the class the type names.
        /// </summary>
        public object CreateInstance(VdConstObjectType t)
        {
            switch (t)
            {
                case VdConstObjectType.vdLine:
                    return new vdLine();
                case VdConstObjectType.VD_ARC:
                    return new vdArc();
                case VdConstObjectType.vdCircle:
                    return new vdCircle();
                case VdConstObjectType.vdText:
                    return new vdText();
                case VdConstObjectType.vdObjectRectangle:
                    return new vdRect();
                case VdConstObjectType.vdDimension:
                    return new vdDimension();
                case VdConstObjectType.vdPolyline:
                    return new vdPolyline();
                case VdConstObjectType.VD_ELLIPSE:
                    return new vdEllipse();
                case VdConstObjectType.VdObjInsert:
                    return new vdInsert();
                case VdConstObjectType.vdBlock:
                    return new vdBlock(ActiveDocument, "", new double[3]);
                case VdConstObjectType.vdColor:
                    return new vdColor();
                case VdConstObjectType.VdObject_XYZList:
                    return new vdxyzlist();
                case VdConstObjectType.vdObject_xyz:
                    return new vdxyz();
                case VdConstObjectType.vdObject_Matrix:
                    return new vdmatrix();
            }
            return null;
        }

        /// <summary>
        /// Gives typed text to the pending wait ("" is Enter and cancels it) and returns true; with
        /// no wait pending the text is queued for the next one, and text for a wait that has just
        /// ended (cancelled by Esc) is dropped; both return false.
        /// </summary>
        public bool PostCommandString(string s)
        {
            if (waits.Count == 0)
            {
                posted.Enqueue(s);
                return false;
            }
            if (waits[waits.Count - 1].Done)
            {
                return false;
            }
            waits[waits.Count - 1].Offer(s, this);
            return true;
        }

        public void Prompt(string s)
        {
            if (PromptChanged != null)
            {
                PromptChanged(this, s);
            }
        }

        public void DrawEntity(object f, short s)
        {
            Refresh();
        }

        public void FreezeDrawEvents(int b)
        {
            drawEventsFrozen = b != 0;
        }

        public void FreezeEntityEvents(int b)
        {
        }

        public void ReFresh()
        {
            Refresh();
        }

        public void Redraw()
        {
            Refresh();
        }

        /// <summary>
        /// Blocks until the wait is done, pumping messages. Queued lines are offered first; with
        /// nothing queued the host is asked through InputRequested while it takes lines, and a
        /// control that is not shown then ends the wait as cancelled. Returns the result, or null when cancelled.
        /// </summary>
        internal object Wait(InputWait wait)
        {
            if (wait.From != null)
            {
                LastPoint = wait.From;
            }
            waits.Add(wait);
            try
            {
                while (!wait.Done)
                {
                    if (posted.Count > 0)
                    {
                        wait.Offer(posted.Dequeue(), this);
                    }
                    else if (wait.NeedInput)
                    {
                        wait.NeedInput = false;
                        if (InputRequested != null)
                        {
                            HandledEventArgs e = new HandledEventArgs();
                            InputRequested(this, e);
                            wait.NeedInput |= e.Handled;
                        }
                    }
                    else if (!Visible || !IsHandleCreated || IsDisposed)
                    {
                        wait.Cancel();
                    }
                    else
                    {
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }
                }
            }
            finally
            {
                waits.Remove(wait);
                if (waits.Count > 0)
                {
                    waits[waits.Count - 1].NeedInput = true;
                }
                DisposePreview();
                Invalidate();
            }
            return wait.Cancelled ? null : wait.Result;
        }

        /// <summary>
        /// Ends the innermost pending wait as cancelled; does nothing when none is pending.
        /// </summary>
        internal void CancelWait()
        {
            if (waits.Count > 0)
            {
                waits[waits.Count - 1].Cancel();
            }
        }

        /// <summary>
        /// The point moved onto the horizontal or vertical through from when ortho is on.
        /// </summary>
        internal double[] OrthoPoint(double[] from, double[] p)
        {
            if (!ActiveDocument.OrthoMode || from == null)
            {
                return p;
            }
            bool horizontal = Math.Abs(p[0] - from[0]) >= Math.Abs(p[1] - from[1]);
            return new double[] { horizontal ? p[0] : from[0], horizontal ? from[1] : p[1], p[2] };
        }

        /// <summary>
        /// With osnap on, the nearest grip of a live entity within eight pixels of p, else p.
        /// </summary>
        private double[] SnapPoint(double[] p)
        {
            double best = 8 / scale;
            double[] found = p;
            if (ActiveDocument.OsnapMode <= 0)
            {
                return p;
            }
            foreach (vdFigure fig in ActiveDocument.Entities)
            {
                double[,] grips = fig.Deleted ? null : fig.Grips as double[,];
                for (int i = 0; grips != null && i < grips.GetLength(0); i++)
                {
                    double[] grip = { grips[i, 0], grips[i, 1], grips[i, 2] };
                    if (vdUtility.Distance(p, grip) <= best)
                    {
                        best = vdUtility.Distance(p, grip);
                        found = grip;
                    }
                }
            }
            return found;
        }

        private int ViewWidth
        {
            get { return ClientSize.Width > 0 ? ClientSize.Width : 800; }
        }

        private int ViewHeight
        {
            get { return ClientSize.Height > 0 ? ClientSize.Height : 600; }
        }

        private double[] ToWorld(int x, int y)
        {
            return new double[] { centerX + (x - ViewWidth / 2.0) / scale, centerY - (y - ViewHeight / 2.0) / scale, 0 };
        }

        /// <summary>
        /// The live entity nearest to (x, y) within five pixels, the newest on ties, or null.
        /// </summary>
        internal vdFigure PickAt(double x, double y)
        {
            vdFigure found = null;
            double best = 5 / scale;
            foreach (vdFigure fig in ActiveDocument.Entities)
            {
                if (!fig.Deleted)
                {
                    double distance = fig.Distance(x, y);
                    if (distance <= best)
                    {
                        best = distance;
                        found = fig;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// The box of all live entities (minX, minY, maxX, maxY), or null when there are none.
        /// </summary>
        internal double[] Extents()
        {
            double[] extents = null;
            foreach (vdFigure fig in ActiveDocument.Entities)
            {
                double[] box = fig.Deleted ? null : fig.GetBoundingBox() as double[];
                if (box != null)
                {
                    extents = extents == null ? (double[])box.Clone() : new double[] { Math.Min(extents[0], box[0]), Math.Min(extents[1], box[1]), Math.Max(extents[2], box[2]), Math.Max(extents[3], box[3]) };
                }
            }
            return extents;
        }

        private void SetView(double x, double y, double newScale)
        {
            previousViews.Add(new double[] { centerX, centerY, scale });
            centerX = x;
            centerY = y;
            scale = newScale;
            Invalidate();
        }

        internal void ZoomWindow(double[] p1, double[] p2)
        {
            double width = Math.Abs(p2[0] - p1[0]);
            double height = Math.Abs(p2[1] - p1[1]);
            if (width + height > 0)
            {
                SetView((p1[0] + p2[0]) / 2, (p1[1] + p2[1]) / 2, Math.Min(width > 0 ? ViewWidth / width : double.MaxValue, height > 0 ? ViewHeight / height : double.MaxValue));
            }
        }

        /// <summary>
        /// Shows all live entities with a small margin.
        /// </summary>
        internal void ZoomExtents()
        {
            double[] box = Extents();
            if (box != null)
            {
                double margin = Math.Max(box[2] - box[0], box[3] - box[1]) * 0.05 + 1e-6;
                ZoomWindow(new double[] { box[0] - margin, box[1] - margin }, new double[] { box[2] + margin, box[3] + margin });
            }
        }

        internal void ZoomPrevious()
        {
            if (previousViews.Count > 0)
            {
                double[] view = previousViews[previousViews.Count - 1];
                previousViews.RemoveAt(previousViews.Count - 1);
                centerX = view[0];
                centerY = view[1];
                scale = view[2];
                Invalidate();
            }
        }

        /// <summary>
        /// Magnifies the view by factor about its middle (below 1 zooms out).
        /// </summary>
        internal void ZoomScale(double factor)
        {
            SetView(centerX, centerY, scale * factor);
        }

        /// <summary>
        /// Moves the drawing on the screen by (dx, dy) drawing units.
        /// </summary>
        internal void PanBy(double dx, double dy)
        {
            SetView(centerX - dx, centerY - dy, scale);
        }

        private vdRender ViewRender(Graphics g)
        {
            return new vdRender(g, ActiveDocument, centerX, centerY, scale, ViewWidth, ViewHeight, Color.White);
        }

        /// <summary>
        /// Draws every live entity with its own pen.
        /// </summary>
        internal void PaintEntities(vdRender render)
        {
            foreach (vdFigure fig in ActiveDocument.Entities)
            {
                if (!fig.Deleted)
                {
                    render.SelectFigurePen(fig);
                    fig.Draw(render);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (scene == null || scene.Size != ClientSize)
            {
                if (scene != null)
                {
                    scene.Dispose();
                }
                scene = new Bitmap(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height));
            }
            using (Graphics g = Graphics.FromImage(scene))
            {
                g.Clear(BackColor);
                PaintEntities(ViewRender(g));
            }
            e.Graphics.DrawImageUnscaled(scene, 0, 0);
            if (preview != null)
            {
                e.Graphics.DrawImageUnscaled(preview, 0, 0);
            }
        }

        private void DisposePreview()
        {
            if (preview != null)
            {
                preview.Dispose();
                preview = null;
            }
        }

        /// <summary>
        /// Redraws the rubber band of the innermost wait and the CommandActionDraw preview over the
        /// last painted drawing.
        /// </summary>
        private void DrawPreview()
        {
            InputWait wait = waits[waits.Count - 1];
            Bitmap image = new Bitmap(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height));
            using (Graphics g = Graphics.FromImage(image))
            {
                vdRender render = ViewRender(g);
                double[] from = wait.From;
                double[] p = CursorPoint;
                if (from != null && (wait.Kind == InputWait.Corner || wait.Kind == InputWait.Window))
                {
                    render.Drawpolyline(Corners(from, p), 1);
                }
                else if (from != null)
                {
                    render.Drawline(from[0], from[1], from[2], p[0], p[1], p[2], 0);
                }
                if (!drawEventsFrozen && CommandActionDraw != null)
                {
                    vdxyz point = new vdxyz();
                    point.x = p[0];
                    point.y = p[1];
                    point.z = p[2];
                    CommandActionDraw(this, new _DVdrawEvents_CommandActionDrawEvent(point, render));
                }
            }
            DisposePreview();
            preview = image;
            if (scene == null)
            {
                Refresh();
                return;
            }
            using (Graphics g = CreateGraphics())
            {
                g.DrawImageUnscaled(scene, 0, 0);
                g.DrawImageUnscaled(preview, 0, 0);
            }
        }

        private vdxyzlist Corners(double[] a, double[] b)
        {
            vdxyzlist list = new vdxyzlist();
            list.Add(a[0], a[1], 0);
            list.Add(b[0], a[1], 0);
            list.Add(b[0], b[1], 0);
            list.Add(a[0], b[1], 0);
            return list;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Middle)
            {
                centerX -= (e.X - panFrom.X) / scale;
                centerY += (e.Y - panFrom.Y) / scale;
                panFrom = e.Location;
                Invalidate();
            }
            InputWait wait = waits.Count > 0 ? waits[waits.Count - 1] : null;
            CursorPoint = SnapPoint(OrthoPoint(wait == null ? null : wait.From, ToWorld(e.X, e.Y)));
            if (wait != null)
            {
                DrawPreview();
            }
        }

        /// <summary>
        /// Left click gives the point (ortho, then osnap) to the pending wait, right click is
        /// Enter, the middle button drags the view.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            panFrom = e.Location;
            if (waits.Count == 0)
            {
                return;
            }
            InputWait wait = waits[waits.Count - 1];
            if (e.Button == MouseButtons.Left)
            {
                wait.Click(SnapPoint(OrthoPoint(wait.From, ToWorld(e.X, e.Y))), this);
            }
            else if (e.Button == MouseButtons.Right)
            {
                wait.Cancel();
            }
        }

        /// <summary>
        /// The wheel zooms about the cursor.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            double[] p = ToWorld(e.X, e.Y);
            double factor = e.Delta > 0 ? 1.25 : 0.8;
            SetView(p[0] - (p[0] - centerX) / factor, p[1] - (p[1] - centerY) / factor, scale * factor);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                CancelWait();
            }
        }
    }

    public delegate void _DVdrawEvents_CommandActionDrawEventHandler(object sender, _DVdrawEvents_CommandActionDrawEvent e);

    public delegate void PromptEventHandler(object sender, string prompt);
}
