using System;
using System.Collections;
using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.Axis
{
    /// <summary>
    /// An arc axis grid: radial spacings (model mm) of the arcs outside the inner radius, and
    /// angle steps (degrees) of the radial axes; a divided row splits its angle into count parts.
    /// </summary>
    public class AddArcAxisDlg : AbstractAxisDlg
    {
        private DataGridView gridLength;
        private DataGridView gridAngle;
        private TextBox textBoxRadius;
        private TextBox textBoxStartAngle;
        private CheckBox checkBoxDeasil;
        private CheckBox checkBoxDrawFirst;
        private CheckBox checkBoxDrawEnd;

        public AddArcAxisDlg(StringParserService stringParserService)
            : base(stringParserService, "AddArcAxisDlg")
        {
            gridLength = AddGridPage("Length", new string[] { "Num", "Value" }, new string[] { "2,4500" });
            gridAngle = AddGridPage("Angle", new string[] { "Num", "AngleValue", "IsDivide" }, new string[] { "4,15" });
            textBoxRadius = AddTextBox("Radius", "6000");
            textBoxStartAngle = AddTextBox("StartAngle", "0");
            checkBoxDeasil = AddCheckBox("Deasil", false);
            checkBoxDrawFirst = AddCheckBox("DrawFirst", true);
            checkBoxDrawEnd = AddCheckBox("DrawEnd", true);
            AddInsertAndButtons();
        }

        /// <summary>Measured spacings are radial spacings.</summary>
        protected override DataGridView MeasuredGrid { get { return gridLength; } }

        public ArrayList listLength_Num { get { return GetColumn(gridLength, 0, typeof(int)); } }
        public ArrayList listLength_Value { get { return GetColumn(gridLength, 1, typeof(double)); } }
        public ArrayList listAngle_Num { get { return GetColumn(gridAngle, 0, typeof(int)); } }
        public ArrayList listAngle_Value { get { return GetColumn(gridAngle, 1, typeof(double)); } }
        public ArrayList listAngle_IsDivide { get { return GetColumn(gridAngle, 2, typeof(bool)); } }
        /// <summary>Inner radius, model mm.</summary>
        public double radius { get { return ToDouble(textBoxRadius); } }
        /// <summary>Start angle in radians; the box shows degrees.</summary>
        public double startAngle { get { return ToDouble(textBoxStartAngle) * Math.PI / 180.0; } }
        /// <summary>Clockwise.</summary>
        public bool IsDeasil { get { return checkBoxDeasil.Checked; } }
        public bool IsDrawFirst { get { return checkBoxDrawFirst.Checked; } }
        public bool IsDrawEnd { get { return checkBoxDrawEnd.Checked; } }
    }
}
