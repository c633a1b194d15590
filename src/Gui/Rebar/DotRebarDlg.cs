using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.Rebar
{
    /// <summary>
    /// Modeless parameters of dot bars: one at each pick, or a row by count or by spacing.
    /// </summary>
    public class DotRebarDlg : ModelessParameterDlg
    {
        private CheckBox checkBoxMulti;
        private ComboBox comboBoxMode;
        private TextBox textBoxDotCount;
        private TextBox textBoxDotDis;

        public DotRebarDlg(StringParserService stringParserService)
            : base(stringParserService, "DotRebarDlg")
        {
            checkBoxMulti = AddCheckBox("Multi", false);
            comboBoxMode = AddComboBox("Mode", 2, 0);
            textBoxDotCount = AddTextBox("DotCount", "5");
            textBoxDotDis = AddTextBox("DotDis", "200");
            InitializeLanguage();
        }

        /// <summary>A row of dots along a line or arc; false places one dot per pick.</summary>
        public bool IsMulti { get { return checkBoxMulti.Checked; } }
        /// <summary>The row is split by DotCount; false spaces it by DotDis.</summary>
        public bool IsCountMode { get { return comboBoxMode.SelectedIndex == 0; } }
        public int DotCount { get { return ToInt(textBoxDotCount); } }
        /// <summary>Spacing of the dots, model mm.</summary>
        public double DotDis { get { return ToDouble(textBoxDotDis); } }
    }
}
