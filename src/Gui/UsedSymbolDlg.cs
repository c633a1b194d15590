using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui
{
    /// <summary>
    /// Chooses one of the common symbols; strCmd is the id of the command that draws it.
    /// </summary>
    public class UsedSymbolDlg : ParameterDlg
    {
        private static readonly string[] astrCommands = new string[] { "BZHBG", "XTSY" };
        private ComboBox comboBoxSymbol;

        public UsedSymbolDlg(StringParserService stringParserService)
            : base(stringParserService, "UsedSymbolDlg")
        {
            comboBoxSymbol = AddComboBox("Symbol", astrCommands.Length, 0);
            AddOKCancel();
            InitializeLanguage();
        }

        public string strCmd { get { return astrCommands[comboBoxSymbol.SelectedIndex]; } }
    }
}
