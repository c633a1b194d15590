using VDrawI5;

namespace BELSAZO.CAD.Command
{
    public class CmdFormatLineWeight : AbstractDrawCmd
    {
        public CmdFormatLineWeight()
        {
            strID = "LineWeight";
        }

        /// <summary>
        /// ActivePenWidth is in millimetres and the dialog in hundredths, so a width of 0.25
        /// becomes 25 for the dialog and 25 comes back as 0.25.
        /// </summary>
        public override bool Execute()
        {
            double oldLineWeight = axvdpro.ActiveDocument.ActivePenWidth;
            VdConstLineWeight lw = axvdpro.Utility.GetLineWeightDlg((VdConstLineWeight)(int)(oldLineWeight * 100));
            if (oldLineWeight != (int)lw / 100.0)
            {
                axvdpro.ActiveDocument.ActivePenWidth = (int)lw / 100.0;
                vdColor oldColor = (vdColor)axvdpro.CreateInstance(VdConstObjectType.vdColor);
                oldColor.ColorIndex = axvdpro.ActiveDocument.ActiveColor.ColorIndex;
                int oldStyle = (int)axvdpro.ActiveDocument.ActivePenStyle;
                // The toolbar combo boxes are sent the width in drawing units: 25/100 = 0.25,
                // together with the current colour and pen style.
                double oldWidth = (int)lw / 100.0;
                Msg.msgToolComboBoxInit.OnInitialize(oldColor, oldStyle, oldWidth);
            }
            return true;
        }
    }
}
