/*
 * Gathers the shape, size, offsets, fill and placement of a circle or polygon column in rows built
 * with the ParameterDlg helpers. Typed properties then read the boxes back as numbers and turn
 * combo indexes into flags.
 */
using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.Column
{
    /// <summary>
    /// A circle or regular polygon column; sizes in model mm.
    /// </summary>
    public class AddCircleColDlg : ParameterDlg
    {
        private ComboBox comboBoxShape;
        private TextBox textBoxRadius;
        private TextBox textBoxBorder;
        private TextBox textBoxThick;
        private TextBox textBoxHorOffSet;
        private TextBox textBoxVerOffSet;
        private CheckBox checkBoxFill;
        private CheckBox checkBoxThinline;
        private ComboBox comboBoxPlacement;

        public AddCircleColDlg(StringParserService stringParserService)
            : base(stringParserService, "AddCircleColDlg")
        {
            // Two items: index 0 is read as IsCircle and index 1 as IsPolygon.
            comboBoxShape = AddComboBox("Shape", 2, 0);
            textBoxRadius = AddTextBox("Radius", "250");
            // Thick is added before Border, so the wall thickness row appears above the side count
            // row.
            textBoxThick = AddTextBox("Thick", "0");
            textBoxBorder = AddTextBox("Border", "6");
            textBoxHorOffSet = AddTextBox("HorOffSet", "0");
            textBoxVerOffSet = AddTextBox("VerOffSet", "0");
            checkBoxFill = AddCheckBox("Fill", false);
            checkBoxThinline = AddCheckBox("Thinline", false);
            // Two items; only index 0 sets IsSingle.
            comboBoxPlacement = AddComboBox("Placement", 2, 0);
            AddOKCancel();
        }

        public double dShape_Radius { get { return ToDouble(textBoxRadius); } }
        public double dShape_HorOffSet { get { return ToDouble(textBoxHorOffSet); } }
        public double dShape_VerOffSet { get { return ToDouble(textBoxVerOffSet); } }
        /// <summary>Wall thickness of a hollow circle column; 0 draws it solid.</summary>
        public double dShape_Thick { get { return ToDouble(textBoxThick); } }
        /// <summary>Number of sides of the polygon.</summary>
        public int dShape_Border { get { return ToInt(textBoxBorder); } }
        /// <summary>
        /// Both flags compare SelectedIndex, so exactly one of them holds while a shape is
        /// selected.
        /// </summary>
        public bool IsCircle { get { return comboBoxShape.SelectedIndex == 0; } }
        public bool IsPolygon { get { return comboBoxShape.SelectedIndex == 1; } }
        public bool IsSingle { get { return comboBoxPlacement.SelectedIndex == 0; } }
        public bool IsFill { get { return checkBoxFill.Checked; } }
        public bool IsThinline { get { return checkBoxThinline.Checked; } }
    }
}
