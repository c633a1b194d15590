using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui
{
    /// <summary>
    /// Section of a beam stair: steps on an inclined stair beam between two landing beams.
    /// </summary>
    public class BeamStairDlg : AbstractStairDlg
    {
        /// <summary>Width of the inclined stair beam.</summary>
        public TextBox textBox_b3;
        /// <summary>Depth of the inclined stair beam.</summary>
        public TextBox textBox_c3;
        /// <summary>Width of the flight.</summary>
        public TextBox textBox_w;
        public TextBox textBox_Rebar7;

        public BeamStairDlg(StringParserService stringParserService)
            : base(stringParserService)
        {
            textBox_b3 = AddTextBox("b3", "200");
            textBox_c3 = AddTextBox("c3", "350");
            textBox_w = AddTextBox("w", "1800");
            AddRebarBoxes(new string[] { "4B12", "2B12", "A8@200", "4B12", "2B12", "A6@150" });
            textBox_Rebar7 = AddTextBox("Rebar7", "A6@150");
            AddOKCancel();
            InitializeLanguage();
        }

        public override void InitializeLanguage()
        {
            SetTexts("BeamTitle");
        }
    }
}
