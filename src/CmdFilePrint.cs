/*
 * Opens the print preview of the active document's printer and always returns true.
 */
using AxVDrawLib5;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
	public class CmdFilePrint : AbstractDrawCmd
	{
		public CmdFilePrint()
		{
			this.strID = "Print";
		}

		public override bool Execute()
		{
            this.axvdpro.ActiveDocument.Printer.Preview();
			return true;
		}

	}
}
