/*
 * Runs the default VDraw "Redo" command through the command manager; its result becomes the value
 * IsEnabled returns, and the toolbars are refreshed afterwards.
 */
namespace BELSAZO.CAD.Command
{
    public class CmdEditRedo : AbstractCmd
    {
        public CmdEditRedo()
        {
            this.strID = "Redo";
        }

        public override bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
        }

        public override bool Execute()
        {
            this.isEnabled = CAD.Gui.CmdMgr.Instance.DefaultVDrawCmd(this.strID);
            MAF.AbstractGUI.WorkbenchSingleton.Workbench.UpdateToolbars();
            return this.isEnabled;
        }
        
    }
}
