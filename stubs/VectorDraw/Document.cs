// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using AxVDrawLib5;

namespace VDrawI5
{
    /// <summary>
    /// The one drawing of a control: entities, tables, selection sets, the active settings, undo
    /// groups and the plain text file format.
    /// </summary>
    public class vdDocument
    {
        private vdLayer activeLayer;
        private string fileName;
        private string savedText;
        private int undoDepth;
        private vdFigure[] undoBegin;
        private List<vdFigure[][]> undoGroups = new List<vdFigure[][]>();
        private List<vdFigure[][]> redoGroups = new List<vdFigure[][]>();

        internal vdDocument(AxVDraw owner)
        {
            Owner = owner;
            Printer = new vdPrinter(this);
            ActiveColor = new vdColor();
            ActivePenStyle = VdConstPen.VdPenByLayer;
            ActivePenWidth = -1;
            Luprec = 4;
            LineTypes = new vdLineTypes();
            Clear();
            savedText = EntitiesText();
        }

        internal AxVDraw Owner { get; private set; }

        public vdEntities Entities { get; private set; }

        public vdSelections Selections { get; private set; }

        public vdLayers Layers { get; private set; }

        public vdBlocks Blocks { get; private set; }

        public vdDimstyles DimStyles { get; private set; }

        public vdTextstyles TextStyles { get; private set; }

        public vdLineTypes LineTypes { get; private set; }

        public vdPrinter Printer { get; private set; }

        /// <summary>
        /// The layer of new entities. Setting a name that is missing adds that layer.
        /// </summary>
        public vdLayer ActiveLayer
        {
            get { return activeLayer; }
            set { activeLayer = Layers.FindName(value) ?? Layers.Add(value); }
        }

        public string ActiveDimStyle { get; set; }

        public string ActiveTextStyle { get; set; }

        public vdColor ActiveColor { get; private set; }

        public VdConstPen ActivePenStyle { get; set; }

        public double ActivePenWidth { get; set; }

        public bool GridMode { get; set; }

        public bool OrthoMode { get; set; }

        public bool SnapMode { get; set; }

        public int OsnapMode { get; set; }

        public short Luprec { get; set; }

        /// <summary>
        /// The live entity under the point within a few pixels, or null.
        /// </summary>
        public vdFigure GetEntityFromPOINT(object p)
        {
            double[] point = vdUtility.ToPoint(p);
            return Owner.PickAt(point[0], point[1]);
        }

        /// <summary>
        /// True when the entities differ from the last save or open.
        /// </summary>
        public bool IsModified()
        {
            return EntitiesText() != savedText;
        }

        /// <summary>
        /// Saves to the file last saved or opened; false when there is none yet.
        /// </summary>
        public bool Save()
        {
            return fileName != null && SaveAs(fileName, VdConstFileVer.vdVerdwg2007);
        }

        /// <summary>
        /// Writes the stand-in's text format: a header, layers, styles, blocks, then one line per
        /// live entity.
        /// </summary>
        public bool SaveAs(string f, VdConstFileVer v)
        {
            StringBuilder text = new StringBuilder("VDSTANDIN 1\n");
            text.Append("ACTIVE\t" + activeLayer.Name + "\t" + ActiveDimStyle + "\t" + ActiveTextStyle + "\n");
            foreach (vdLayer layer in Layers)
            {
                text.Append("LAYER\t" + layer.Name + "\t" + layer.PenColor.ColorIndex + "\t" + (int)layer.PenStyle + "\n");
            }
            foreach (vdTextstyle style in TextStyles)
            {
                text.Append("TEXTSTYLE\t" + style.Name + "\n");
            }
            foreach (vdDimstyle style in DimStyles)
            {
                text.Append("DIMSTYLE\t" + style.Name + "\t" + style.ArrowName + "\t" + string.Join("\t", Array.ConvertAll(style.Values, x => x.ToString("R", CultureInfo.InvariantCulture))) + "\n");
            }
            foreach (vdBlock block in Blocks)
            {
                double[] origin = vdUtility.ToPoint(block.origin);
                text.Append("BLOCK\t" + block.Name + "\t" + string.Join("\t", Array.ConvertAll(origin, x => x.ToString("R", CultureInfo.InvariantCulture))) + "\n");
                foreach (vdFigure fig in block)
                {
                    text.Append(fig.Save() + "\n");
                }
                text.Append("ENDBLOCK\n");
            }
            text.Append("ENTITIES\n" + EntitiesText());
            try
            {
                File.WriteAllText(f, text.ToString(), Encoding.UTF8);
            }
            catch (Exception)
            {
                return false;
            }
            fileName = f;
            savedText = EntitiesText();
            return true;
        }

