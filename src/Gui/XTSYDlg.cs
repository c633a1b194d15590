using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui
{
    /// <summary>
    /// Tells how the detail index symbol is drawn before the command asks for its points.
    /// </summary>
    public class XTSYDlg : ParameterDlg
    {
        public XTSYDlg(StringParserService stringParserService)
            : base(stringParserService, "XTSYDlg")
        {
            AddWide("Description", new Label()).AutoSize = true;
            AddOKCancel();
            InitializeLanguage();
        }
    }
}
