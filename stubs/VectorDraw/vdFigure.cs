// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// An entity of the drawing. Points are double[3]; the properties hand out copies. Curves
    /// (lines, arcs, circles, polylines, rectangles, ellipses) are described by their Segments.
    /// </summary>
    public abstract class vdFigure
    {
        private static int lastHandle;
        private object handle;
        private string layerName;
        private vdColor penColor;
        private VdConstPen? penStyle;
        private double? penWidth;
        private VdConstLineWeight? lineWeight;

        public vdFigure()
        {
            handle = ++lastHandle;
        }

        /// <summary>
        /// The document of the figure, set when it is added to the entities or a block; copies
        /// keep it for their styles and blocks.
        /// </summary>
        internal vdDocument Document { get; set; }

        /// <summary>
        /// A number boxed once, so that == between two reads of the same figure holds.
        /// </summary>
        public object Handle
        {
            get { return handle; }
        }

        public object ID
        {
            get { return handle; }
        }

        public abstract string Type { get; }

        public bool Deleted { get; internal set; }

        public VdConstHighLight HighLight { get; set; }

        public string LayerName
        {
            get { return layerName ?? "0"; }
            set { layerName = value; }
        }

        public vdColor PenColor
        {
            get
            {
                if (penColor == null)
                {
                    penColor = new vdColor();
                }
                return penColor;
            }
        }

        public VdConstPen PenStyle
        {
            get { return penStyle ?? VdConstPen.VdPenByLayer; }
            set { penStyle = value; }
        }

        public double PenWidth
        {
            get { return penWidth ?? 0; }
            set { penWidth = value; }
        }

        public VdConstLineWeight LineWeight
        {
            get { return lineWeight ?? (VdConstLineWeight)(-1); }
            set { lineWeight = value; }
        }

        public virtual double Length
        {
            get
            {
                double length = 0;
                foreach (Segment s in Segments())
                {
                    length += s.Length;
                }
                return length;
            }
        }

        /// <summary>
        /// The grip points as double[n,3]: the ends of the pieces (the start first), then their
        /// middles and arc centres.
        /// </summary>
        public virtual object Grips
        {
            get
            {
                List<double[]> points = new List<double[]>();
                List<Segment> segments = Segments();
                foreach (Segment s in segments)
                {
                    points.Add(s.P);
                }
                if (segments.Count > 0 && !Closed)
                {
                    points.Add(segments[segments.Count - 1].Q);
                }
                foreach (Segment s in segments)
                {
                    points.Add(s.At(0.5));
                    if (s.IsArc)
                    {
                        points.Add(s.C);
                    }
                }
                return Geometry.ToRows(points);
            }
        }

        /// <summary>
        /// Asks the control that shows the figure to repaint.
        /// </summary>
        public void Invalidate()
        {
            if (Document != null && Document.Owner != null)
            {
                Document.Owner.Invalidate();
            }
        }

        /// <summary>
        /// Geometry is worked out whenever it is read, so there is nothing cached to recompute.
        /// </summary>
        public void Update()
        {
        }

        public void Erase()
        {
            Deleted = true;
            Invalidate();
        }

        /// <summary>
        /// An unattached clone with a new handle, not highlighted.
        /// </summary>
        public object Copy()
        {
            vdFigure f = Clone();
            f.handle = ++lastHandle;
            f.Deleted = false;
            f.HighLight = VdConstHighLight.vdhlOff;
            return f;
        }

        /// <summary>
        /// minX, minY, maxX, maxY as double[4].
        /// </summary>
        public object GetBoundingBox()
        {
            return Box() ?? new double[4];
        }

        /// <summary>
        /// The points where the two figures meet as double[k,3], or null. The extending modes let
        /// a single line or arc count on its unbounded line or whole circle.
        /// </summary>
        public object IntersectWith(vdFigure other, VdConstInters mode)
        {
            bool extend = mode == VdConstInters.VdIntExtendBoth || mode == VdConstInters.vdLineFirstPnt || mode == VdConstInters.vdInterInt;
            List<double[]> points = new List<double[]>();
            foreach (Segment a in Segments())
            {
                foreach (Segment b in other.Segments())
                {
                    foreach (double[] p in a.Cross(b, extend && Extendable, extend && other.Extendable))
                    {
                        if (!points.Exists(q => Geometry.Distance(p, q) < 1e-7 * (1 + Math.Abs(p[0]) + Math.Abs(p[1]))))
                        {
                            points.Add(p);
                        }
                    }
                }
            }
            return points.Count == 0 ? null : Geometry.ToRows(points);
        }

        public void Move(object from, object to)
        {
            Transform(vdmatrix.Move(Geometry.Point(from), Geometry.Point(to)));
        }

        public void Rotate(object center, double angle)
        {
            Transform(vdmatrix.Placement(Geometry.Point(center), angle, 1, 1));
        }

        public void Scale(object center, double factor)
        {
            Transform(vdmatrix.Placement(Geometry.Point(center), 0, factor, factor));
        }

        public void Transformby(vdmatrix m)
        {
            Transform(m);
        }

        /// <summary>
        /// Cuts the curve at p1 and p2 and drops what lies between: this figure keeps the part
        /// before p1 and a new figure after it in the entities holds the part after p2. left and
        /// right get the two parts, null where a part is empty.
        /// </summary>
        public void Break(object p1, object p2, ref vdFigure left, ref vdFigure right)
        {
            vdFigure[] parts = CurveEdit.Break(this, Geometry.Point(p1), Geometry.Point(p2));
            if (parts != null)
            {
                left = parts[0];
                right = parts[1];
            }
        }

        /// <summary>
        /// Replaces the figure by its pieces and returns them as vdFigure[]; null for figures that
        /// do not come apart.
        /// </summary>
        public virtual object Explode(bool b)
        {
            return null;
        }

        /// <summary>
        /// True for a single line or arc, which the extending intersection modes may lengthen.
        /// </summary>
        internal virtual bool Extendable
        {
            get { return false; }
        }

        internal virtual bool Closed
        {
            get { return false; }
        }

        /// <summary>
        /// The straight and arc pieces of a curve; empty for other figures.
        /// </summary>
        internal virtual List<Segment> Segments()
        {
            return new List<Segment>();
        }

        /// <summary>
        /// Gives the curve the shape of the run of pieces; false when this kind of figure cannot
        /// take it.
        /// </summary>
        internal virtual bool SetRun(List<Segment> run)
        {
            return false;
        }

        /// <summary>
        /// A new unattached figure like this one with the shape of the run; a polyline with this
        /// figure's properties when this kind cannot take it.
        /// </summary>
        internal virtual vdFigure FromRun(List<Segment> run)
        {
            vdFigure f = (vdFigure)Copy();
            if (f.SetRun(run))
            {
                return f;
            }
            vdPolyline polyline = new vdPolyline();
            polyline.CopyProperties(this);
            polyline.SetRun(run);
            return polyline;
        }

        internal abstract void Transform(vdmatrix m);

        internal virtual double[] Box()
        {
            return Geometry.Bounds(Geometry.ExtremePoints(Segments()));
        }

        /// <summary>
        /// Distance from the point to the outline.
        /// </summary>
        internal virtual double Distance(double x, double y)
        {
            return Geometry.SegmentsDistance(Segments(), Geometry.Point(x, y));
        }

        internal virtual void Draw(vdRender r)
        {
            DrawSegments(r, Segments());
        }

        internal static void DrawSegments(vdRender r, List<Segment> segments)
        {
            foreach (Segment s in segments)
            {
                if (s.IsArc)
                {
                    r.Drawarc(s.C[0], s.C[1], s.C[2], s.R, s.Sa, s.Full ? s.Sa : s.Sa + s.Sweep);
                }
                else
                {
                    r.Drawline(s.P[0], s.P[1], s.P[2], s.Q[0], s.Q[1], s.Q[2], 0);
                }
            }
        }

        /// <summary>
        /// Gives the figure what the caller left unset: the document's active layer, colour, pen
        /// and width (and styles, in the subclasses).
        /// </summary>
        internal virtual void Attach(vdDocument doc)
        {
            Document = doc;
            if (layerName == null)
            {
                layerName = doc.ActiveLayer;
            }
            if (penColor == null)
            {
                penColor = new vdColor();
                penColor.ColorIndex = doc.ActiveColor.ColorIndex;
                if (doc.ActiveColor.RGB >= 0)
                {
                    penColor.RGB = doc.ActiveColor.RGB;
                }
            }
            if (penStyle == null)
            {
                penStyle = doc.ActivePenStyle;
            }
            if (penWidth == null)
            {
                penWidth = Math.Max(0, doc.ActivePenWidth);
            }
        }

        /// <summary>
        /// Gives this figure the layer, colour, pen, width and document of another.
        /// </summary>
        internal void CopyProperties(vdFigure from)
        {
            layerName = from.layerName;
            penColor = null;
            if (from.penColor != null)
            {
                PenColor.ColorIndex = from.penColor.ColorIndex;
                PenColor.RGB = from.penColor.RGB;
            }
            penStyle = from.penStyle;
            penWidth = from.penWidth;
            lineWeight = from.lineWeight;
            Document = from.Document;
        }

        /// <summary>
        /// True when the figure is one of the document's entities.
        /// </summary>
        internal bool InEntities
        {
            get { return Document != null && Document.Entities.Items.Contains(this); }
        }

        /// <summary>
        /// A deep clone with the same handle, for undo.
        /// </summary>
        internal virtual vdFigure Snapshot()
        {
            return Clone();
        }

        private vdFigure Clone()
        {
            vdFigure f = (vdFigure)MemberwiseClone();
            if (penColor != null)
            {
                f.penColor = new vdColor();
                f.penColor.ColorIndex = penColor.ColorIndex;
                f.penColor.RGB = penColor.RGB;
            }
            f.CloneParts();
            return f;
        }

        /// <summary>
        /// Replaces the clone's shared lists and objects by copies.
        /// </summary>
        internal virtual void CloneParts()
        {
        }

        /// <summary>
        /// One text line: the type, handle, common properties and the figure's own fields.
        /// </summary>
        internal string Save()
        {
            FieldList fields = new FieldList();
            fields.Add(Type);
            fields.Add((int)handle);
            fields.Add(Deleted ? 1 : 0);
            fields.Add(LayerName);
            fields.Add(PenColor.ColorIndex);
            fields.Add(PenColor.RGB);
            fields.Add((int)PenStyle);
            fields.Add(PenWidth);
            fields.Add((int)LineWeight);
            SaveFields(fields);
            return fields.ToString();
        }

        internal static vdFigure Load(string line, vdDocument doc)
        {
            FieldList fields = new FieldList(line);
            vdFigure f = Create(fields.Next());
            int number = fields.NextInt();
            f.handle = number;
            lastHandle = Math.Max(lastHandle, number);
            f.Deleted = fields.NextInt() != 0;
            f.layerName = fields.Next();
            f.PenColor.ColorIndex = (short)fields.NextInt();
            f.PenColor.RGB = fields.NextInt();
            f.penStyle = (VdConstPen)fields.NextInt();
            f.penWidth = fields.NextDouble();
            f.lineWeight = (VdConstLineWeight)fields.NextInt();
            f.Document = doc;
            f.LoadFields(fields);
            return f;
        }

        private static vdFigure Create(string type)
        {
            switch (type)
            {
                case "VDLINE":
                    return new vdLine();
                case "VDARC":
                    return new vdArc();
                case "VDCIRCLE":
                    return new vdCircle();
                case "VDPOLYLINE":
                    return new vdPolyline();
                case "VDTEXT":
                    return new vdText();
                case "VDDIMENSION":
                    return new vdDimension();
                case "VDRECT":
                    return new vdRect();
                case "VDELLIPSE":
                    return new vdEllipse();
                case "VDINSERT":
                    return new vdInsert();
                case "VDATTRIB":
                    return new vdAttrib();
            }
            throw new FormatException("Unknown entity type " + type);
        }

        internal abstract void SaveFields(FieldList fields);

        internal abstract void LoadFields(FieldList fields);
    }
}
