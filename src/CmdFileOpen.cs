/*
 * Opens a drawing file chosen in a file dialog and shows it in a new drawing view.
 */
using System.Windows.Forms;
using System.IO;


using BELSAZO.MAF.Base;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.CAD.Gui;
using BELSAZO.DrawLib.ViewControl;

namespace BELSAZO.CAD.Command
{
    public class CmdFileOpen : AbstractCmd
    {
        public CmdFileOpen()
        {
            strID = @"Open";

        }

        public override bool Execute()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = stringParserService.Parse("${res:CMD.File.Filter}");

            // Cancelling the dialog returns true with no change; false means the new view could
            // not be reached as an editable drawing.
            if (DialogResult.OK == dlg.ShowDialog())
            {
                WorkbenchSingleton.Workbench.ShowView(new CADDrawingView(dlg.FileName));
                

                IBaseViewContent pActiveVdrawView = null;
                if (WorkbenchSingleton.Workbench.WorkbenchLayout.ActiveWorkbenchwindow != null)
                {
                    IViewContent pViewContent = WorkbenchSingleton.Workbench.WorkbenchLayout.ActiveWorkbenchwindow.ActiveViewContent;
                    //判断符合矢量图的从IViewContent派生出属性的要求不？
                    if (pViewContent.GetType() == typeof(CADDrawingView))
                    {
                        pActiveVdrawView = pViewContent as IBaseViewContent;
                    }

                }

                if (pActiveVdrawView == null || !pActiveVdrawView.CanEdit())
                {
                    return false;
                }

                if (pActiveVdrawView.Control.GetType() != typeof(VDrawControl))
                {
                    return false;
                }

                VDrawControl pVdrawControl = (VDrawControl)pActiveVdrawView.Control;

                pVdrawControl.VDraw.ActiveDocument.Open(dlg.FileName,0,0);






            }

            return true;

        }

    }
}
