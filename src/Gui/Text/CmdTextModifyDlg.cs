/*
 * Builds a dialog of one text box, 300 pixels wide, above OK and Cancel buttons; the box is a
 * public field, so code outside the dialog can read or set its text.
 */
using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.Text
{
    /// <summary>
    /// Edits the string of one text.
    /// </summary>
    public class CmdTextModifyDlg : ParameterDlg
    {
        public TextBox textBox_Content;

        public CmdTextModifyDlg(StringParserService stringParserService)
            : base(stringParserService, "CmdTextModifyDlg")
        {
            textBox_Content = AddTextBox("Content", "");
            // The width is set after AddTextBox, so it replaces any width that call gave the box.
            textBox_Content.Width = 300;
            AddOKCancel();
            InitializeLanguage();
        }
    }
}
