using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.Wall
{
    /// <summary>
    /// Modeless wall parameters, read again while the command draws.
    /// </summary>
    public class WallByAxisDlg : MemberByAxisDlg
    {
        private TextBox textBoxWallWidth;
        private TextBox textBoxEccent;
        private ComboBox comboBoxWallType;
        private CheckBox checkBoxSeries;
        private ComboBox comboBoxLine;

        public WallByAxisDlg(StringParserService stringParserService)
            : base(stringParserService, "WallByAxisDlg")
        {
            textBoxWallWidth = AddTextBox("WallWidth", "200");
            textBoxEccent = AddTextBox("Eccent", "0");
            comboBoxWallType = AddComboBox("WallType", 2, 0);
            checkBoxSeries = AddCheckBox("Series", true);
            comboBoxLine = AddComboBox("Line", 2, 0);
        }

        /// <summary>Wall width, model mm.</summary>
        public double WallWidth { get { return ToDouble(textBoxWallWidth); } }
        /// <summary>Offset of the wall centre from the picked line, model mm.</summary>
        public double Eccent { get { return ToDouble(textBoxEccent); } }
        /// <summary>Reinforced concrete; false is masonry.</summary>
        public bool IsRC { get { return comboBoxWallType.SelectedIndex == 0; } }
        /// <summary>Joins the segments into one continuous wall.</summary>
        public bool IsSeriesWall { get { return checkBoxSeries.Checked; } }
        /// <summary>Solid border lines; false draws them dashed.</summary>
        public bool IsRealLine { get { return comboBoxLine.SelectedIndex == 0; } }
    }
}
