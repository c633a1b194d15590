/*
 * Relays a string to the handlers of a static event, doing nothing when none are attached.
 */
using System;

namespace BELSAZO.CAD.Command.Msg
{
    public class msgTextInOutdated
    {
        public static event Action<string> TextInOutdated;

        public static void OnTextInOutdated(string strText)
        {
            if (TextInOutdated != null)
            {
                TextInOutdated(strText);
            }
        }
    }
}
