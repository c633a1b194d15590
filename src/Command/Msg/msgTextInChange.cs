/*
 * Forwards a string through a static event, whose handlers stay referenced until they are removed.
 */
using System;

namespace BELSAZO.CAD.Command.Msg
{
    public class msgTextInChange
    {
        public static event Action<string> TextInChanged;

        public static void OnTextInChange(string strText)
        {
            // No handlers means nothing to call.
            if (TextInChanged != null)
            {
                TextInChanged(strText);
            }
        }
    }
}
