namespace BELSAZO.MAF.AbstractGUI
{
    /// <summary>
    /// A window of the workbench that holds one view.
    /// </summary>
    public interface IWorkbenchWindow
    {
        IViewContent ActiveViewContent { get; }

        void CloseWindow(bool force);
    }
}
