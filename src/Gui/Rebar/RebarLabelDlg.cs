using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.Rebar
{
    /// <summary>
    /// Tells how a rebar number is placed before the command asks for it.
    /// </summary>
    public class RebarLabelDlg : ParameterDlg
    {
        public RebarLabelDlg(StringParserService stringParserService)
            : base(stringParserService, "RebarLabelDlg")
        {
            AddWide("Description", new Label()).AutoSize = true;
            AddButton("DIALOG.Button.OK", DialogResult.OK, null);
            InitializeLanguage();
        }
    }
}
