/*
 * Switches the drawing control to a fixed 3D view by running the view command with the "VISE"
 * code.
 */
using BELSAZO.DrawLib;
using AxVDrawLib5;
namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 显示斜轴侧视图命令
    /// </summary>
    public class CmdViewSE : AbstractDrawCmd
    {
        #region 成员方法

        public CmdViewSE()
            : base()
        {
            strID = "ViewSE";
        }

        /// <summary>
        /// 执行
        /// </summary>
        /// <returns></returns>
        public override bool Execute()
        {
            // Always returns true; the view call's outcome is not checked.
            axvdpro.CommandAction.View3D("VISE");

            return true;
        }

        #endregion
    }
}
