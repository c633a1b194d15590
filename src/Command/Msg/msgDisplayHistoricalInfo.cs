/*
 * Passes a string to every handler of a static event, which any code can raise.
 */
using System;

namespace BELSAZO.CAD.Command.Msg
{
    public class msgDisplayHistoricalInfo
    {
        public static event Action<string> HistoricalInfoDisplayed;

        public static void OnDisplayHistoricalInfo(string strText)
        {
            // With no handlers attached, the call does nothing.
            if (HistoricalInfoDisplayed != null)
            {
                HistoricalInfoDisplayed(strText);
            }
        }
    }
}
