/*
 * Command that switches the drawing to the top view through View3D and always reports success.
 */
namespace BELSAZO.CAD.Command
{
    public class CmdViewTop : AbstractDrawCmd
    {
        public CmdViewTop()
        {
            this.strID = "ViewTop";
        }
        public override bool Execute()
        {
            axvdpro.CommandAction.View3D("VTOP");
            return true;
        }
    }
}
