using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.Text
{
    /// <summary>
    /// Lines of text placed one below the other. The height is the paper height times the
    /// scale; the row space is a multiple of the height; longer lines are split after
    /// the maximum number of characters.
    /// </summary>
    public class CmdTextMultiInputDlg : ParameterDlg
    {
        public RichTextBox richTextBox_Content;
        public ComboBox comboBox_WordSize;
        public TextBox textBox_Scale;
        public TextBox textBox_RowSpace;
        public TextBox textBox_MaxWords;

        public CmdTextMultiInputDlg(StringParserService stringParserService)
            : base(stringParserService, "CmdTextMultiInputDlg")
        {
            richTextBox_Content = AddRow("Content", new RichTextBox());
            richTextBox_Content.Size = new System.Drawing.Size(300, 120);
            comboBox_WordSize = AddRow("WordSize", new ComboBox());
            comboBox_WordSize.Items.AddRange(new object[] { "2.5", "3", "3.5", "5", "7", "10" });
            comboBox_WordSize.Text = "3.5";
            textBox_Scale = AddTextBox("Scale", "100");
            textBox_RowSpace = AddTextBox("RowSpace", "0.5");
            textBox_MaxWords = AddTextBox("MaxWords", "40");
            CancelButton = AddButton("DIALOG.Button.Cancel", DialogResult.Cancel, null);
            AddButton("DIALOG.Button.OK", DialogResult.OK, null);
            InitializeLanguage();
        }
    }
}
