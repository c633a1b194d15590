using System.Windows.Forms;
using VDrawI5;
using BELSAZO.CAD.Config;

using BELSAZO.MAF.Base;
using BELSAZO.MAF.AbstractGUI;

namespace BELSAZO.CAD.Command
{
    public class CmdFileClose : AbstractDrawCmd 
    {
        public CmdFileClose() 
        {
            strID = "Close";
        }

        /// <summary>
        /// A modified document prompts Yes, No or Cancel. Only Yes saves, falling back to Save As
        /// when Save returns false; Cancel keeps the window open.
        /// </summary>
        public override bool Execute() 
        {
            if (axvdpro.ActiveDocument.IsModified())
            {
                DialogResult dlgResult = DialogResult.Cancel;
                dlgResult = MessageBox.Show(null,
                                            AbstractCmd.stringParserService.Parse("${res:DIALOG.Save.Text}"),
                                            AbstractCmd.stringParserService.Parse("${res:MainWindow.DialogName}"),
                                            MessageBoxButtons.YesNoCancel,
                                            MessageBoxIcon.Warning
                                          );
                if (dlgResult == DialogResult.Cancel)
                {
                    return false;
                }
                if (dlgResult == DialogResult.Yes)
                {
                    bool bFlag = axvdpro.ActiveDocument.Save();
                    if (false == bFlag)
                    {
                        CmdFileSaveAs.SaveAs(axvdpro);
                    }
                }

            }
            // The window is closed after Yes or No.
            WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.CloseWindow( true );
            
            return true;
        }
    }
}
