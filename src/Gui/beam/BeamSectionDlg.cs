using System.Collections;
using System.Windows.Forms;
using AxVDrawLib5;
using BELSAZO.CAD.Command;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.beam
{
    /// <summary>
    /// Size, scale and rebar of a rectangular beam section, in model mm.
    /// </summary>
    public class BeamSectionDlg : ParameterDlg
    {
        private TextBox textBoxWidth;
        private TextBox textBoxHeight;
        private TextBox textBoxScale;
        private TextBox textBoxUpperCount;
        private TextBox textBoxUpperDiameter;
        private TextBox textBoxLowerCount;
        private TextBox textBoxLowerDiameter;
        private TextBox textBoxStirrupDiameter;
        private TextBox textBoxStirrupSpace;
        private TextBox textBoxStirrupLegs;

        public BeamSectionDlg(StringParserService stringParserService, AxVDraw vdraw)
            : base(stringParserService, "BeamSectionDlg")
        {
            textBoxWidth = AddTextBox("Width", "300");
            textBoxHeight = AddTextBox("Height", "600");
            textBoxScale = AddTextBox("Scale", "30");
            textBoxUpperCount = AddTextBox("UpperCount", "2");
            textBoxUpperDiameter = AddTextBox("UpperDiameter", "20");
            textBoxLowerCount = AddTextBox("LowerCount", "4");
            textBoxLowerDiameter = AddTextBox("LowerDiameter", "22");
            textBoxStirrupDiameter = AddTextBox("StirrupDiameter", "8");
            textBoxStirrupSpace = AddTextBox("StirrupSpace", "100");
            textBoxStirrupLegs = AddTextBox("StirrupLegs", "2");
            AddOKCancel();
            InitializeLanguage();
        }

        /// <summary>
        /// A new section with the dialog's values and one row of upper and one of lower bars.
        /// </summary>
        internal BeamSection1 GetBeamSection()
        {
            BeamSection1 section = new BeamSection1();
            section.b0 = ToDouble(textBoxWidth);
            section.h0 = ToDouble(textBoxHeight);
            section.scale = ToDouble(textBoxScale);
            section.upperRebar.Add(GetRow(textBoxUpperDiameter, textBoxUpperCount));
            section.lowerRebar.Add(GetRow(textBoxLowerDiameter, textBoxLowerCount));
            section.stirrupDia = ToDouble(textBoxStirrupDiameter);
            section.stirrupSpace = ToDouble(textBoxStirrupSpace);
            section.stirrupLegCount = ToInt(textBoxStirrupLegs);
            return section;
        }

        /// <summary>
        /// A row as BeamSection1 reads it: diameter, count and edge space of two bar kinds.
        /// </summary>
        private static ArrayList GetRow(TextBox diameter, TextBox count)
        {
            return new ArrayList { ToDouble(diameter), ToInt(count), 0.0, 0.0, 0, 0.0 };
        }
    }
}
