namespace BELSAZO.MAF.Base.Services.StatusBar
{
    /// <summary>
    /// The main window's status bar, as a service.
    /// </summary>
    public interface IStatusBarService
    {
    }
}
