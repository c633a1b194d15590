/*
 * Saves the active document and, when Save reports failure, falls back to CmdFileSaveAs.SaveAs;
 * Execute returns true either way.
 */
using System.Windows.Forms;
using AxVDrawLib5;
using VDrawI5;
using BELSAZO.CAD;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// Summary description for CmdFileSave.
	/// </summary>
	public class CmdFileSave : AbstractDrawCmd
	{
		public CmdFileSave()
		{
            strID="Save";
		}

        public override bool Execute()
        {
            if (!axvdpro.ActiveDocument.Save())
            {
                CmdFileSaveAs.SaveAs(axvdpro);
            }
            return true;
        }
	}
}
