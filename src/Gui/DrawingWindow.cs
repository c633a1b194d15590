/*
 * Puts one CAD drawing view into a tab, which the view's control fills; closing removes the tab
 * through MainWindow.
 */
using System.IO;
using System.Windows.Forms;
using BELSAZO.MAF.AbstractGUI;

namespace BELSAZO.CAD.Gui
{
    /// <summary>
    /// A tab of the main window holding one drawing view.
    /// </summary>
    public class DrawingWindow : TabPage, IWorkbenchWindow
    {
        private CADDrawingView view;

        public DrawingWindow(CADDrawingView view)
        {
            this.view = view;
            // The title CADVIEW shows as "Drawing"; any other title is a path, shown by its file
            // name.
            Text = view.Title == "CADVIEW" ? "Drawing" : Path.GetFileName(view.Title);
            view.Control.Dock = DockStyle.Fill;
            Controls.Add(view.Control);
        }

        public IViewContent ActiveViewContent
        {
            get { return view; }
        }

        public void CloseWindow(bool force)
        {
            ((MainWindow)WorkbenchSingleton.Workbench).RemoveWindow(this);
        }
    }
}
