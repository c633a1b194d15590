namespace BELSAZO.CAD.Command.Msg
{
    /// <summary>
    /// Raised when a drawing view becomes active, with the toggle states it starts with.
    /// </summary>
    public class msgActiveViewChange
    {
        public static event msgRenewStatusBarToggle.RenewHandler ActiveViewChanged;

        public static void OnActiveViewChanged(bool bSnap, bool bGrid, bool bOrtho, bool bOsnap)
        {
            if (ActiveViewChanged != null)
            {
                ActiveViewChanged(bSnap, bGrid, bOrtho, bOsnap);
            }
        }
    }
}
