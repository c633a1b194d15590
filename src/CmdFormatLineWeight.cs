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
        /// ActivePenWidth is in hundredths when compared with the dialog enum, so a width of 0.25
        /// becomes 25 for the dialog. The new value is written as the raw enum integer.
        /// </summary>
        public override bool Execute()
        {
            double oldLineWeight = axvdpro.ActiveDocument.ActivePenWidth;
            VdConstLineWeight lw = axvdpro.Utility.GetLineWeightDlg((VdConstLineWeight)(int)(oldLineWeight * 100));
            if (oldLineWeight != (int)lw)
            {
                axvdpro.ActiveDocument.ActivePenWidth = (int)lw;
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
