/*
 * Opens a new drawing view in the workbench. If the resulting active view is editable and hosts a
 * VDraw control, it zooms that view to a fixed window and raises an active-view-changed
 * notification.
 */
using BELSAZO.MAF.AddInSystem;
using BELSAZO.DrawLib;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.DrawLib.ViewControl;
using BELSAZO.CAD.Gui;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 文件新建命令
    /// </summary>
    public class CmdFileNew : AbstractCmd
    {
        public CmdFileNew()
            : base()
        {
            // Command identifier that the command framework uses to find this command.
            strID = "New";
        }

        #region 重载方法

        /// <summary>
        /// 执行命令
        /// </summary>
        /// <returns></returns>
        public override bool Execute()
        {
            BELSAZO.MAF.AbstractGUI.WorkbenchSingleton.Workbench.ShowView(new CADDrawingView("CADVIEW"));
            // The new view is read back through the workbench layout rather than from the
            // constructed object, so the checks below apply to whichever view the layout reports
            // as active.
            IBaseViewContent viewTemp = null;
            if (WorkbenchSingleton.Workbench.WorkbenchLayout.ActiveWorkbenchwindow != null)
                viewTemp = WorkbenchSingleton.Workbench.WorkbenchLayout.ActiveWorkbenchwindow.ActiveViewContent;

            if (viewTemp ==null || !viewTemp.CanEdit())
                return false;

            if (viewTemp.Control is VDrawControl)
            {
                AxVDrawLib5.AxVDraw axVDraw = ((VDrawControl)viewTemp.Control).VDraw;
                // Zoom window from (-500,-150) to (500,150), a 1000 by 300 area centred on the
                // origin.
                axVDraw.CommandAction.Zoom("W", new double[] { -500, -150, 0 }, new double[] { 500, 150, 0 });
                // Notifies listeners only after the zoom, so they see the final extents; false is
                // returned for any view that is not a VDraw control.
                Msg.msgActiveViewChange.OnActiveViewChanged(false,false,false,true);
                return true;
            }
            return false;
        }
        #endregion
    }
}
