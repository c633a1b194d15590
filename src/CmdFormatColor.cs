/*
 * Lets the user pick the active drawing color in a color dialog and reports the change to the
 * toolbar. Only when the chosen color index differs from the current one does it set the
 * document's active color index, then send a new color object with that index, plus the current
 * pen style and width, through msgToolComboBoxInit. Execute returns true whether or not anything
 * changed.
 */
using AxVDrawLib5;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// Toolbar mouse click action handler
    /// </summary>
    public class CmdFormatColor : AbstractDrawCmd
    {
        public CmdFormatColor()
            : base()
        {
            strID = "Color";
        }

        public override bool Execute()
        {
            vdColor oldColor = axvdpro.ActiveDocument.ActiveColor;
            vdColor newColor = axvdpro.Utility.GetColorDlgEx(0, 1, oldColor, "BYLEYER");

            // Only ColorIndex is compared, so choosing the same index does nothing.
            if (oldColor.ColorIndex != newColor.ColorIndex)
            {
                axvdpro.ActiveDocument.ActiveColor.ColorIndex = newColor.ColorIndex;
                // The toolbar receives a newly created color object that carries just the index,
                // not the document's ActiveColor object.
                vdColor tmpColor = (vdColor)axvdpro.CreateInstance(VdConstObjectType.VD_OBJ_COLOR);
                tmpColor.ColorIndex = newColor.ColorIndex;

                int iPenType = (int)axvdpro.ActiveDocument.ActivePenStyle;
                double dPenWidth = axvdpro.ActiveDocument.ActivePenWidth;
                Msg.msgToolComboBoxInit.OnInitialize(tmpColor, iPenType, dPenWidth);
            }

            return true;
        }
    }
}
