/*
 * Switches the active view to rendered 3D display through View3D and always returns true.
 */
using AxVDrawLib5;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
	public class CmdViewRender : AbstractDrawCmd
	{
		public CmdViewRender()
		{
			this.strID = "Render";
		}

		public override bool Execute()
		{
			this.axvdpro.CommandAction.View3D("render");
			return true;
		}
	}
}
