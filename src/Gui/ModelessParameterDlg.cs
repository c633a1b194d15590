using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui
{
    /// <summary>
    /// A parameter dialog shown beside the drawing while a command runs and reads it again as it
    /// draws; showing it leaves the focus on the drawing.
    /// </summary>
    public class ModelessParameterDlg : ParameterDlg
    {
        public ModelessParameterDlg(StringParserService stringParserService, string strDialogName)
            : base(stringParserService, strDialogName)
        {
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }
    }
}
