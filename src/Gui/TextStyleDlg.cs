using System.Drawing;
using System.Windows.Forms;
using AxVDrawLib5;
using VDrawI5;

namespace BELSAZO.CAD.Gui
{
    /// <summary>
    /// The drawing's text styles: makes new styles and sets the current one. The font list is
    /// shown but stays disabled, because a text style of the drawing control holds no font.
    /// </summary>
    public class TextStyleDlg : ParameterDlg
    {
        private AxVDraw vdraw;
        private ComboBox comboBoxStyle;
        private TextBox textBoxNewName;
        private ComboBox comboBoxFont;
        private CheckBox checkBoxBigFont;

        public TextStyleDlg(bool useBigFont)
            : base(null, "TextStyleDlg")
        {
            comboBoxStyle = AddRow("Style", new ComboBox());
            comboBoxStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            textBoxNewName = AddTextBox("NewName", "");
            comboBoxFont = AddRow("Font", new ComboBox());
            comboBoxFont.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFont.Enabled = false;
            checkBoxBigFont = AddCheckBox("BigFont", useBigFont);
            AcceptButton = AddButton("DIALOG.Button.Close", DialogResult.OK, null);
            AddButton("DIALOG.TextStyleDlg.Current", DialogResult.None, delegate { vdraw.ActiveDocument.ActiveTextStyle = (string)comboBoxStyle.SelectedItem; });
            AddButton("DIALOG.TextStyleDlg.New", DialogResult.None, delegate { NewStyle(); });
        }

        public AxVDraw VDraw
        {
            set { vdraw = value; }
        }

        /// <summary>The big font choice, kept by the command for the next run.</summary>
        public bool bBigFont
        {
            get { return checkBoxBigFont.Checked; }
        }

        /// <summary>
        /// Lists the fonts installed on the system.
        /// </summary>
        public void InitLoadFont()
        {
            comboBoxFont.Items.Clear();
            foreach (FontFamily family in FontFamily.Families)
            {
                comboBoxFont.Items.Add(family.Name);
            }
        }

        /// <summary>
        /// Lists the drawing's text styles and chooses the current one.
        /// </summary>
        public void LoadTextStyles()
        {
            comboBoxStyle.Items.Clear();
            foreach (vdTextstyle style in vdraw.ActiveDocument.TextStyles)
            {
                comboBoxStyle.Items.Add(style.Name);
            }
            comboBoxStyle.SelectedIndex = System.Math.Max(0, comboBoxStyle.FindStringExact(vdraw.ActiveDocument.ActiveTextStyle));
        }

        /// <summary>
        /// Adds the style named in the box and chooses it.
        /// </summary>
        private void NewStyle()
        {
            string strName = textBoxNewName.Text.Trim();
            if (strName.Length == 0 || vdraw.ActiveDocument.TextStyles.FindName(strName) != null)
            {
                return;
            }
            vdraw.ActiveDocument.TextStyles.Add(strName);
            comboBoxStyle.Items.Add(strName);
            comboBoxStyle.SelectedItem = strName;
        }
    }
}
