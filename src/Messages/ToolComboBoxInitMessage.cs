namespace BELSAZO.CAD.Messages
{
    /// <summary>
    /// Holds the handler type of the message that sets the toolbar combo boxes to a colour, line
    /// type and line weight.
    /// </summary>
    public class ToolComboBoxInitMessage
    {
        public delegate void ToolComboBoxInitHandler(object sender, ToolComboBoxInitEventArgs e);
    }
}
