/*
 * Registers the command ID "ShortCut"; Execute opens the shortcut definition dialog modally and
 * always returns true.
 */
using VDrawI5;
using BELSAZO.CAD;
using BELSAZO.MAF.Base.GUI.Dialogs ;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// Displays command mapping property dialog .
	/// </summary>
	public class CmdMapping:AbstractCmd
	{
		public CmdMapping()
		{
		    strID="ShortCut";
		}

		public override bool Execute()
		{
            ShortCutDefDlg tmpDlg = new ShortCutDefDlg();
            tmpDlg.ShowDialog();
			return true;
		}
	}
}
