using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.MAF.Base.GUI.Dialogs
{
    /// <summary>
    /// Shows how commands are started and answered at the command line.
    /// </summary>
    public class ShortCutDefDlg : Form
    {
        public ShortCutDefDlg()
        {
            StringParserService stringParserService = (StringParserService)ServiceManager.Services.GetService(typeof(StringParserService));
            Text = stringParserService.Parse("${res:DIALOG.ShortCutDefDlg.Title}");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FlowLayoutPanel panel = new FlowLayoutPanel();
            panel.FlowDirection = FlowDirection.TopDown;
            panel.AutoSize = true;
            panel.Padding = new Padding(8);
            for (int i = 1; i <= 3; i++)
            {
                Label label = new Label();
                label.AutoSize = true;
                label.Text = stringParserService.Parse("${res:DIALOG.ShortCutDefDlg.Text" + i + "}");
                panel.Controls.Add(label);
            }
            Button button = new Button();
            button.Text = stringParserService.Parse("${res:DIALOG.Button.Close}");
            button.DialogResult = DialogResult.Cancel;
            panel.Controls.Add(button);
            Controls.Add(panel);
            CancelButton = button;
        }
    }
}
