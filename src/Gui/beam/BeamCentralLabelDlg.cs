using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.beam
{
    /// <summary>
    /// Lines of a central beam label.
    /// </summary>
    public class BeamCentralLabelDlg : ParameterDlg
    {
        private TextBox textBoxContent;
        private CheckBox checkBoxMagnify;

        public BeamCentralLabelDlg(StringParserService stringParserService)
            : base(stringParserService, "BeamCentralLabelDlg")
        {
            textBoxContent = AddRow("Content", new TextBox());
            textBoxContent.Multiline = true;
            textBoxContent.AcceptsReturn = true;
            textBoxContent.Height = 80;
            textBoxContent.Lines = new string[] { "KL1(2) 250x600", "d8@100/200(2)", "2D20;4D22" };
            checkBoxMagnify = AddCheckBox("MagnifyFirstRow", true);
            AddOKCancel();
            InitializeLanguage();
        }

        /// <summary>Draws the first line larger.</summary>
        public bool IsMagnifyFirstRow { get { return checkBoxMagnify.Checked; } }
        /// <summary>The lines; one empty line when there is no text.</summary>
        public string[] TotalContent { get { return textBoxContent.Lines.Length == 0 ? new string[] { "" } : textBoxContent.Lines; } }
    }
}
