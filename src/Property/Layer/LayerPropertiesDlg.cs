/*
 * Edits the drawing's layers in a dialog. OnLoad fills the line-type box with the five fixed pens
 * and then the document's own line types, and builds the list with FillList. Picking a row makes
 * ShowSelected copy that layer into the controls; changing a control makes ApplySelected write
 * back to the layer and its row. New and Current change the document and rebuild the list through
 * FillList. CurLayerName should be set before the dialog loads, since the list marks the current
 * layer from it.
 */
using System.Drawing;
using System.Windows.Forms;
using AxVDrawLib5;
using BELSAZO.CAD.Gui;
using VDrawI5;

namespace BELSAZO.CAD.Property.Layer
{
    /// <summary>
    /// The drawing's layers: makes new ones, changes the colour and line type of the selected
    /// one, and sets the current layer. Every change goes to the drawing at once.
    /// </summary>
    public class LayerPropertiesDlg : ParameterDlg
    {
        /// <summary>
        /// Combo item i stands for pen i for these five, so their order must follow the pen numbers
        /// 0 to 4.
        /// </summary>
        private static readonly string[] astrPens = new string[] { "Continuous", "Dash", "Dot", "DashDot", "DashDotDot" };
        private AxVDraw vdraw;
        private ListView listViewLayers;
        private NumericUpDown numericColor;
        private ComboBox comboBoxLineType;
        private TextBox textBoxNewName;
        private Button buttonNew;
        private Button buttonCurrent;
        /// <summary>
        /// Set while ShowSelected fills the controls, so their change events do not write those
        /// values straight back to the layer.
        /// </summary>
        private bool bFilling;

        /// <summary>The current layer; the list marks it.</summary>
        public string CurLayerName;

        public LayerPropertiesDlg(AxVDraw vdraw)
            : base(null, "LayerPropertiesDlg")
        {
            this.vdraw = vdraw;
            listViewLayers = AddWide(null, new ListView());
            listViewLayers.View = View.Details;
            listViewLayers.FullRowSelect = true;
            listViewLayers.HideSelection = false;
            listViewLayers.MultiSelect = false;
            listViewLayers.Size = new Size(360, 200);
            // The untitled first column holds the "*" mark; SelectedLayer finds the layer by the
            // name in column 1.
            listViewLayers.Columns.Add("", 24);
            listViewLayers.Columns.Add("", 140);
            listViewLayers.Columns.Add("", 60);
            listViewLayers.Columns.Add("", 130);
            listViewLayers.SelectedIndexChanged += delegate { ShowSelected(); };
            numericColor = AddRow("Color", new NumericUpDown());
            // Colour indexes outside 1 to 255 are clamped by ShowSelected, because setting Value
            // out of range throws.
            numericColor.Minimum = 1;
            numericColor.Maximum = 255;
            numericColor.ValueChanged += delegate { ApplySelected(); };
            comboBoxLineType = AddRow("LineType", new ComboBox());
            comboBoxLineType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxLineType.SelectedIndexChanged += delegate { ApplySelected(); };
            textBoxNewName = AddTextBox("NewName", "");
            // Current and New use DialogResult.None so the dialog stays open; only Close ends it,
            // with OK.
            AcceptButton = AddButton("DIALOG.Button.Close", DialogResult.OK, null);
            buttonCurrent = AddButton("DIALOG.LayerPropertiesDlg.Current", DialogResult.None, delegate { SetCurrent(); });
            buttonNew = AddButton("DIALOG.LayerPropertiesDlg.New", DialogResult.None, delegate { NewLayer(); });
        }

        public AxVDraw VDraw
        {
            set { vdraw = value; }
        }

        /// <summary>
        /// Sets the texts, with the column titles of the layer list.
        /// </summary>
        public void SetColumnHeaderText()
        {
            InitializeLanguage();
            listViewLayers.Columns[1].Text = GetText("Name");
            listViewLayers.Columns[2].Text = GetText("Color");
            listViewLayers.Columns[3].Text = GetText("LineType");
        }

        /// <summary>
        /// Draws the pictures of the New (a plus) and Current (a tick) buttons.
        /// </summary>
        public void SetButtonImage()
        {
            // The plus is two strokes crossing at (8, 8); the tick is one three-point stroke. Both
            // fit the 16 by 16 bitmap.
            buttonNew.Image = DrawImage(new Point[] { new Point(8, 2), new Point(8, 14) }, new Point[] { new Point(2, 8), new Point(14, 8) });
            buttonCurrent.Image = DrawImage(new Point[] { new Point(2, 8), new Point(6, 13), new Point(14, 3) });
            buttonNew.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonCurrent.TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        private static Bitmap DrawImage(params Point[][] strokes)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Pen pen = new Pen(Color.DarkGreen, 2))
            {
                foreach (Point[] stroke in strokes)
                {
                    graphics.DrawLines(pen, stroke);
                }
            }
            return bitmap;
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            comboBoxLineType.Items.AddRange(astrPens);
            vdLineTypes lineTypes = vdraw.ActiveDocument.LineTypes;
            for (int i = 0; i < lineTypes.Count; i++)
            {
                // Only the first word of each line type's Comments is shown, so item 5 + i is
                // document line type i.
                comboBoxLineType.Items.Add(lineTypes[i].Comments.Split(' ')[0]);
            }
            FillList(CurLayerName);
        }

