using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.Column
{
    /// <summary>
    /// Text and height of an original (in-place) label of a column or beam.
    /// </summary>
    public class ColumnOrgLabelDlg : ParameterDlg
    {
        private TextBox textBoxContent;
        private TextBox textBoxWordSize;
        private CheckBox checkBoxContinue;
        private CheckBox checkBoxSteelNum;
        private CheckBox checkBoxSteelTitle;

        public ColumnOrgLabelDlg(StringParserService stringParserService)
            : base(stringParserService, "ColumnOrgLabelDlg")
        {
            textBoxContent = AddTextBox("Content", "KZ1");
            textBoxWordSize = AddTextBox("WordSize", "3");
            checkBoxContinue = AddCheckBox("Continue", false);
            checkBoxSteelNum = AddCheckBox("SteelNum", true);
            checkBoxSteelTitle = AddCheckBox("SteelTitle", false);
            AddOKCancel();
        }

        /// <summary>Text height in drawing units.</summary>
        public double WordSize
        {
            get { return ToDouble(textBoxWordSize); }
            set { textBoxWordSize.Text = value.ToString(); }
        }

        public string wordContent { get { return textBoxContent.Text; } }
        /// <summary>Places labels until a pick is cancelled.</summary>
        public bool isContinue { get { return checkBoxContinue.Checked; } }
        /// <summary>Turns d, D, f, F before a digit into rebar grade symbols.</summary>
        public bool isSteelNum { get { return checkBoxSteelNum.Checked; } }
        /// <summary>Turns L, H, C, I before a digit into section steel symbols.</summary>
        public bool isSteelTitle { get { return checkBoxSteelTitle.Checked; } }
    }
}
