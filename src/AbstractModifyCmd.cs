/*
 * Base for modify commands that act on the selection set named "VDRAW_PREVIOUS_SELSET". Initialize
 * un-highlights, redraws and empties that set before base initialization. PreExecute runs the base
 * check, calls Select when the set is empty, then resets the highlight of whatever the set holds.
 */
using System.Windows.Forms;
using System.Drawing.Imaging;
using BELSAZO.DrawLib;
using VDrawI5;
using BELSAZO.CAD.Property;
using BELSAZO.CAD;
using BELSAZO.Common;
using BELSAZO.CAD.Command;

namespace BELSAZO.CAD.Command
{
	public class AbstractModifyCmd:AbstractDrawCmd
	{
		public AbstractModifyCmd()
		{
		}

		#region Virtual Methods

		public override void Initialize()
		{
            vdSelection previous_set = axvdpro.ActiveDocument.Selections.FindName(
                "VDRAW_PREVIOUS_SELSET");
            foreach (vdFigure f in previous_set)
            {
                f.HighLight = VdConstHighLight.vdhlNormal;
                f.Invalidate();
            }
            // Emptying the set here means each command starts with no selection carried over from
            // an earlier one.
            previous_set.RemoveAll();
			base.Initialize ();
		}

        public override bool PreExecute()
        {
            if (!base.PreExecute())
            {
                return false;
            }

            vdSelection previous_set = axvdpro.ActiveDocument.Selections.FindName(
                "VDRAW_PREVIOUS_SELSET");
            // Select runs only when nothing is already selected; a non-empty set is used as it
            // stands.
            if (previous_set.Count == 0)
            {
                Select();
            }
            foreach (vdFigure f in previous_set)
            {
                f.HighLight = VdConstHighLight.vdhlNormal;
            }
            return true;
        }

		#endregion
	}
}
