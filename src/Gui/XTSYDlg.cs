using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui
{
    /// <summary>
    /// The texts of a detail index symbol, asked for before the command takes its points.
    /// </summary>
    public class XTSYDlg : ParameterDlg
    {
        private TextBox textBoxIndex;
        private TextBox textBoxDYTH;
        private TextBox textBoxUpText;
        private TextBox textBoxDownText;

        public XTSYDlg(StringParserService stringParserService)
            : base(stringParserService, "XTSYDlg")
        {
            AddWide("Description", new Label()).AutoSize = true;
            textBoxIndex = AddTextBox("Index", "1");
            textBoxDYTH = AddTextBox("DYTH", "-");
            textBoxUpText = AddTextBox("UpText", "");
            textBoxDownText = AddTextBox("DownText", "");
            AddOKCancel();
            InitializeLanguage();
        }

        /// <summary>Number of the detail, written in the circle.</summary>
        public string strIndex { get { return textBoxIndex.Text; } }
        /// <summary>Number of the sheet that holds the detail; "-" for this sheet.</summary>
        public string strDYTH { get { return textBoxDYTH.Text; } }
        /// <summary>The two lines of description beside the circle.</summary>
        public string strUpText { get { return textBoxUpText.Text; } }
        public string strDownText { get { return textBoxDownText.Text; } }
    }
}
