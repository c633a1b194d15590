namespace BELSAZO.MAF.AbstractGUI
{
    /// <summary>
    /// The one main window of the program.
    /// </summary>
    public static class WorkbenchSingleton
    {
        public static IWorkbench Workbench { get; set; }
    }
}
