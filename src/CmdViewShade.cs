/*
 * Switches the view to shaded 3D display through the control's View3D action and reports success.
 */
using BELSAZO.CAD.Command;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    #region 着色视图
    public class CmdViewShade : AbstractDrawCmd
    {
        public CmdViewShade()
        {
            this.strID = "Shade";
        }

        public override bool Execute()
        {
            axvdpro.CommandAction.View3D("shade");
            return true;
        }
    }
    #endregion
}
