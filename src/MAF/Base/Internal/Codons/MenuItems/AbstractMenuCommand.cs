using BELSAZO.MAF.AddInSystem.AddIns.Codons;

namespace BELSAZO.MAF.Base.Internal.Codons.MenuItems
{
    /// <summary>
    /// A command run from a menu item.
    /// </summary>
    public abstract class AbstractMenuCommand : AbstractCommand
    {
    }
}
