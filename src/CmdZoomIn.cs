/*
 * Zooms the view in by a factor of 1.5 through the drawing control and always reports success.
 */
namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// Toolbar mouse click action handler
    /// </summary>
    public class CmdZoomIn : AbstractDrawCmd
    {
        public CmdZoomIn() : base()
        {
            strID = "ZoomIn";
        }

        public override bool Execute()
        {
            axvdpro.CommandAction.Zoom("S", 1.5, "USER");
            return true;
        }
    }
}
