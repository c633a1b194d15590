/*
 * Edits the dimension styles of the drawing tool's active document. The style combo lists the
 * document's style names, and choosing one runs ShowStyle, which copies that style's settings into
 * the boxes. Apply writes the boxes back into the chosen style, Current makes it the document's
 * active style, and New adds a style under the typed name with the settings shown. Nothing reaches
 * a style until Apply or New is pressed. Every action looks its style up by name in
 * document.DimStyles.
 */
using System.Windows.Forms;
using BELSAZO.DrawLib;
using VDrawI5;

namespace BELSAZO.CAD.Gui
{
    /// <summary>
    /// The drawing's dimension styles: shows the settings of the chosen style, writes edited
    /// settings back with Apply, makes new styles and sets the current one.
    /// </summary>
    public class DimensionStyleManagerDlg : ParameterDlg
    {
        /// <summary>
        /// Combo index i of ArrowName stands for astrArrows[i], so the combo is built with exactly
        /// astrArrows.Length items.
        /// </summary>
        private static readonly string[] astrArrows = new string[] { "VDDIM_DEFAULT", "VDDIM_DASH" };
        private vdDocument document;
        private ComboBox comboBoxStyle;
        private TextBox textBoxNewName;
        private TextBox textBoxTextHeight;
        private TextBox textBoxTextDist;
        private ComboBox comboBoxArrowName;
        private TextBox textBoxArrowSize;
        private TextBox textBoxExtLineDist1;
        private TextBox textBoxExtLineDist2;
        private TextBox textBoxScaleFactor;
        private TextBox textBoxLinearScaleFactor;
        private TextBox textBoxDecimalPrecision;
        private TextBox textBoxDimAdec;

        /// <summary>
        /// The base gets no string service, so StringService must be set before InitializeLanguage,
        /// since SetTexts parses every text through it.
        /// </summary>
        public DimensionStyleManagerDlg(VCadDrawTool drawTool)
            : base(null, "DimensionStyleManagerDlg")
        {
            document = drawTool.VirtualVdraw.ActiveDocument;
            comboBoxStyle = AddRow("Style", new ComboBox());
            comboBoxStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            // Hooked before the combo is filled, so the SelectedIndex set at the end of the
            // constructor loads the starting style into the boxes.
            comboBoxStyle.SelectedIndexChanged += delegate { ShowStyle(); };
            textBoxNewName = AddTextBox("NewName", "");
            textBoxTextHeight = AddTextBox("TextHeight", "");
            textBoxTextDist = AddTextBox("TextDist", "");
            comboBoxArrowName = AddComboBox("ArrowName", astrArrows.Length, 0);
            textBoxArrowSize = AddTextBox("ArrowSize", "");
            textBoxExtLineDist1 = AddTextBox("ExtLineDist1", "");
            textBoxExtLineDist2 = AddTextBox("ExtLineDist2", "");
            textBoxScaleFactor = AddTextBox("ScaleFactor", "");
            textBoxLinearScaleFactor = AddTextBox("LinearScaleFactor", "");
            textBoxDecimalPrecision = AddTextBox("DecimalPrecision", "");
            textBoxDimAdec = AddTextBox("DimAdec", "");
            // Close returns OK and takes Enter; the other three buttons use DialogResult.None, so
            // they act without closing the dialog.
            AcceptButton = AddButton("DIALOG.Button.Close", DialogResult.OK, null);
            AddButton("DIALOG.DimensionStyleManagerDlg.Apply", DialogResult.None, delegate { ApplyStyle(SelectedStyle); });
            // Changes only which style is active; edits still in the boxes are not written unless
            // Apply is pressed.
            AddButton("DIALOG.DimensionStyleManagerDlg.Current", DialogResult.None, delegate { document.ActiveDimStyle = (string)comboBoxStyle.SelectedItem; });
            AddButton("DIALOG.DimensionStyleManagerDlg.New", DialogResult.None, delegate { NewStyle(); });
            foreach (vdDimstyle style in document.DimStyles)
            {
                comboBoxStyle.Items.Add(style.Name);
            }
            // If the active style's name is not in the list, FindStringExact gives -1 and Max
            // turns it into 0, the first style.
            comboBoxStyle.SelectedIndex = System.Math.Max(0, comboBoxStyle.FindStringExact(document.ActiveDimStyle));
        }

        private vdDimstyle SelectedStyle
        {
            get { return document.DimStyles.FindName((string)comboBoxStyle.SelectedItem); }
        }

        private void ShowStyle()
        {
            vdDimstyle style = SelectedStyle;
            textBoxTextHeight.Text = style.TextHeight.ToString();
            textBoxTextDist.Text = style.TextDist.ToString();
            // An arrow name not in astrArrows gives IndexOf -1, which shows as the first entry; a
            // later Apply writes that entry into the style.
            comboBoxArrowName.SelectedIndex = System.Math.Max(0, System.Array.IndexOf(astrArrows, style.ArrowName));
            textBoxArrowSize.Text = style.ArrowSize.ToString();
            textBoxExtLineDist1.Text = style.ExtLineDist1.ToString();
            textBoxExtLineDist2.Text = style.ExtLineDist2.ToString();
            textBoxScaleFactor.Text = style.ScaleFactor.ToString();
            textBoxLinearScaleFactor.Text = style.LinearScaleFactor.ToString();
            textBoxDecimalPrecision.Text = style.DecimalPrecision.ToString();
            textBoxDimAdec.Text = style.DimAdec.ToString();
        }

        /// <summary>
        /// Writes the settings shown into the style.
        /// </summary>
        private void ApplyStyle(vdDimstyle style)
        {
            style.TextHeight = ToDouble(textBoxTextHeight);
            style.TextDist = ToDouble(textBoxTextDist);
            style.ArrowName = astrArrows[comboBoxArrowName.SelectedIndex];
            style.ArrowSize = ToDouble(textBoxArrowSize);
            style.ExtLineDist1 = ToDouble(textBoxExtLineDist1);
            style.ExtLineDist2 = ToDouble(textBoxExtLineDist2);
            style.ScaleFactor = ToDouble(textBoxScaleFactor);
            style.LinearScaleFactor = ToDouble(textBoxLinearScaleFactor);
            style.DecimalPrecision = ToInt(textBoxDecimalPrecision);
            // ToInt parses an int, and the cast narrows it to the short that DimAdec holds.
            style.DimAdec = (short)ToInt(textBoxDimAdec);
        }

        /// <summary>
        /// Adds the style named in the box with the settings shown, and chooses it.
        /// </summary>
        private void NewStyle()
        {
            string strName = textBoxNewName.Text.Trim();
            // Blank names and names already in DimStyles return without any change, so a style
            // name is never added twice.
            if (strName.Length == 0 || document.DimStyles.FindName(strName) != null)
            {
                return;
            }
            // The new style takes whatever the boxes show now, which may include unapplied edits
            // made to the style shown.
            ApplyStyle(document.DimStyles.Add(strName));
            comboBoxStyle.Items.Add(strName);
            // Selecting the new name raises SelectedIndexChanged, so ShowStyle reloads the boxes
            // from the new style.
            comboBoxStyle.SelectedItem = strName;
        }
    }
}