        /// <summary>
        /// One row per layer: a mark for the current one, name, colour index and line type. The
        /// row of strSelected is selected.
        /// </summary>
        private void FillList(string strSelected)
        {
            listViewLayers.Items.Clear();
            foreach (vdLayer layer in vdraw.ActiveDocument.Layers)
            {
                // The mark follows CurLayerName, not the document's active layer.
                ListViewItem item = new ListViewItem(new string[] { layer.Name == CurLayerName ? "*" : "", layer.Name, layer.PenColor.ColorIndex.ToString(), LineTypeName(layer.PenStyle) });
                listViewLayers.Items.Add(item);
                item.Selected = layer.Name == strSelected;
            }
        }

        private string LineTypeName(VdConstPen pen)
        {
            int nIndex = LineTypeIndex(pen);
            // Pens with no combo item are shown by their enum name.
            return nIndex < 0 ? pen.ToString() : (string)comboBoxLineType.Items[nIndex];
        }

        /// <summary>
        /// Pens 0 to 4 are the first items, document line type i (pen 100 + i) follows them.
        /// </summary>
        private int LineTypeIndex(VdConstPen pen)
        {
            int nPen = (int)pen;
            // Pen 3 gives index 3; pen 102 gives 102 - 100 + 5 = 7. Pens 5 to 99 give negative
            // indexes and so -1.
            int nIndex = nPen < astrPens.Length ? nPen : nPen - 100 + astrPens.Length;
            return nIndex >= 0 && nIndex < comboBoxLineType.Items.Count ? nIndex : -1;
        }

        private vdLayer SelectedLayer
        {
            // Null when nothing is selected or no layer has the name shown in the row.
            get { return listViewLayers.SelectedItems.Count == 0 ? null : vdraw.ActiveDocument.Layers.FindName(listViewLayers.SelectedItems[0].SubItems[1].Text); }
        }

        private void ShowSelected()
        {
            vdLayer layer = SelectedLayer;
            if (layer == null)
            {
                return;
            }
            bFilling = true;
            numericColor.Value = System.Math.Max(1, System.Math.Min(255, (int)layer.PenColor.ColorIndex));
            // -1 clears the line-type box for pens it cannot show.
            comboBoxLineType.SelectedIndex = LineTypeIndex(layer.PenStyle);
            bFilling = false;
        }

        private void ApplySelected()
        {
            vdLayer layer = SelectedLayer;
            if (bFilling || layer == null)
            {
                return;
            }
            layer.PenColor.ColorIndex = (short)numericColor.Value;
            // With no line type selected, the layer keeps its pen style.
            if (comboBoxLineType.SelectedIndex >= 0)
            {
                int nIndex = comboBoxLineType.SelectedIndex;
                // Inverse of LineTypeIndex: index 7 gives pen 7 - 5 + 100 = 102.
                layer.PenStyle = (VdConstPen)(nIndex < astrPens.Length ? nIndex : nIndex - astrPens.Length + 100);
            }
            // SelectedLayer was non-null, so a selected item exists here.
            ListViewItem item = listViewLayers.SelectedItems[0];
            item.SubItems[2].Text = layer.PenColor.ColorIndex.ToString();
            item.SubItems[3].Text = LineTypeName(layer.PenStyle);
        }

        /// <summary>
        /// Adds the layer named in the box, or "Layer" with the first free number, and selects it.
        /// </summary>
        private void NewLayer()
        {
            string strName = textBoxNewName.Text.Trim();
            // Runs only when the box is empty; with Layer1 and Layer2 taken it stops at "Layer3".
            for (int i = 1; strName.Length == 0; i++)
            {
                if (vdraw.ActiveDocument.Layers.FindName("Layer" + i) == null)
                {
                    strName = "Layer" + i;
                }
            }
            vdraw.ActiveDocument.Layers.Add(strName);
            textBoxNewName.Text = "";
            // The rebuilt list selects the new layer, which fills the controls through
            // ShowSelected.
            FillList(strName);
        }

        private void SetCurrent()
        {
            vdLayer layer = SelectedLayer;
            if (layer != null)
            {
                // Both the document's active layer and CurLayerName change, so FillList moves the
                // mark and keeps this row selected.
                vdraw.ActiveDocument.ActiveLayer = layer;
                CurLayerName = layer.Name;
                FillList(CurLayerName);
            }
        }
    }
}
