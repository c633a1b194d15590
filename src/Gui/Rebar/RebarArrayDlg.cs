using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.Rebar
{
    /// <summary>
    /// Modeless parameters of a row of bars, read again while the command draws.
    /// </summary>
    public class RebarArrayDlg : ModelessParameterDlg
    {
        private TextBox textBoxDistance;
        private TextBox textBoxRebarWidth;
        private ComboBox comboBoxHookType;

        public RebarArrayDlg(StringParserService stringParserService)
            : base(stringParserService, "RebarArrayDlg")
        {
            textBoxDistance = AddTextBox("Distance", "200");
            textBoxRebarWidth = AddTextBox("RebarWidth", "12");
            comboBoxHookType = AddComboBox("HookType", 4, 0);
            InitializeLanguage();
        }

        /// <summary>Spacing of the bars, model mm.</summary>
        public double Distance { get { return ToDouble(textBoxDistance); } }
        /// <summary>Bar diameter, model mm.</summary>
        public double RebarWidth { get { return ToDouble(textBoxRebarWidth); } }
        /// <summary>0 none, 1 straight, 2 arc, 3 diagonal.</summary>
        public int HookType { get { return comboBoxHookType.SelectedIndex; } }
    }
}
