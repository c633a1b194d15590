/*
 * Opens the line-type dialog preselected with the active pen style. When the user picks a
 * different type, it becomes the document's active pen style and the tool combo boxes are
 * reinitialized with the active color index, the new line type and the active pen width.
 */
using AxVDrawLib5;
using VDrawI5;
using BELSAZO.CAD.Command;
using BELSAZO.CAD;
using BELSAZO.CAD.Gui;

namespace BELSAZO.CAD.Command
{
    public class CmdFormatLineType : AbstractDrawCmd
    {
        public  CmdFormatLineType() :base()
        {
            strID = "LineType";
        }

        public override bool Execute()
        {
            VdConstPen penStyle = axvdpro.ActiveDocument.ActivePenStyle;
            int nLineType = axvdpro.Utility.GetLineTypeDlg((int)penStyle, false);
            // A result equal to the current style leaves both the document and the toolbar
            // unchanged.
            if((int)penStyle != nLineType)
            {
                axvdpro.ActiveDocument.ActivePenStyle = (VdConstPen)nLineType;
                // A new color object is created, and only the active color's index is copied into
                // it for the combo box refresh.
                VDrawI5.vdColor clrData = (VDrawI5.vdColor)axvdpro.CreateInstance(VdConstObjectType.VdObject_Color);

                clrData.ColorIndex = axvdpro.ActiveDocument.ActiveColor.ColorIndex;

                Msg.msgToolComboBoxInit.OnInitialize(clrData, nLineType, axvdpro.ActiveDocument.ActivePenWidth);
            }
            return (true);
        }
    }
}