        /// <summary>
        /// Replaces the drawing with the file's content; false when it cannot be read.
        /// </summary>
        public bool Open(string f, int a, int b)
        {
            string[] lines;
            try
            {
                lines = File.ReadAllLines(f, Encoding.UTF8);
            }
            catch (Exception)
            {
                return false;
            }
            if (lines.Length == 0 || lines[0] != "VDSTANDIN 1")
            {
                return false;
            }
            Clear();
            string[] active = null;
            vdBlock block = null;
            bool inEntities = false;
            foreach (string line in lines)
            {
                string[] parts = line.Split('\t');
                if (line.Length == 0)
                {
                    continue;
                }
                if (inEntities)
                {
                    Entities.AddItem(vdFigure.Load(line, this));
                }
                else if (block != null)
                {
                    if (line == "ENDBLOCK")
                    {
                        block = null;
                    }
                    else
                    {
                        block.AddItem(vdFigure.Load(line, this));
                    }
                }
                else if (parts[0] == "ACTIVE")
                {
                    active = parts;
                }
                else if (parts[0] == "LAYER")
                {
                    vdLayer layer = Layers.Add(parts[1]);
                    layer.PenColor.ColorIndex = short.Parse(parts[2]);
                    layer.PenStyle = (VdConstPen)int.Parse(parts[3]);
                }
                else if (parts[0] == "TEXTSTYLE")
                {
                    TextStyles.Add(parts[1]);
                }
                else if (parts[0] == "DIMSTYLE")
                {
                    vdDimstyle style = DimStyles.Add(parts[1]);
                    style.ArrowName = parts[2];
                    double[] values = new double[parts.Length - 3];
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = double.Parse(parts[i + 3], CultureInfo.InvariantCulture);
                    }
                    style.Values = values;
                }
                else if (parts[0] == "BLOCK")
                {
                    block = Blocks.Add(parts[1], vdUtility.ToPoint(Array.ConvertAll(new[] { parts[2], parts[3], parts[4] }, x => double.Parse(x, CultureInfo.InvariantCulture))));
                }
                else if (parts[0] == "ENTITIES")
                {
                    inEntities = true;
                }
            }
            if (active != null)
            {
                ActiveLayer = active[1];
                ActiveDimStyle = active[2];
                ActiveTextStyle = active[3];
            }
            fileName = f;
            savedText = EntitiesText();
            Owner.Invalidate();
            return true;
        }

        /// <summary>
        /// Empties the drawing: no entities, blocks or sets, only layer "0" and the STANDARD
        /// styles, and no undo history.
        /// </summary>
        private void Clear()
        {
            Entities = new vdEntities(this);
            Selections = new vdSelections(this);
            Layers = new vdLayers();
            Blocks = new vdBlocks(this);
            DimStyles = new vdDimstyles();
            TextStyles = new vdTextstyles();
            ActiveLayer = "0";
            ActiveDimStyle = DimStyles.Add("STANDARD").Name;
            ActiveTextStyle = TextStyles.Add("STANDARD").Name;
            undoDepth = 0;
            undoGroups.Clear();
            redoGroups.Clear();
        }

