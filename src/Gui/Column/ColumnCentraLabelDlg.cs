using System.Drawing;
using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.Column
{
    /// <summary>
    /// Lines of a central column label and one of six leader styles, each shown as a picture.
    /// </summary>
    public class ColumnCentraLabelDlg : ParameterDlg
    {
        /// <summary>
        /// Leader of each style as x,y pairs on a 48 x 40 picture, from the column at the lower left.
        /// </summary>
        private static readonly int[][] anLeader = new int[][]
        {
            new int[] { 8, 32, 26, 12 },
            new int[] { },
            new int[] { 8, 32, 8, 12, 26, 12 },
            new int[] { 8, 32, 44, 32 },
            new int[] { 8, 32, 8, 22, 26, 22 },
            new int[] { 8, 32, 18, 14, 26, 14 }
        };

        private RadioButton[] radioButtonStyles = new RadioButton[6];
        private TextBox textBoxContent;
        private CheckBox checkBoxMagnify;

        public ColumnCentraLabelDlg(StringParserService stringParserService)
            : base(stringParserService, "ColumnCentraLabelDlg")
        {
            FlowLayoutPanel panel = new FlowLayoutPanel();
            panel.AutoSize = true;
            panel.WrapContents = false;
            for (int i = 0; i < radioButtonStyles.Length; i++)
            {
                radioButtonStyles[i] = new RadioButton();
                radioButtonStyles[i].Appearance = Appearance.Button;
                radioButtonStyles[i].Size = new Size(56, 48);
                panel.Controls.Add(radioButtonStyles[i]);
            }
            radioButtonStyles[0].Checked = true;
            AddWide(null, panel);
            textBoxContent = AddRow("Content", new TextBox());
            textBoxContent.Multiline = true;
            textBoxContent.AcceptsReturn = true;
            textBoxContent.Height = 80;
            textBoxContent.Lines = new string[] { "KZ1", "500x500", "12D20", "d8@100/200" };
            checkBoxMagnify = AddCheckBox("Magnify", true);
            AddOKCancel();
        }

        /// <summary>
        /// Draws the picture of each leader style on its button: the column, the leader and
        /// three text lines.
        /// </summary>
        public void loadPicture()
        {
            for (int i = 0; i < radioButtonStyles.Length; i++)
            {
                Bitmap bitmap = new Bitmap(48, 40);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.FillRectangle(Brushes.Gray, 4, 28, 8, 8);
                    for (int j = 2; j < anLeader[i].Length; j += 2)
                    {
                        graphics.DrawLine(Pens.Black, anLeader[i][j - 2], anLeader[i][j - 1], anLeader[i][j], anLeader[i][j + 1]);
                    }
                    for (int j = 0; j < 3; j++)
                    {
                        graphics.FillRectangle(Brushes.Blue, 28, 4 + 6 * j, 16, 3);
                    }
                }
                radioButtonStyles[i].Image = bitmap;
            }
        }

        /// <summary>Leader style 1 to 6.</summary>
        public int choosedNum
        {
            get
            {
                int i = 0;
                while (!radioButtonStyles[i].Checked && i < radioButtonStyles.Length - 1)
                {
                    i++;
                }
                return i + 1;
            }
        }

        /// <summary>Draws the first line larger.</summary>
        public bool isMagnify { get { return checkBoxMagnify.Checked; } }
        /// <summary>The lines; one empty line when there is no text.</summary>
        public string[] content { get { return textBoxContent.Lines.Length == 0 ? new string[] { "" } : textBoxContent.Lines; } }
    }
}
