namespace BELSAZO.MAF.AbstractGUI
{
    /// <summary>
    /// Arranges the workbench windows; ActiveWorkbenchwindow is null when no window is open.
    /// </summary>
    public interface IWorkbenchLayout
    {
        IWorkbenchWindow ActiveWorkbenchwindow { get; }
    }
}
