using System.Collections;
using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.Axis
{
    /// <summary>
    /// A rectangular axis grid: bays below and above, depths left and right, each as rows of
    /// count and spacing (whole model mm), and the directions of the two axis families.
    /// </summary>
    public class AddRectAxisDlg : AbstractAxisDlg
    {
        private static readonly string[] astrColumns = new string[] { "Num", "Value" };
        private DataGridView gridDownWidth;
        private DataGridView gridUpWidth;
        private DataGridView gridLeftLength;
        private DataGridView gridRightLength;
        /// <summary>Direction of the X axis family in degrees.</summary>
        public TextBox textBox_XAngle;
        /// <summary>Direction of the Y axis family in degrees.</summary>
        public TextBox textBox_YAngle;

        public AddRectAxisDlg(StringParserService stringParserService)
            : base(stringParserService, "AddRectAxisDlg")
        {
            gridDownWidth = AddGridPage("DownWidth", astrColumns, new string[] { "3,6000" });
            gridUpWidth = AddGridPage("UpWidth", astrColumns, new string[] { });
            gridLeftLength = AddGridPage("LeftLength", astrColumns, new string[] { "2,4500" });
            gridRightLength = AddGridPage("RightLength", astrColumns, new string[] { });
            textBox_XAngle = AddTextBox("XAngle", "0");
            textBox_YAngle = AddTextBox("YAngle", "90");
            AddInsertAndButtons();
        }

        public ArrayList listUpWidth_Num { get { return GetColumn(gridUpWidth, 0, typeof(int)); } }
        public ArrayList listUpWidth_Value { get { return GetColumn(gridUpWidth, 1, typeof(int)); } }
        public ArrayList listDownWidth_Num { get { return GetColumn(gridDownWidth, 0, typeof(int)); } }
        public ArrayList listDownWidth_Value { get { return GetColumn(gridDownWidth, 1, typeof(int)); } }
        public ArrayList listLeftLength_Num { get { return GetColumn(gridLeftLength, 0, typeof(int)); } }
        public ArrayList listLeftLength_Value { get { return GetColumn(gridLeftLength, 1, typeof(int)); } }
        public ArrayList listRightLength_Num { get { return GetColumn(gridRightLength, 0, typeof(int)); } }
        public ArrayList listRightLength_Value { get { return GetColumn(gridRightLength, 1, typeof(int)); } }
    }
}
