/*
 * Declares HookType with four values ending in None, and HookDir with UpLeft and DownRight.
 */
using System.Windows.Forms;
using AxVDrawLib5;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    #region 定位钩类型

    public enum HookType
    {
        Arc,
        Diag,
        Prep,
        None
    }

    public enum HookDir
    {
        UpLeft,
        DownRight
    }

    #endregion 

}
