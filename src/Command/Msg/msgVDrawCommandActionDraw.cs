using AxVDrawLib5;

namespace BELSAZO.CAD.Command.Msg
{
    /// <summary>
    /// Relays the drawing control's rubber-band frames to the running command.
    /// </summary>
    public class msgVDrawCommandActionDraw
    {
        public static event _DVdrawEvents_CommandActionDrawEventHandler CommandActionDraw;

        public static void OnCommandActionDraw(object sender, _DVdrawEvents_CommandActionDrawEvent e)
        {
            if (CommandActionDraw != null)
            {
                CommandActionDraw(sender, e);
            }
        }
    }
}
