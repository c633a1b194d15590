/*
 * Switches the 3D view to the bottom view by passing VBOTTOM to View3D, and reports success
 * without checking the result.
 */
namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 工具栏,菜单,键盘 3视图切换,底视图
    /// </summary>
    public class CmdViewBottom : BELSAZO.CAD.Command.AbstractDrawCmd
    {
        public CmdViewBottom()
        {
            strID = "ViewBottom";
        }
        public override bool Execute()
        {
            axvdpro.CommandAction.View3D("VBOTTOM");
            return true;
        }
    }
}
