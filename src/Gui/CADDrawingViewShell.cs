using System.Windows.Forms;
using BELSAZO.MAF.AbstractGUI;

namespace BELSAZO.CAD.Gui
{
    /// <summary>
    /// Builds the main window with one new drawing and runs the program.
    /// </summary>
    public static class CADDrawingViewShell
    {
        public static void Run()
        {
            Application.Run(CreateWorkbench());
        }

        /// <summary>
        /// Creates the main window as the workbench; it opens a new drawing when it loads, laid
        /// out, so the first drawing gets the view a typed New gives.
        /// </summary>
        public static MainWindow CreateWorkbench()
        {
            MainWindow mainWindow = new MainWindow();
            WorkbenchSingleton.Workbench = mainWindow;
            mainWindow.InitializeComboBoxes();
            mainWindow.Load += delegate { CmdMgr.Instance.Run("New"); };
            return mainWindow;
        }
    }
}
