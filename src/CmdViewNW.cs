/*
 * Sets the drawing's 3D view by passing the "VINW" preset to View3D.
 */
namespace BELSAZO.CAD.Command
{
	/// <summary>
    /// 视图类型 西北等轴测
	/// </summary>
	public class CmdViewNW : AbstractDrawCmd
	{
		public CmdViewNW()
		{
			this.strID = "ViewNW";
		}

		public override bool Execute()
		{
			axvdpro.CommandAction.View3D("VINW");

			return true;
		}

	}

}