        private string EntitiesText()
        {
            StringBuilder text = new StringBuilder();
            foreach (vdFigure fig in Entities)
            {
                if (!fig.Deleted)
                {
                    text.Append(fig.Save() + "\n");
                }
            }
            return text.ToString();
        }

        private vdFigure[] SnapshotEntities()
        {
            List<vdFigure> list = new List<vdFigure>();
            foreach (vdFigure fig in Entities)
            {
                list.Add(fig.Snapshot());
            }
            return list.ToArray();
        }

        private bool SameEntities(vdFigure[] state)
        {
            if (state.Length != Entities.Count)
            {
                return false;
            }
            for (int i = 0; i < state.Length; i++)
            {
                if (state[i].Deleted != Entities[i].Deleted || state[i].Save() != Entities[i].Save())
                {
                    return false;
                }
            }
            return true;
        }

        private void RestoreEntities(vdFigure[] state)
        {
            Entities = new vdEntities(this);
            foreach (vdFigure fig in state)
            {
                Entities.AddItem(fig.Snapshot());
            }
            Selections.FindName("VDRAW_PREVIOUS_SELSET").RemoveAll();
            if (undoDepth > 0)
            {
                undoBegin = SnapshotEntities();
            }
            Owner.Invalidate();
        }

        /// <summary>
        /// Opens an undo group; nested groups join the outermost one.
        /// </summary>
        internal void UndoBegin()
        {
            if (undoDepth++ == 0)
            {
                undoBegin = SnapshotEntities();
            }
        }

        /// <summary>
        /// Closes the outermost group and keeps it when the entities changed.
        /// </summary>
        internal void UndoEnd()
        {
            if (undoDepth == 0 || --undoDepth > 0 || SameEntities(undoBegin))
            {
                return;
            }
            undoGroups.Add(new vdFigure[][] { undoBegin, SnapshotEntities() });
            redoGroups.Clear();
        }

        internal bool UndoStep()
        {
            if (undoGroups.Count == 0)
            {
                return false;
            }
            vdFigure[][] group = undoGroups[undoGroups.Count - 1];
            undoGroups.RemoveAt(undoGroups.Count - 1);
            redoGroups.Add(group);
            RestoreEntities(group[0]);
            return true;
        }

