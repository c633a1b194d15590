using System;

namespace BELSAZO.MAF.AbstractGUI
{
    /// <summary>
    /// The main window. ShowView makes the new view the active window before it returns.
    /// </summary>
    public interface IWorkbench
    {
        IWorkbenchLayout WorkbenchLayout { get; }

        IWorkbenchWindow ActiveWorkbenchWindow { get; }

        bool FullScreen { get; set; }

        event EventHandler ActiveWorkbenchWindowChanged;

        void ShowView(IViewContent content);

        void UpdateToolbars();
    }
}
