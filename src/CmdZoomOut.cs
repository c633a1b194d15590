/*
 * Zooms by calling the library's Zoom with "S", factor 0.667 and "USER", and always returns true.
 */
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    public class CmdZoomOut : AbstractDrawCmd
    {
        public CmdZoomOut()
        {
            strID = "ZoomOut";
        }


        public override bool Execute()
        {
            axvdpro.CommandAction.Zoom("S", 0.667, "USER");
            return true;
        }
    }
}
