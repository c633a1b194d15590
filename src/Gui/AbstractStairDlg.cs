using System.Windows.Forms;
using BELSAZO.DrawLib;
using BELSAZO.DrawLib.ViewControl;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui
{
    /// <summary>
    /// Base of the stair section dialogs: the boxes the command fills before showing and parses
    /// after OK. Sizes are whole model mm; the height difference is the level in metres.
    /// </summary>
    public abstract class AbstractStairDlg : ParameterDlg
    {
        public CheckBox uiCheckBox_Mirror;
        /// <summary>0 both beams flush, 1 both protrude, 2 left flush, 3 right flush.</summary>
        public ComboBox uiComboBox_StairType;
        public TextBox textBox_DrawingScale;
        public TextBox textBox_DrawingName;
        public TextBox textBox_Height;
        public TextBox textBox_Ln;
        public TextBox textBox_L1;
        public TextBox textBox_L2;
        public TextBox textBox_L3;
        public TextBox textBox_b;
        public TextBox textBox_h;
        public TextBox textBox_t;
        /// <summary>Number of risers.</summary>
        public TextBox textBox_n;
        public TextBox textBox_b1;
        public TextBox textBox_c1;
        public TextBox textBox_b2;
        public TextBox textBox_c2;
        public TextBox textBox_Rebar1;
        public TextBox textBox_Rebar2;
        public TextBox textBox_Rebar3;
        public TextBox textBox_Rebar4;
        public TextBox textBox_Rebar5;
        public TextBox textBox_Rebar6;

        protected AbstractStairDlg(StringParserService stringParserService)
            : base(stringParserService, "StairDlg")
        {
            SetColumnPairs(2);
            uiComboBox_StairType = AddComboBox("StairType", 4, 0);
            uiCheckBox_Mirror = AddCheckBox("Mirror", false);
            textBox_DrawingName = AddTextBox("DrawingName", "TB1");
            textBox_DrawingScale = AddTextBox("DrawingScale", "30");
            textBox_Height = AddTextBox("Height", "1.800");
            textBox_Ln = AddTextBox("Ln", "3000");
            textBox_L1 = AddTextBox("L1", "3000");
            textBox_L2 = AddTextBox("L2", "500");
            textBox_L3 = AddTextBox("L3", "500");
            textBox_b = AddTextBox("b", "270");
            textBox_h = AddTextBox("h", "150");
            textBox_t = AddTextBox("t", "120");
            textBox_n = AddTextBox("n", "12");
            textBox_b1 = AddTextBox("b1", "200");
            textBox_c1 = AddTextBox("c1", "400");
            textBox_b2 = AddTextBox("b2", "200");
            textBox_c2 = AddTextBox("c2", "400");
        }

        /// <summary>
        /// Adds the rebar text boxes 1 to 6 with their first texts.
        /// </summary>
        protected void AddRebarBoxes(string[] astrRebars)
        {
            textBox_Rebar1 = AddTextBox("Rebar1", astrRebars[0]);
            textBox_Rebar2 = AddTextBox("Rebar2", astrRebars[1]);
            textBox_Rebar3 = AddTextBox("Rebar3", astrRebars[2]);
            textBox_Rebar4 = AddTextBox("Rebar4", astrRebars[3]);
            textBox_Rebar5 = AddTextBox("Rebar5", astrRebars[4]);
            textBox_Rebar6 = AddTextBox("Rebar6", astrRebars[5]);
        }

        /// <summary>
        /// The drawing tool of the active drawing, which the stair is drawn into.
        /// </summary>
        public VCadDrawTool DrawArea
        {
            get { return ((VDrawControl)WorkbenchSingleton.Workbench.WorkbenchLayout.ActiveWorkbenchwindow.ActiveViewContent.Control).DrawArea; }
        }
    }
}
