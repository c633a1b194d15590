/*
 * Undo command whose IsEnabled reports the result of the last Execute. Execute runs the default
 * undo through CmdMgr, keeps its success in isEnabled, and then refreshes the toolbars so the
 * button state follows it.
 */
#region Using directives

using BELSAZO.CAD.Gui;
using BELSAZO.MAF.AbstractGUI;

#endregion

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 系统命令 撤消操作
    /// </summary>
    public class CmdEditUndo : AbstractCmd
    {
        public CmdEditUndo()
        {
            strID = "Undo";
        }

        public override bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
        }
        public override bool Execute()
        {
            //现把撤销结果暂存入isEnabled
            isEnabled = CmdMgr.Instance.DefaultVDrawCmd(strID);

            // The toolbar refresh comes after isEnabled is stored, so IsEnabled already returns
            // the new value when the toolbars are refreshed.
            WorkbenchSingleton.Workbench.UpdateToolbars();
            return isEnabled;
        }
    }
}
