using VDrawI5;
using AxVDrawLib5;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// Summary description for ZommExtend.
	/// </summary>
	/// <example>在模块文件中添加
	/// <code>
	/// <CmdText Text="es" cmdClass="BELSAZO.CAD.Command.CmdZoomExtend"/>
	/// </code>
	/// </example>
    public class CmdZoomExtend : AbstractDrawCmd
    {
        /// <summary>
        /// 必须
        /// </summary>
        public CmdZoomExtend()
        {
            strID = "ZoomExtend";
        }

        /// <summary>
        /// 必须
        /// </summary>
        public override bool Execute()
        {
            // Zooms to the extents of the drawing; the two USER arguments leave the corners to the
            // control, and the command always reports success.
            axvdpro.CommandAction.Zoom("E", "USER", "USER");
            return true;
        }
    } //ZoomExtend End
}
