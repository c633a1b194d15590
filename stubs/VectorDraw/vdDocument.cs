// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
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

        public short Luprec { get; }

        /// <summary>
        /// The live entity under the point within a few pixels, or null.
        /// </summary>
        public vdFigure GetEntityFromPOINT(object p)
        {
            double[] point = Geometry.Point(p);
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
            // The version argument v is ignored in this stub: every save writes the same
            // tab-separated text format shown here, whereas VectorDraw writes a drawing file of
            // the chosen version.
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
                double[] origin = Geometry.Point(block.origin);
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
            // The arguments a and b are not used in this stub, and any file whose first line is
            // not exactly VDSTANDIN 1 gives false, unlike VectorDraw, which reads drawing formats
            // such as DXF.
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
                    block = Blocks.Add(parts[1], Geometry.Point(Array.ConvertAll(new[] { parts[2], parts[3], parts[4] }, x => double.Parse(x, CultureInfo.InvariantCulture))));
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
            return Step(undoGroups, redoGroups, 0);
        }

        internal bool RedoStep()
        {
            return Step(redoGroups, undoGroups, 1);
        }

        /// <summary>
        /// Moves the last group of one list to the other and restores the entities as they were
        /// before (0) or after (1) it; false when there is none.
        /// </summary>
        private bool Step(List<vdFigure[][]> from, List<vdFigure[][]> to, int state)
        {
            if (from.Count == 0)
            {
                return false;
            }
            vdFigure[][] group = from[from.Count - 1];
            from.RemoveAt(from.Count - 1);
            to.Add(group);
            RestoreEntities(group[state]);
            return true;
        }
    }
}
