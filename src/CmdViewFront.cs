/*
 * Two view commands: ViewFront asks the control for the VFRONT 3D view, and Redraw repaints the
 * control. Each sets its ID in the constructor and returns true.
 */
using VDrawI5;
using AxVDrawLib5;
using BELSAZO.CAD;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// Displays a front view.
    /// </summary>
    public class CmdViewFront : AbstractDrawCmd
    {
        public CmdViewFront()
        {
            strID = "ViewFront";
        }

        public override bool Execute()
        {
            axvdpro.CommandAction.View3D("VFRONT");

            return true;
        }
    }

    public class CmdViewRedraw : AbstractDrawCmd
    {
        public CmdViewRedraw()
        {
            strID = "Redraw";
        }

        public override bool Execute()
        {
            axvdpro.Redraw();
            return true;
        }
    }
}
