/*
 * Passes the view code "VISW" to the control's View3D command and always returns true.
 */
using BELSAZO.CAD.Command;

namespace BELSAZO.CAD.Command
{
    public  class CmdViewSW:AbstractDrawCmd
    {
        public CmdViewSW()
        {
            this.strID = "ViewSW";
        }
        public override bool Execute()
        {
            axvdpro.CommandAction.View3D("VISW");
            return true;
        }
    }
}
