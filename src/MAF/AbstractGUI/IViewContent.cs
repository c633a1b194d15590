namespace BELSAZO.MAF.AbstractGUI
{
    /// <summary>
    /// A document view shown in a workbench window.
    /// </summary>
    public interface IViewContent : IBaseViewContent
    {
    }
}
