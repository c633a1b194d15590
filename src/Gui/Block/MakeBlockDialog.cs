using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;
using VDrawI5;

namespace BELSAZO.CAD.Gui.Block
{
    /// <summary>
    /// Name, base point and entities of a new block. The pick and select buttons set
    /// IsPickingBasePoint or IsSelectingObject and close the dialog; the command picks in the
    /// drawing and shows the dialog again.
    /// </summary>
    public class MakeBlockDialog : ParameterDlg
    {
        private vdDocument document;
        private TextBox textBoxBlockName;
        private TextBox textBoxBasePoint;
        private Label labelSelected;
        private ComboBox comboBoxSource;
        private vdSelection selectedObject;

        public bool IsPickingBasePoint { get; set; }
        public bool IsSelectingObject { get; set; }
        /// <summary>A block of this name exists already.</summary>
        public bool HasSameBlockName;
        /// <summary>The existing block of this name is refilled.</summary>
        public bool IsRedefine;

        public MakeBlockDialog(vdDocument document, StringParserService stringParserService)
            : base(stringParserService, "MakeBlockDialog")
        {
            this.document = document;
            textBoxBlockName = AddTextBox("BlockName", "");
            textBoxBasePoint = AddTextBox("BasePoint", "0,0,0");
            AddWide("PickBasePoint", new Button()).Click += delegate { IsPickingBasePoint = true; Close(); };
            labelSelected = AddRow("Selected", new Label());
            AddWide("SelectObject", new Button()).Click += delegate { IsSelectingObject = true; Close(); };
            comboBoxSource = AddComboBox("Source", 3, 0);
            AddOKCancel();
            InitializeLanguage();
            SelectedObject = document.Selections.FindName("VDRAW_PREVIOUS_SELSET");
        }

        public string BlockName { get { return textBoxBlockName.Text; } }
        public double[] BasePoint
        {
            get { return ToPoint(textBoxBasePoint); }
            set { textBoxBasePoint.Text = PointText(value); }
        }

        /// <summary>The entities that go into the block.</summary>
        public vdSelection SelectedObject
        {
            get { return selectedObject; }
            set
            {
                selectedObject = value;
                labelSelected.Text = value == null ? "0" : value.Count.ToString();
            }
        }

        /// <summary>The selected entities are erased.</summary>
        public bool IsDelete { get { return comboBoxSource.SelectedIndex == 2; } }
        /// <summary>The selected entities are replaced by an insert of the block.</summary>
        public bool IsConvert { get { return comboBoxSource.SelectedIndex == 1; } }

        /// <summary>
        /// OK needs a name; an existing name is kept only if the user agrees to redefine it.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                HasSameBlockName = document.Blocks.FindName(BlockName) != null;
                IsRedefine = HasSameBlockName && MessageBox.Show(this, GetText("Redefine"), Text, MessageBoxButtons.YesNo) == DialogResult.Yes;
                e.Cancel = BlockName.Length == 0 || (HasSameBlockName && !IsRedefine);
            }
            base.OnFormClosing(e);
        }
    }
}
