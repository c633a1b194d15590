using System;
using VDrawI5;

namespace BELSAZO.CAD.Messages
{
    /// <summary>
    /// What the toolbar combo boxes are to show. A null colour, or a negative line type or line
    /// weight, clears that box; the line weight is in millimetres.
    /// </summary>
    public class ToolComboBoxInitEventArgs : EventArgs
    {
        public ToolComboBoxInitEventArgs(vdColor color, int lineType, double lineWeight)
        {
            Color = color;
            LineType = lineType;
            LineWeight = lineWeight;
        }

        public vdColor Color { get; private set; }

        public int LineType { get; private set; }

        public double LineWeight { get; private set; }
    }
}
