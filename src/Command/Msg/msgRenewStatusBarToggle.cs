namespace BELSAZO.CAD.Command.Msg
{
    /// <summary>
    /// Tells the status bar the snap, grid, ortho and osnap states of the active drawing.
    /// </summary>
    public class msgRenewStatusBarToggle
    {
        public delegate void RenewHandler(bool bSnap, bool bGrid, bool bOrtho, bool bOsnap);

        public static event RenewHandler Renew;

        public static void OnRenew(bool bSnap, bool bGrid, bool bOrtho, bool bOsnap)
        {
            if (Renew != null)
            {
                Renew(bSnap, bGrid, bOrtho, bOsnap);
            }
        }
    }
}
