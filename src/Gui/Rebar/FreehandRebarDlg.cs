using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.Rebar
{
    /// <summary>
    /// Modeless parameters of a bar drawn point by point, read again while the command draws.
    /// </summary>
    public class FreehandRebarDlg : ModelessParameterDlg
    {
        private TextBox textBoxOffsetDistance;
        private TextBox textBoxRebarWidth;
        private TextBox textBoxStartMargin;
        private TextBox textBoxEndMargin;
        private ComboBox comboBoxHookType;
        private ComboBox comboBoxHookDir;

        public FreehandRebarDlg(StringParserService stringParserService)
            : base(stringParserService, "FreehandRebarDlg")
        {
            textBoxOffsetDistance = AddTextBox("OffsetDistance", "0");
            textBoxRebarWidth = AddTextBox("RebarWidth", "12");
            textBoxStartMargin = AddTextBox("StartMargin", "0");
            textBoxEndMargin = AddTextBox("EndMargin", "0");
            comboBoxHookType = AddComboBox("HookType", 4, 0);
            comboBoxHookDir = AddComboBox("HookDir", 2, 0);
            InitializeLanguage();
        }

        /// <summary>Projection of the bar ends, model mm.</summary>
        public double OffsetDistance { get { return ToDouble(textBoxOffsetDistance); } }
        /// <summary>Bar diameter, model mm.</summary>
        public double RebarWidth { get { return ToDouble(textBoxRebarWidth); } }
        public double StartMargin { get { return ToDouble(textBoxStartMargin); } }
        public double EndMargin { get { return ToDouble(textBoxEndMargin); } }
        /// <summary>0 none, 1 straight, 2 arc, 3 diagonal.</summary>
        public int HookType { get { return comboBoxHookType.SelectedIndex; } }
        /// <summary>0 up or left, 1 down or right.</summary>
        public int HookDir { get { return comboBoxHookDir.SelectedIndex; } }
    }
}
