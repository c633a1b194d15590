using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.beam
{
    /// <summary>
    /// Modeless beam parameters, read again while the command draws.
    /// </summary>
    public class BeamByAxisDlg : MemberByAxisDlg
    {
        private TextBox textBoxBeamWidth;
        private TextBox textBoxEccent;
        private ComboBox comboBoxBeamType;
        private CheckBox checkBoxSeries;
        private ComboBox comboBoxLine;

        public BeamByAxisDlg(StringParserService stringParserService)
            : base(stringParserService, "BeamByAxisDlg")
        {
            textBoxBeamWidth = AddTextBox("BeamWidth", "250");
            textBoxEccent = AddTextBox("Eccent", "0");
            comboBoxBeamType = AddComboBox("BeamType", 2, 0);
            checkBoxSeries = AddCheckBox("Series", true);
            comboBoxLine = AddComboBox("Line", 2, 0);
        }

        /// <summary>Beam width, model mm.</summary>
        public double BeamWidth { get { return ToDouble(textBoxBeamWidth); } }
        /// <summary>Offset of the beam centre from the picked line, model mm.</summary>
        public double Eccent { get { return ToDouble(textBoxEccent); } }
        public bool IsMainBeam { get { return comboBoxBeamType.SelectedIndex == 0; } }
        /// <summary>Joins the segments into one continuous beam.</summary>
        public bool IsSeriesBeam { get { return checkBoxSeries.Checked; } }
        /// <summary>Solid border lines; false draws them dashed.</summary>
        public bool IsRealLine { get { return comboBoxLine.SelectedIndex == 0; } }
    }
}
