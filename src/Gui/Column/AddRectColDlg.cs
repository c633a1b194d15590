/*
 * Shows the column parameters as labelled rows built by ParameterDlg, then lets the caller read
 * them back through typed properties once the dialog closes. The constructor adds each control
 * with its resource item name and a default text. The labels and combo items take their texts only
 * when InitializeLanguage runs. The properties read the controls live, so each read reflects what
 * the boxes hold at that moment.
 */
using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.Column
{
    /// <summary>
    /// Sizes of a rectangle, I, cross, T, L or U column in model mm; the rotation in degrees.
    /// </summary>
    public class AddRectColDlg : ParameterDlg
    {
        private ComboBox comboBoxColumnType;
        private TextBox textBoxMiddle;
        private TextBox textBoxLevel;
        private TextBox textBoxUp;
        private TextBox textBoxDown;
        private TextBox textBoxLeft;
        private TextBox textBoxRight;
        private TextBox textBoxHorOffset;
        private TextBox textBoxVerOffset;
        private TextBox textBoxRotate;
        private CheckBox uiCheckBox1;
        private CheckBox uiCheckBox2;
        private CheckBox uiCheckBox3;
        private ComboBox comboBoxPlacement;

        public AddRectColDlg(StringParserService stringParserService)
            : base(stringParserService, "AddRectColDlg")
        {
            // Six items, indexes 0 to 5 as ColumnType lists them, with 0 chosen; SetTexts later
            // swaps each item text for the resource ColumnType.i but keeps the selected index.
            comboBoxColumnType = AddComboBox("ColumnType", 6, 0);
            // Rows appear in the order they are added, so reordering these calls reorders the
            // dialog.
            textBoxMiddle = AddTextBox("Middle", "500");
            textBoxLevel = AddTextBox("Level", "500");
            textBoxUp = AddTextBox("Up", "150");
            textBoxDown = AddTextBox("Down", "150");
            textBoxLeft = AddTextBox("Left", "150");
            textBoxRight = AddTextBox("Right", "150");
            textBoxHorOffset = AddTextBox("HorOffset", "0");
            textBoxVerOffset = AddTextBox("VerOffset", "0");
            textBoxRotate = AddTextBox("Rotate", "0");
            uiCheckBox1 = AddCheckBox("RotateByAxis", false);
            uiCheckBox2 = AddCheckBox("Fill", false);
            uiCheckBox3 = AddCheckBox("Thinline", false);
            // Two items; index 0 makes bSingle true.
            comboBoxPlacement = AddComboBox("Placement", 2, 0);
            // Called last so OK and Cancel sit in the button row, with Enter as OK and Esc as
            // Cancel.
            AddOKCancel();
        }

        /// <summary>
        /// 0 rectangle, 1 I, 2 cross, 3 T, 4 L, 5 U.
        /// </summary>
        public int ColumnType
        {
            get { return comboBoxColumnType.SelectedIndex; }
            // An index outside -1 to 5 makes the combo box throw.
            set { comboBoxColumnType.SelectedIndex = value; }
        }

        /// <summary>
        /// Each read parses the box text anew; an empty or non-numeric box, such as "15o", reads as
        /// 0, while "150" reads as 150.
        /// </summary>
        public double dShape_Up { get { return ToDouble(textBoxUp); } }
        public double dShape_Level { get { return ToDouble(textBoxLevel); } }
        public double dShape_Down { get { return ToDouble(textBoxDown); } }
        public double dShape_Left { get { return ToDouble(textBoxLeft); } }
        public double dShape_Middle { get { return ToDouble(textBoxMiddle); } }
        public double dShape_Right { get { return ToDouble(textBoxRight); } }
        public double dShape_HorOffset { get { return ToDouble(textBoxHorOffset); } }
        public double dShape_VerOffset { get { return ToDouble(textBoxVerOffset); } }
        public double dShape_Rotate { get { return ToDouble(textBoxRotate); } }
        /// <summary>Turns each column to the axis through its point.</summary>
        public bool Is_uiCheckBox1 { get { return uiCheckBox1.Checked; } }
        /// <summary>Fills the outline.</summary>
        public bool Is_uiCheckBox2 { get { return uiCheckBox2.Checked; } }
        /// <summary>Keeps the thin default line weight.</summary>
        public bool Is_uiCheckBox3 { get { return uiCheckBox3.Checked; } }
        /// <summary>True: one column per picked point; false: columns at the axis crossings in a window.</summary>
        public bool bSingle { get { return comboBoxPlacement.SelectedIndex == 0; } }
    }
}
