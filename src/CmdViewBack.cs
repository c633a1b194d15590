/*
 * Switches the active view to the back 3D view through View3D("VBACK") and always reports success.
 */
using System.Windows.Forms;

using VDrawI5;
using AxVDrawLib5;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// 后视图
	/// </summary>
	public class CmdViewBack : AbstractDrawCmd
	{
		public CmdViewBack ()
		{
			strID = "ViewBack";
		}
		
		public override bool Execute ()
		{
            axvdpro.CommandAction.View3D("VBACK");
			return true;
		}
	}
}
