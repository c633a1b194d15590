/*
 * Collects the settings of an attribute definition as rows built with the ParameterDlg helpers,
 * and reads them back through typed properties that parse the text boxes and turn combo indexes
 * into drawing-library justification constants. TextHeight and TextRotation also have setters, so
 * the command can write a value picked in the drawing into the box before it shows the dialog
 * again. Nothing in the dialog clears the two picking flags once a pick button has set them.
 */
using System;
using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;
using VDrawI5;

namespace BELSAZO.CAD.Gui.Block
{
    /// <summary>
    /// Tag, prompt, default value and text of an attribute definition. The pick buttons set
    /// IsPickingTextHeight or IsPickingTextRotation and close the dialog; the command picks in
    /// the drawing, writes the value back and shows the dialog again.
    /// </summary>
    public class DefAttribDialog : ParameterDlg
    {
        /// <summary>
        /// Index i of the HorJustify combo selects element i here; the combo is built with three
        /// items to match these three entries.
        /// </summary>
        private static readonly VdConstHorJust[] aHorJustify = new VdConstHorJust[] { VdConstHorJust.vdhjLeft, VdConstHorJust.vdhjMiddle, VdConstHorJust.vdhjRight };
        /// <summary>
        /// The VerJustify combo is built with four items, one for each entry here, so its index
        /// selects the vertical justification directly.
        /// </summary>
        private static readonly VdConstVerJust[] aVerJustify = new VdConstVerJust[] { VdConstVerJust.VdvjBaseline, VdConstVerJust.vdAlignBottom, VdConstVerJust.vdTextVerCenter, VdConstVerJust.VdvjTop };
        private TextBox textBoxTag;
        private TextBox textBoxPrompt;
        private TextBox textBoxValue;
        private CheckBox checkBoxInVisible;
        private TextBox textBoxStyleName;
        private ComboBox comboBoxHorJustify;
        private ComboBox comboBoxVerJustify;
        private TextBox textBoxTextHeight;
        private TextBox textBoxTextRotation;
        private CheckBox checkBoxPickInsertPoint;
        private TextBox textBoxInsertPoint;

        /// <summary>Kept for subscribers; the height is picked through IsPickingTextHeight.</summary>
        public event EventHandler PickTextHeight;
        public bool IsPickingTextHeight { get; set; }
        public bool IsPickingTextRotation { get; set; }

        public DefAttribDialog(vdDocument document, StringParserService stringParserService)
            : base(stringParserService, "DefAttribDialog")
        {
            textBoxTag = AddTextBox("Tag", "NAME");
            textBoxPrompt = AddTextBox("Prompt", "Name");
            textBoxValue = AddTextBox("Value", "");
            checkBoxInVisible = AddCheckBox("InVisible", false);
            // The style box starts with the document's active text style as it is when the dialog
            // is built.
            textBoxStyleName = AddTextBox("StyleName", document.ActiveTextStyle);
            comboBoxHorJustify = AddComboBox("HorJustify", 3, 0);
            comboBoxVerJustify = AddComboBox("VerJustify", 4, 0);
            textBoxTextHeight = AddTextBox("TextHeight", "3.5");
            // The flag is set before Close, so after the dialog returns the caller can tell a
            // height pick from OK or Cancel.
            AddWide("PickTextHeight", new Button()).Click += delegate { IsPickingTextHeight = true; Close(); };
            textBoxTextRotation = AddTextBox("TextRotation", "0");
            AddWide("PickTextRotation", new Button()).Click += delegate { IsPickingTextRotation = true; Close(); };
            checkBoxPickInsertPoint = AddCheckBox("PickInsertPoint", true);
            textBoxInsertPoint = AddTextBox("InsertPoint", "0,0,0");
            AddOKCancel();
            InitializeLanguage();
        }

        /// <summary>
        /// Hides Control.Tag with the typed tag text; code that reads Tag through a Control
        /// reference still gets the base property.
        /// </summary>
        public new string Tag { get { return textBoxTag.Text; } }
        public string Prompt { get { return textBoxPrompt.Text; } }
        public string Value { get { return textBoxValue.Text; } }
        public bool IsInVisible { get { return checkBoxInVisible.Checked; } }
        public string StyleName { get { return textBoxStyleName.Text; } }
        /// <summary>
        /// SelectedIndex is used directly as the array index, for example index 2 gives vdhjRight.
        /// </summary>
        public VdConstHorJust HorJustify { get { return aHorJustify[comboBoxHorJustify.SelectedIndex]; } }
        public VdConstVerJust VerJustify { get { return aVerJustify[comboBoxVerJustify.SelectedIndex]; } }

        /// <summary>Text height in drawing units.</summary>
        public double TextHeight
        {
            get { return ToDouble(textBoxTextHeight); }
            set { textBoxTextHeight.Text = value.ToString(); }
        }

        /// <summary>Text rotation in degrees.</summary>
        public double TextRotation
        {
            get { return ToDouble(textBoxTextRotation); }
            set { textBoxTextRotation.Text = value.ToString(); }
        }

        /// <summary>The insertion point is picked in the drawing after OK.</summary>
        public bool IsPickInsertPoint { get { return checkBoxPickInsertPoint.Checked; } }
        /// <summary>
        /// Parsed by ToPoint from comma-separated text such as the default "0,0,0".
        /// </summary>
        public object InsertPoint { get { return ToPoint(textBoxInsertPoint); } }
    }
}
