/*
 * Raises a static event carrying a string to all of its handlers.
 */
using System;

namespace BELSAZO.CAD.Command.Msg
{
    public class msgPromptChange
    {
        public static event Action<string> PromptChanged;

        public static void OnPromptChange(string strText)
        {
            // Skipped when nobody subscribes.
            if (PromptChanged != null)
            {
                PromptChanged(strText);
            }
        }
    }
}
