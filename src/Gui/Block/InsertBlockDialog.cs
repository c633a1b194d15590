using System;
using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;
using VDrawI5;

namespace BELSAZO.CAD.Gui.Block
{
    /// <summary>
    /// A block of the drawing and its insertion point, scale and rotation, each given here or
    /// picked in the drawing after OK.
    /// </summary>
    public class InsertBlockDialog : ParameterDlg
    {
        private ComboBox comboBoxBlockName;
        private CheckBox checkBoxPickInsertPoint;
        private TextBox textBoxInsertPoint;
        private CheckBox checkBoxPickScale;
        private TextBox textBoxXScale;
        private TextBox textBoxYScale;
        private CheckBox checkBoxSameRate;
        private CheckBox checkBoxPickRotation;
        private TextBox textBoxRotation;
        private CheckBox checkBoxExplode;

        public InsertBlockDialog(vdDocument document, StringParserService stringParserService)
            : base(stringParserService, "InsertBlockDialog")
        {
            comboBoxBlockName = AddRow("BlockName", new ComboBox());
            comboBoxBlockName.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (vdBlock block in document.Blocks)
            {
                comboBoxBlockName.Items.Add(block.Name);
            }
            if (comboBoxBlockName.Items.Count > 0)
            {
                comboBoxBlockName.SelectedIndex = 0;
            }
            checkBoxPickInsertPoint = AddCheckBox("PickInsertPoint", true);
            textBoxInsertPoint = AddTextBox("InsertPoint", "0,0,0");
            checkBoxPickScale = AddCheckBox("PickScale", false);
            textBoxXScale = AddTextBox("XScale", "1");
            textBoxYScale = AddTextBox("YScale", "1");
            checkBoxSameRate = AddCheckBox("SameRate", true);
            checkBoxPickRotation = AddCheckBox("PickRotation", false);
            textBoxRotation = AddTextBox("Rotation", "0");
            checkBoxExplode = AddCheckBox("Explode", false);
            AddOKCancel();
            InitializeLanguage();
        }

        /// <summary>The chosen block; null when the drawing has none.</summary>
        public string BlockName { get { return (string)comboBoxBlockName.SelectedItem; } }
        public bool IsPickInsertPoint { get { return checkBoxPickInsertPoint.Checked; } }
        public bool IsPickScale { get { return checkBoxPickScale.Checked; } }
        public bool IsPickRotation { get { return checkBoxPickRotation.Checked; } }
        /// <summary>One scale for X and Y.</summary>
        public bool IsSameRate { get { return checkBoxSameRate.Checked; } }
        public bool IsExplode { get { return checkBoxExplode.Checked; } }
        public object InsertPoint { get { return ToPoint(textBoxInsertPoint); } }

        /// <summary>X and Y scale; with IsSameRate both are the X scale.</summary>
        public double[] ScaleRate
        {
            get { return new double[] { ToDouble(textBoxXScale), ToDouble(IsSameRate ? textBoxXScale : textBoxYScale) }; }
        }

        /// <summary>Rotation in degrees, as CmdInsert takes a given rotation.</summary>
        public double RotationAngle { get { return ToDouble(textBoxRotation); } }
    }
}
