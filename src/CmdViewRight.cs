/*
 * Switches the view to the right side view by passing "VRIGHT" to View3D, and always reports
 * success.
 */
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 将视角转到右侧视图
    /// </summary>
    public class CmdViewRight : AbstractDrawCmd
    {
        public CmdViewRight()
        {
            strID = "ViewRight";
        }

        public override bool Execute()
        {
            axvdpro.CommandAction.View3D("VRIGHT");
            return true;
        }
    }
}
