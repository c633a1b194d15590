/*
 * Toggles the workbench between full-screen and normal display each time it runs, by flipping the
 * shared FullScreen flag, and always returns true.
 */
using BELSAZO.MAF.AbstractGUI;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 视图--视窗--清屏：切换清屏与不清屏
    /// </summary>
    public class CmdViewCleanScreen : BELSAZO.CAD.Command.AbstractCmd
    {
        public CmdViewCleanScreen()
        {
            strID = "CleanScreen";
        }

        public override bool Execute()
        {
            WorkbenchSingleton.Workbench.FullScreen = !WorkbenchSingleton.Workbench.FullScreen;
            return true;
        }
    }
}
