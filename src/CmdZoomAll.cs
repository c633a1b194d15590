/*
 * Asks the drawing control to zoom with the "A", "USER", "USER" arguments, then reports success
 * every time it runs.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.CAD;
using BELSAZO.CAD.Command;
using BELSAZO.CAD.Gui;
using BELSAZO.DrawLib;
using BELSAZO.Common;
using BELSAZO.Common.Geometry2D;
using VDrawI5;


namespace BELSAZO.CAD.Command
{
	public class CmdZoomAll: AbstractDrawCmd
	{
		public CmdZoomAll()
		{
			strID = "ZoomAll";
		}

		public override bool Execute()
		{
			this.axvdpro.CommandAction.Zoom("A","USER","USER");
			return true;
		}
	}
}
