/*
 * Passes "wire" to the control's View3D command and always returns true.
 */
using BELSAZO.CAD.Command;

namespace BELSAZO.CAD.Command
{
    public class CmdViewWire : AbstractDrawCmd
    {
        public CmdViewWire()
        {
            this.strID = "Wire";
        }
        public override bool Execute()
        {
            axvdpro.CommandAction.View3D("wire");
            return true;
        }
    }
}
