namespace BELSAZO.MAF.AddInSystem.AddIns.Codons
{
    /// <summary>
    /// A command that a menu, a toolbar button or the start-up runs.
    /// </summary>
    public abstract class AbstractCommand
    {
        public abstract void Run();

        /// <summary>
        /// Polled by the toolbar after UpdateToolbars.
        /// </summary>
        public virtual bool IsEnabled
        {
            get { return true; }
        }
    }
}
