/*
 * Opens the text style dialog on the drawing control, passes in whether big fonts were chosen on
 * the previous run, and keeps the dialog's big-font choice afterwards so the next run starts from
 * it.
 */
namespace BELSAZO.CAD.Command
{
    using BELSAZO.CAD.Gui;
    using System.Windows.Forms;
    using BELSAZO.MAF.AbstractGUI;

    public class CmdFormatTextStyle : AbstractDrawCmd
    {
        private bool bUsebigFont = false;

        public CmdFormatTextStyle()
        {
            base.strID = "TextStyle";
        }

        public override bool Execute()
        {
            TextStyleDlg dlg = new TextStyleDlg(bUsebigFont);
            dlg.Owner = (Form)WorkbenchSingleton.Workbench;
            dlg.StringService = AbstractCmd.stringParserService;
            dlg.VDraw = axvdpro;
            dlg.InitializeLanguage();
            dlg.InitLoadFont();
            dlg.LoadTextStyles();
            dlg.ShowDialog();
            // Read after the modal dialog closes, whatever button closed it.
            bUsebigFont = dlg.bBigFont;
            return true;
        }
    }
}
