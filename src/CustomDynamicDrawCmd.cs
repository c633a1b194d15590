/*
 * Attaches a handler in PreExecute that forwards each CommandActionDraw event to DrawDynamicDraft,
 * which subclasses override to draw previews. AfterExecute detaches the handler. The shared static
 * bActionDrawMessageAdded stops a second attach and makes Select skip its own preview handler.
 */
using AxVDrawLib5;

namespace BELSAZO.CAD.Command
{
    public class CustomDynamicDrawCmd : AbstractDrawCmd
    {
        public CustomDynamicDrawCmd()
        {

        }

        private void msgVDrawCommandActionDraw_CommandActionDraw(object sender, AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
        {
            DrawDynamicDraft(e);
        }
        protected virtual void DrawDynamicDraft(AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e) { }

        public override bool PreExecute()
        {
            if (base.PreExecute() == false)
            {
                return false;
            }

            if (bActionDrawMessageAdded == false)
            {
                Msg.msgVDrawCommandActionDraw.CommandActionDraw += new AxVDrawLib5._DVdrawEvents_CommandActionDrawEventHandler(msgVDrawCommandActionDraw_CommandActionDraw);
                bActionDrawMessageAdded = true;
            }

            return true;
        }

        public override void AfterExecute()
        {
            if (bActionDrawMessageAdded)
            {
                // A new delegate for the same method and instance removes the one attached in
                // PreExecute, because delegates compare equal by target and method.
                Msg.msgVDrawCommandActionDraw.CommandActionDraw -= new _DVdrawEvents_CommandActionDrawEventHandler(msgVDrawCommandActionDraw_CommandActionDraw);
                bActionDrawMessageAdded = false;
            }

            base.AfterExecute();
        }
    }
}
