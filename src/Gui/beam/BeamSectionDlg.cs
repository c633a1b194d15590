using System.Windows.Forms;
using AxVDrawLib5;
using BELSAZO.CAD.Command;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.beam
{
    public class BeamSectionDlg : ParameterDlg
    {
        public BeamSectionDlg(StringParserService stringParserService, AxVDraw vdraw)
            : base(stringParserService, "BeamSectionDlg")
        {
            AddOKCancel();
        }

        internal BeamSection1 GetBeamSection()
        {
            return new BeamSection1();
        }
    }
}
