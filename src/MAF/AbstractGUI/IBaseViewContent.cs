using System.Windows.Forms;

namespace BELSAZO.MAF.AbstractGUI
{
    /// <summary>
    /// What a view shows in a workbench window.
    /// </summary>
    public interface IBaseViewContent
    {
        Control Control { get; }

        bool CanEdit();
    }
}
