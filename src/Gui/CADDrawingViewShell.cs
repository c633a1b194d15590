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
        /// Creates the main window as the workbench and opens a new drawing in it.
        /// </summary>
        public static MainWindow CreateWorkbench()
        {
            MainWindow mainWindow = new MainWindow();
            WorkbenchSingleton.Workbench = mainWindow;
            mainWindow.InitializeComboBoxes();
            CmdMgr.Instance.Run("New");
            return mainWindow;
        }
    }
}