        internal bool RedoStep()
        {
            if (redoGroups.Count == 0)
            {
                return false;
            }
            vdFigure[][] group = redoGroups[redoGroups.Count - 1];
            redoGroups.RemoveAt(redoGroups.Count - 1);
            undoGroups.Add(group);
            RestoreEntities(group[1]);
            return true;
        }
    }

    /// <summary>
    /// The named selection sets; "VDRAW_PREVIOUS_SELSET" always exists.
    /// </summary>
    public class vdSelections
    {
        private vdDocument document;
        private List<vdSelection> sets = new List<vdSelection>();

        internal vdSelections(vdDocument doc)
        {
            document = doc;
            Add("VDRAW_PREVIOUS_SELSET");
        }

        /// <summary>
        /// The set of that name, made when missing.
        /// </summary>
        public vdSelection Add(string n)
        {
            vdSelection set = FindName(n);
            if (set == null)
            {
                set = new vdSelection(document, n);
                sets.Add(set);
            }
            return set;
        }

        public vdSelection FindName(string n)
        {
            return sets.Find(s => s.Name == n);
        }

        /// <summary>
        /// Deletes a named set; the previous-selection set is only emptied.
        /// </summary>
        public void RemoveItem(vdSelection s)
        {
            if (s != null && s.Name == "VDRAW_PREVIOUS_SELSET")
            {
                s.RemoveAll();
                return;
            }
            sets.Remove(s);
        }

        /// <summary>
        /// A filter on entity Type strings and layer names; a null list lets everything pass.
        /// </summary>
        public vdFilterObject CreateFilter(object types, object layers)
        {
            return new vdFilterObject((string[])types, (string[])layers);
        }
    }

    /// <summary>
    /// An ordered set of figures with a Start/Next/Previous cursor.
    /// </summary>
    public class vdSelection : IEnumerable
    {
        private vdDocument document;
        private List<vdFigure> items = new List<vdFigure>();
        private int cursor;
        private VdConstHighLight highLight;

        internal vdSelection(vdDocument doc, string name)
        {
            document = doc;
            Name = name;
        }

        internal string Name { get; private set; }

        public IEnumerator GetEnumerator()
        {
            return items.ToArray().GetEnumerator();
        }

        public vdFigure this[int i]
        {
            get { return items[i]; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Adds the entity of the document that has this handle.
        /// </summary>
        public void Add(object handle)
        {
            foreach (vdFigure fig in document.Entities)
            {
                if (Equals(fig.Handle, handle))
                {
                    AddItem(fig);
                    return;
                }
            }
        }

        public void AddItem(vdFigure f)
        {
            if (f != null && !items.Contains(f))
            {
                items.Add(f);
            }
        }

        public void RemoveItem(vdFigure f)
        {
            items.Remove(f);
        }

        public void RemoveAll()
        {
            items.Clear();
        }

        public void Free()
        {
            items.Clear();
        }

        public vdFigure FindName(object handle)
        {
            return items.Find(f => Equals(f.Handle, handle));
        }

        /// <summary>
        /// Drops the members whose Type or layer the filter does not list.
        /// </summary>
        public void ApplyFilter(vdFilterObject f)
        {
            items.RemoveAll(fig => !f.Accepts(fig));
        }

        /// <summary>
        /// Sets the highlight of every member.
        /// </summary>
        public VdConstHighLight HighLight
        {
            get { return highLight; }
            set
            {
                highLight = value;
                foreach (vdFigure fig in items)
                {
                    fig.HighLight = value;
                }
            }
        }

        public void Invalidate()
        {
            document.Owner.Invalidate();
        }

        public vdFigure Start
        {
            get
            {
                cursor = 0;
                return Current();
            }
        }

        public vdFigure Next
        {
            get
            {
                cursor++;
                return Current();
            }
        }

        public vdFigure Previous
        {
            get
            {
                cursor--;
                return Current();
            }
        }

        private vdFigure Current()
        {
            return cursor >= 0 && cursor < items.Count ? items[cursor] : null;
        }

        /// <summary>
        /// Adds the live entities: "W" those whose box lies inside the window, "C" those whose box
        /// meets it, "ALL" every one. A missing corner selects nothing.
        /// </summary>
        public void Select(string mode, object p1, object p2)
        {
            foreach (vdFigure fig in Matching(mode, p1, p2))
            {
                AddItem(fig);
            }
        }

        private List<vdFigure> Matching(string mode, object p1, object p2)
        {
            List<vdFigure> found = new List<vdFigure>();
            bool all = mode.ToUpper() == "ALL";
            double[] a = all ? null : vdUtility.ToPoint(p1);
            double[] b = all ? null : vdUtility.ToPoint(p2);
            if (!all && (a == null || b == null))
            {
                return found;
            }
            foreach (vdFigure fig in document.Entities)
            {
                if (fig.Deleted)
                {
                    continue;
                }
                if (!all)
                {
                    double[] box = (double[])fig.GetBoundingBox();
                    double minX = Math.Min(a[0], b[0]), maxX = Math.Max(a[0], b[0]);
                    double minY = Math.Min(a[1], b[1]), maxY = Math.Max(a[1], b[1]);
                    bool inside = box[0] >= minX && box[2] <= maxX && box[1] >= minY && box[3] <= maxY;
                    bool meets = box[0] <= maxX && box[2] >= minX && box[1] <= maxY && box[3] >= minY;
                    if (!(mode.ToUpper() == "C" ? meets : inside))
                    {
                        continue;
                    }
                }
                found.Add(fig);
            }
            return found;
        }

        /// <summary>
        /// Picks the entity at the point, adds it and returns it, or null.
        /// </summary>
        public vdFigure SelectAtPoint(object p)
        {
            double[] point = vdUtility.ToPoint(p);
            vdFigure fig = document.Owner.PickAt(point[0], point[1]);
            AddItem(fig);
            return fig;
        }

        /// <summary>
        /// Waits for the other corner of a window from p: dragged to the right it takes what lies
        /// inside, to the left what it meets. Those entities are added, or removed when remove is
        /// true.
        /// </summary>
        public void StartSelectAtWindow(object p, bool remove)
        {
            double[] corner = document.Owner.Wait(new InputWait(InputWait.Window, vdUtility.ToPoint(p))) as double[];
            if (corner == null)
            {
                return;
            }
            string mode = corner[0] >= vdUtility.ToPoint(p)[0] ? "W" : "C";
            foreach (vdFigure fig in Matching(mode, p, corner))
            {
                if (remove)
                {
                    items.Remove(fig);
                }
                else
                {
                    AddItem(fig);
                }
            }
        }

        /// <summary>
        /// Erases every member from the drawing and empties the set.
        /// </summary>
        public void ClearAll()
        {
            foreach (vdFigure fig in items)
            {
                fig.Erase();
            }
            items.Clear();
        }
    }

    /// <summary>
    /// Entity Type strings and layer names a selection keeps.
    /// </summary>
    public class vdFilterObject
    {
        private string[] types;
        private string[] layers;

        internal vdFilterObject(string[] types, string[] layers)
        {
            this.types = types;
            this.layers = layers;
        }

        internal bool Accepts(vdFigure fig)
        {
            return (types == null || Array.Exists(types, t => string.Equals(t, fig.Type, StringComparison.OrdinalIgnoreCase)))
                && (layers == null || Array.IndexOf(layers, fig.LayerName) >= 0);
        }
    }

    /// <summary>
    /// A colour as ACI index (256 is ByLayer, 0 ByBlock) or, once RGB is set, a true colour.
    /// </summary>
    public class vdColor
    {
        private short colorIndex = 256;
        private int rgb = -1;

        public short ColorIndex
        {
            get { return colorIndex; }
            set
            {
                colorIndex = value;
                rgb = -1;
            }
        }

        public int RGB
        {
            get { return rgb; }
            set { rgb = value; }
        }

        /// <summary>
        /// The colour as the control shows it on its black screen (0, 7 and 256 are white).
        /// </summary>
        public Color SystemColor
        {
            get { return ToColor(Color.White); }
        }

        internal Color ToColor(Color foreColor)
        {
            return rgb >= 0 ? Color.FromArgb(255, Color.FromArgb(rgb)) : vdRender.AciColor(colorIndex, foreColor);
        }
    }

    public class vdLayer
    {
        internal vdLayer(string name)
        {
            Name = name;
            PenColor = new vdColor();
            PenColor.ColorIndex = 7;
            PenStyle = VdConstPen.VdPenSolid;
        }

        public string Name { get; private set; }

        public vdColor PenColor { get; private set; }

        public VdConstPen PenStyle { get; set; }

        public static implicit operator string(vdLayer l)
        {
            return l == null ? null : l.Name;
        }

        /// <summary>
        /// An unattached layer of that name, used to set ActiveLayer from a string.
        /// </summary>
        public static implicit operator vdLayer(string s)
        {
            return s == null ? null : new vdLayer(s);
        }
    }

    public class vdLayers : IEnumerable
    {
        private List<vdLayer> layers = new List<vdLayer>();

        public IEnumerator GetEnumerator()
        {
            return layers.GetEnumerator();
        }

        public vdLayer FindName(string n)
        {
            return layers.Find(l => string.Equals(l.Name, n, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The layer of that name (colour 7, solid), made when missing.
        /// </summary>
        public vdLayer Add(string n)
        {
            vdLayer layer = FindName(n);
            if (layer == null)
            {
                layer = new vdLayer(n);
                layers.Add(layer);
            }
            return layer;
        }
    }

    /// <summary>
    /// Document line types; element i is pen 100 + i.
    /// </summary>
    public class vdLineTypes
    {
        private List<vdLineType> lineTypes = new List<vdLineType>();

        internal vdLineTypes()
        {
            string[] comments =
            {
                "DASHED __ __ __ __ __ __ __ __", "HIDDEN _ _ _ _ _ _ _ _ _ _ _ _", "CENTER ____ _ ____ _ ____ _ ____",
                "PHANTOM ____ _ _ ____ _ _ ____", "DOT . . . . . . . . . . . . . .", "DASHDOT __ . __ . __ . __ . __",
                "DIVIDE __ . . __ . . __ . . __", "BORDER __ __ . __ __ . __ __ ."
            };
            foreach (string comment in comments)
            {
                lineTypes.Add(new vdLineType(comment));
            }
        }

        public int Count
        {
            get { return lineTypes.Count; }
        }

        public vdLineType this[int i]
        {
            get { return lineTypes[i]; }
        }
    }

    /// <summary>
    /// A line type whose comment is its name followed by a picture of the dashes, which also
    /// gives its dash pattern.
    /// </summary>
    public class vdLineType
    {
        internal vdLineType(string comments)
        {
            Comments = comments;
            List<float> pattern = new List<float>();
            foreach (char c in comments.Substring(comments.IndexOf(' ') + 1))
            {
                bool on = c != ' ';
                float length = c == '_' ? 4 : c == '.' ? 1 : 3;
                if (pattern.Count % 2 == 1 == on)
                {
                    pattern[pattern.Count - 1] += length;
                }
                else
                {
                    pattern.Add(length);
                }
            }
            if (pattern.Count % 2 == 1)
            {
                pattern.Add(3);
            }
            Pattern = pattern.ToArray();
        }

        public string Comments { get; private set; }

        internal float[] Pattern { get; private set; }
    }

    public class vdBlocks : IEnumerable
    {
        private vdDocument document;
        private List<vdBlock> blocks = new List<vdBlock>();

        internal vdBlocks(vdDocument doc)
        {
            document = doc;
        }

        public IEnumerator GetEnumerator()
        {
            return blocks.GetEnumerator();
        }

        /// <summary>
        /// The first block, or null when there is none.
        /// </summary>
        public vdBlock Start
        {
            get { return blocks.Count > 0 ? blocks[0] : null; }
        }

        public vdBlock FindName(string n)
        {
            return blocks.Find(b => string.Equals(b.Name, n, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The block of that name, made with base point p when missing.
        /// </summary>
        public vdBlock Add(string n, object p)
        {
            vdBlock block = FindName(n);
            if (block == null)
            {
                block = new vdBlock(document, n, vdUtility.ToPoint(p));
                blocks.Add(block);
            }
            return block;
        }
    }

    public class vdTextstyle
    {
        internal vdTextstyle(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class vdTextstyles : IEnumerable
    {
        private List<vdTextstyle> styles = new List<vdTextstyle>();

        public IEnumerator GetEnumerator()
        {
            return styles.GetEnumerator();
        }

        public vdTextstyle FindName(string n)
        {
            return styles.Find(s => string.Equals(s.Name, n, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The style of that name, made when missing.
        /// </summary>
        public vdTextstyle Add(string n)
        {
            vdTextstyle style = FindName(n);
            if (style == null)
            {
                style = new vdTextstyle(n);
                styles.Add(style);
            }
            return style;
        }
    }

    public class vdDimstyle
    {
        internal vdDimstyle(string name)
        {
            Name = name;
            ArrowName = "VDDIM_DEFAULT";
            Values = new double[] { 2.5, 0.625, 1.25, 0.625, 2.5, 1, 1, 0, 2, 0 };
        }

        public string Name { get; private set; }

        public string ArrowName { get; set; }

        public double ArrowSize { get; set; }

        public double ExtLineDist1 { get; set; }

        public double ExtLineDist2 { get; set; }

        public double TextDist { get; set; }

        public double TextHeight { get; set; }

        /// <summary>
        /// Multiplies the measured value, with LinearScaleFactor: the factor from the drawing's
        /// units to the real sizes the text shows.
        /// </summary>
        public double ScaleFactor { get; set; }

        public double LinearScaleFactor { get; set; }

        public short DimAdec { get; set; }

        public int DecimalPrecision { get; set; }

        public VdConstAunits DimAunit { get; set; }

        /// <summary>
        /// The numeric settings in file order.
        /// </summary>
        internal double[] Values
        {
            get { return new double[] { ArrowSize, ExtLineDist1, ExtLineDist2, TextDist, TextHeight, ScaleFactor, LinearScaleFactor, DimAdec, DecimalPrecision, (int)DimAunit }; }
            set
            {
                ArrowSize = value[0];
                ExtLineDist1 = value[1];
                ExtLineDist2 = value[2];
                TextDist = value[3];
                TextHeight = value[4];
                ScaleFactor = value[5];
                LinearScaleFactor = value[6];
                DimAdec = (short)value[7];
                DecimalPrecision = (int)value[8];
                DimAunit = (VdConstAunits)(int)value[9];
            }
        }
    }

    public class vdDimstyles : IEnumerable
    {
        private List<vdDimstyle> styles = new List<vdDimstyle>();

        public IEnumerator GetEnumerator()
        {
            return styles.GetEnumerator();
        }

        public vdDimstyle FindName(string n)
        {
            return styles.Find(s => string.Equals(s.Name, n, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The style of that name, made with default settings when missing.
        /// </summary>
        public vdDimstyle Add(string n)
        {
            vdDimstyle style = FindName(n);
            if (style == null)
            {
                style = new vdDimstyle(n);
                styles.Add(style);
            }
            return style;
        }
    }

    /// <summary>
    /// Prints the drawing's extents fitted to the page, black on white.
    /// </summary>
    public class vdPrinter
    {
        private vdDocument document;

        internal vdPrinter(vdDocument doc)
        {
            document = doc;
        }

        /// <summary>
        /// Shows the print preview dialog, or, with no printer installed (which that dialog
        /// needs), a picture of an A4 landscape page in a plain window of the same title.
        /// </summary>
        public void Preview()
        {
            using (PrintDocument print = new PrintDocument())
            {
                print.PrintPage += PrintPage;
                if (print.PrinterSettings.IsValid)
                {
                    using (PrintPreviewDialog dialog = new PrintPreviewDialog())
                    {
                        dialog.Document = print;
                        dialog.ShowDialog();
                    }
                    return;
                }
                using (Bitmap page = new Bitmap(1169, 827))
                using (Graphics graphics = Graphics.FromImage(page))
                using (Form form = new Form())
                using (PictureBox picture = new PictureBox())
                {
                    graphics.Clear(Color.White);
                    PrintPage(print, new PrintPageEventArgs(graphics, new Rectangle(50, 50, 1069, 727), new Rectangle(Point.Empty, page.Size), null));
                    picture.Image = page;
                    picture.SizeMode = PictureBoxSizeMode.Zoom;
                    picture.Dock = DockStyle.Fill;
                    form.Text = "Print preview";
                    form.ClientSize = new Size(600, 424);
                    form.StartPosition = FormStartPosition.CenterParent;
                    form.Controls.Add(picture);
                    form.ShowDialog();
                }
            }
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            double[] box = document.Owner.Extents();
            Rectangle page = e.MarginBounds;
            double scale = box == null ? 1 : Math.Min(page.Width / Math.Max(box[2] - box[0], 1e-9), page.Height / Math.Max(box[3] - box[1], 1e-9));
            e.Graphics.TranslateTransform(page.X, page.Y);
            vdRender render = box == null ? null : new vdRender(e.Graphics, document, (box[0] + box[2]) / 2, (box[1] + box[3]) / 2, scale, page.Width, page.Height, Color.Black);
            if (render != null)
            {
                document.Owner.PaintEntities(render);
            }
        }
    }
}
