/*
 * Switches the active view to the 3D preset passed to View3D as "VINE" and reports success.
 */
namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 东北等轴测视图命令
    /// </summary>
    public class CmdViewNE : AbstractDrawCmd
    {
        public CmdViewNE()
        {
            this.strID = "ViewNE";
        }
        public override bool Execute()
        {
            this.axvdpro.CommandAction.View3D("VINE");
            return true;
        }
    }    
}
