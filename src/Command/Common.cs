using System.Collections;
using System.Windows.Forms;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// Process-wide state shared by the main window and the commands.
    /// </summary>
    public class Common
    {
        /// <summary>
        /// Set by the main window when the user cancels; commands reset it when they end.
        /// </summary>
        public static bool bCancel = false;
        public static bool bShiftKeyDown = false;
        /// <summary>
        /// False while a window selection runs, true for a one-point pick.
        /// </summary>
        public static bool bOnePointSelect = true;
        public static bool bVDrawJobProcessing = false;
        /// <summary>
        /// Key codes that end a line typed at the command line.
        /// </summary>
        public static int[] astrFinishInputSymbol = new int[] { (int)Keys.Enter, (int)Keys.Space };
        public static VdConstPen DynamicDrawPen = VdConstPen.vdPenDash;
        public static int nDynamicDrawColor = 3;
        /// <summary>
        /// The corners of each window pick, one pair per pick.
        /// </summary>
        public static ArrayList listFirstCorner = new ArrayList();
        public static ArrayList listSecondCorner = new ArrayList();
        /// <summary>
        /// The weight of thick lines in model size: the design commands scale it like a length,
        /// so at 1:100 it gives line weight 50 (0.50 mm).
        /// </summary>
        public static double dConstThickLineWeight = 5000;
    }
}
