/*
 * Switches the view to the left side view by passing "VLEFT" to View3D, and always reports
 * success.
 */
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 将视角转到左侧视图
    /// </summary>
    public class CmdViewLeft : AbstractDrawCmd
    {
        public CmdViewLeft()
        {
            strID = "ViewLeft";
        }

        public override bool Execute()
        {
            axvdpro.CommandAction.View3D("VLEFT");
            return true;
        }
    }
}
