using System.Windows.Forms;

namespace BELSAZO.MAF.Base.Services.StatusBar
{
    /// <summary>
    /// The status bar of the main window.
    /// </summary>
    public class DefaultStatusBarService : StatusStrip, IStatusBarService
    {
    }
}
