/*
 * Collects one label for all selected columns: text, text height, a style index and an overstrike
 * flag, with OK and Cancel rows from ParameterDlg; the caller reads the values through the
 * properties.
 */
using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.Column
{
    /// <summary>
    /// One label text put on every selected column.
    /// </summary>
    public class MultiColumnLabelDlg : ParameterDlg
    {
        private TextBox textBoxContent;
        private TextBox textBoxWordHight;
        private ComboBox comboBoxStyle;
        private CheckBox checkBoxOverStriking;

        public MultiColumnLabelDlg(StringParserService stringParserService)
            : base(stringParserService, "MultiColumnLabelDlg")
        {
            // Default text and height appear in the boxes until the user edits them.
            textBoxContent = AddTextBox("Content", "KZ1");
            textBoxWordHight = AddTextBox("WordHight", "4.5");
            // Three style items with the first selected, so choosedNum starts at 1; the items hold
            // the digits 0 to 2 until SetTexts swaps in the resource texts for items .0 to .2.
            comboBoxStyle = AddComboBox("Style", 3, 0);
            checkBoxOverStriking = AddCheckBox("OverStriking", false);
            AddOKCancel();
        }

        /// <summary>Text height in drawing units.</summary>
        public double WordHight
        {
            get { return ToDouble(textBoxWordHight); }
            set { textBoxWordHight.Text = value.ToString(); }
        }

        public string wordContent { get { return textBoxContent.Text; } }
        public bool isOverStriking { get { return checkBoxOverStriking.Checked; } }
        /// <summary>1 leader and underline, 2 leader only, 3 text only.</summary>
        public int choosedNum { get { return comboBoxStyle.SelectedIndex + 1; } }
    }
}
