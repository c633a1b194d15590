using VDrawI5;
using BELSAZO.CAD.Messages;

namespace BELSAZO.CAD.Command.Msg
{
    /// <summary>
    /// Sets the toolbar combo boxes to a colour, line type and line weight.
    /// </summary>
    public class msgToolComboBoxInit
    {
        public static event ToolComboBoxInitMessage.ToolComboBoxInitHandler TextInitialize;

        public static void OnInitialize(vdColor color, int lineType, double lineWeight)
        {
            if (TextInitialize != null)
            {
                TextInitialize(null, new ToolComboBoxInitEventArgs(color, lineType, lineWeight));
            }
        }
    }
}
