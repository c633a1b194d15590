/*
 * Builds the main form and passes input between the command manager and the drawings. Views arrive
 * through ShowView as tabs; adding, removing or switching a tab runs OnWindowChanged. That method
 * raises ActiveWorkbenchWindowChanged and, while a tab remains, loads the active document's
 * colour, pen style and width into the toolbar combos and refreshes Undo and Redo. Messages from
 * Msg update the prompt, history, input text and toggles, while the key handlers feed typed text
 * and line-ending keys into CmdMgr. The status toggles write their modes into the active document.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.MAF.AddInSystem.AddIns.Codons;
using BELSAZO.MAF.AddInSystem.Services;
using BELSAZO.MAF.Base.Services.StatusBar;
using BELSAZO.MAF.Base.Internal.Codons.ToolBars;
using BELSAZO.DrawLib.ViewControl;
using BELSAZO.CAD.Command;
using Msg = BELSAZO.CAD.Command.Msg;

namespace BELSAZO.CAD.Gui
{
    /// <summary>
    /// The workbench: a toolbar, the drawing windows as tabs, the command line (history, prompt
    /// and input box) and the status bar with the snap, grid, ortho and osnap toggles.
    /// </summary>
    public class MainWindow : Form, IWorkbench, IWorkbenchLayout
    {
        private ToolStrip toolBar = new ToolStrip();
        private TabControl tabWindows = new TabControl();
        private TextBox textHistory = new TextBox();
        private Label labelPrompt = new Label();
        private TextBox textInput = new TextBox();
        private DefaultStatusBarService statusBar;
        private ToolStripButton buttonUndo;
        private ToolStripButton buttonRedo;
        /// <summary>
        /// Four toggles in the order SNAP, GRID, ORTHO, OSNAP; ShowToggles and Toggle_Click index
        /// them by that order.
        /// </summary>
        private ToolStripButton[] toggles = new ToolStripButton[4];
        private AbstractComboBoxCommand[] comboBoxes = { new CmdToolBarColor(), new CmdToolBarLineType(), new CmdToolBarLineWeight() };
        private bool bFullScreen;

        public event EventHandler ActiveWorkbenchWindowChanged;

        public MainWindow()
        {
            Text = "BELSAZO CAD";
            Size = new Size(1024, 720);
            // KeyPreview lets the form's key handlers see keys before the focused control, so
            // Escape and the finish keys work while the drawing has focus.
            KeyPreview = true;

            textHistory.Multiline = true;
            textHistory.ReadOnly = true;
            textHistory.ScrollBars = ScrollBars.Vertical;
            textHistory.Dock = DockStyle.Fill;
            labelPrompt.AutoSize = true;
            labelPrompt.Dock = DockStyle.Left;
            textInput.Dock = DockStyle.Fill;
            Panel inputRow = new Panel();
            inputRow.Height = 24;
            inputRow.Dock = DockStyle.Bottom;
            inputRow.Controls.Add(textInput);
            // The fill-docked input box is added before the left-docked prompt label, so the label
            // keeps its width and the box takes the rest of the row.
            inputRow.Controls.Add(labelPrompt);
            Panel commandLine = new Panel();
            commandLine.Height = 110;
            commandLine.Dock = DockStyle.Bottom;
            commandLine.Controls.Add(textHistory);
            commandLine.Controls.Add(inputRow);

            buttonUndo = AddToolButton("Undo");
            buttonRedo = AddToolButton("Redo");
            foreach (AbstractComboBoxCommand comboBox in comboBoxes)
            {
                toolBar.Items.Add(new ToolStripControlHost(comboBox.ComboBox));
            }

            // Needs the status bar that Program.RegisterServices added, and the cast expects that
            // DefaultStatusBarService instance.
            statusBar = (DefaultStatusBarService)ServiceManager.Services.GetService(typeof(IStatusBarService));
            string[] astrToggles = { "SNAP", "GRID", "ORTHO", "OSNAP" };
            for (int i = 0; i < toggles.Length; i++)
            {
                toggles[i] = new ToolStripButton(astrToggles[i]);
                toggles[i].CheckOnClick = true;
                toggles[i].Click += new EventHandler(Toggle_Click);
                statusBar.Items.Add(toggles[i]);
            }

            tabWindows.Dock = DockStyle.Fill;
            tabWindows.SelectedIndexChanged += delegate { OnWindowChanged(); };
            // The tab control is added first, so it fills only the space left by the command line,
            // toolbar and status bar.
            Controls.Add(tabWindows);
            Controls.Add(commandLine);
            Controls.Add(toolBar);
            Controls.Add(statusBar);

            Msg.msgPromptChange.PromptChanged += delegate(string s) { labelPrompt.Text = s; };
            // Commands write "\n" line ends; these are turned into Environment.NewLine because a
            // multiline TextBox breaks lines only on CR LF.
            Msg.msgDisplayHistoricalInfo.HistoricalInfoDisplayed += delegate(string s) { textHistory.AppendText(s.Replace("\n", Environment.NewLine)); };
            Msg.msgTextInChange.TextInChanged += delegate(string s) { textInput.Text = s; };
            Msg.msgRenewStatusBarToggle.Renew += new Msg.msgRenewStatusBarToggle.RenewHandler(ShowToggles);
            // An active view change calls ShowToggles with the same four flags, so the buttons
            // show the new drawing's modes.
            Msg.msgActiveViewChange.ActiveViewChanged += new Msg.msgRenewStatusBarToggle.RenewHandler(ShowToggles);
        }

        private ToolStripButton AddToolButton(string strCmd)
        {
            ToolStripButton button = new ToolStripButton(strCmd);
            // The button text is also the command name passed to CmdMgr; for example, the Undo
            // button runs the command "Undo".
            button.Click += delegate { CmdMgr.Instance.Run(strCmd); };
            toolBar.Items.Add(button);
            return button;
        }

        public IWorkbenchLayout WorkbenchLayout
        {
            get { return this; }
        }

        public IWorkbenchWindow ActiveWorkbenchwindow
        {
            // Casting the selected tab gives null when no tab is open, which OnWindowChanged and
            // Toggle_Click check before touching a document.
            get { return (DrawingWindow)tabWindows.SelectedTab; }
        }

        public IWorkbenchWindow ActiveWorkbenchWindow
        {
            // Forwards to the lower-case spelling, so both properties return the same tab.
            get { return ActiveWorkbenchwindow; }
        }

        /// <summary>
        /// Hides the toolbar, command line and status bar and fills the screen with the drawing.
        /// </summary>
        public bool FullScreen
        {
            get { return bFullScreen; }
            set
            {
                bFullScreen = value;
                // Every control except the tab control is hidden or shown: the toolbar, command
                // line and status bar.
                foreach (Control control in Controls)
                {
                    if (control != tabWindows)
                    {
                        control.Visible = !value;
                    }
                }
                // Leaving full screen always sets Normal, whatever the window state was before.
                WindowState = value ? FormWindowState.Maximized : FormWindowState.Normal;
            }
        }

        public void ShowView(IViewContent content)
        {
            // Only CADDrawingView content is accepted, since the cast throws for other view types.
            DrawingWindow window = new DrawingWindow((CADDrawingView)content);
            tabWindows.TabPages.Add(window);
            tabWindows.SelectedTab = window;
            // OnWindowChanged runs here so that the toolbar combos and Undo and Redo follow the
            // new drawing.
            OnWindowChanged();
        }

        public void RemoveWindow(DrawingWindow window)
        {
            tabWindows.TabPages.Remove(window);
            // Removing a tab also disposes it, so a removed window cannot be shown again.
            window.Dispose();
            OnWindowChanged();
        }

        public void UpdateToolbars()
        {
            // Expects CmdMgr to hold Undo and Redo commands of type AbstractCommand; their
            // IsEnabled flags drive the buttons.
            buttonUndo.Enabled = ((AbstractCommand)CmdMgr.Instance.GetCommand("Undo")).IsEnabled;
            buttonRedo.Enabled = ((AbstractCommand)CmdMgr.Instance.GetCommand("Redo")).IsEnabled;
            foreach (AbstractComboBoxCommand comboBox in comboBoxes)
            {
                comboBox.ChangeItems();
            }
        }

        /// <summary>
        /// Lets the toolbar combo boxes follow the active drawing; called once this window is the
        /// workbench.
        /// </summary>
        public void InitializeComboBoxes()
        {
            foreach (AbstractComboBoxCommand comboBox in comboBoxes)
            {
                comboBox.InitializeComboBoxItems();
            }
        }

        private void OnWindowChanged()
        {
            if (ActiveWorkbenchWindowChanged != null)
            {
                ActiveWorkbenchWindowChanged(this, EventArgs.Empty);
            }
            if (ActiveWorkbenchwindow != null)
            {
                VDrawI5.vdDocument document = ActiveDocument;
                // Passes the colour, the pen style cast to int, and the pen width, in that order,
                // to the combo init message.
                Msg.msgToolComboBoxInit.OnInitialize(document.ActiveColor, (int)document.ActivePenStyle, document.ActivePenWidth);
                UpdateToolbars();
            }
        }

        /// <summary>
        /// The drawing of the active window.
        /// </summary>
        private VDrawI5.vdDocument ActiveDocument
        {
            // Expects the view's control to be a VDrawControl and takes the document from its
            // VDraw.
            get { return ((VDrawControl)ActiveWorkbenchwindow.ActiveViewContent.Control).VDraw.ActiveDocument; }
        }

        private void ShowToggles(bool bSnap, bool bGrid, bool bOrtho, bool bOsnap)
        {
            toggles[0].Checked = bSnap;
            toggles[1].Checked = bGrid;
            toggles[2].Checked = bOrtho;
            toggles[3].Checked = bOsnap;
        }

        private void Toggle_Click(object sender, EventArgs e)
        {
            if (ActiveWorkbenchwindow == null)
            {
                return;
            }
            VDrawI5.vdDocument document = ActiveDocument;
            // Each click writes all four modes from the button states, not just the one clicked;
            // osnap takes an int, 1 when checked and 0 when not.
            document.SnapMode = toggles[0].Checked;
            document.GridMode = toggles[1].Checked;
            document.OrthoMode = toggles[2].Checked;
            document.OsnapMode = toggles[3].Checked ? 1 : 0;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Shift state is stored in Common on each key down and key up, so commands can read it
            // without handling key events.
            BELSAZO.CAD.Command.Common.bShiftKeyDown = e.Shift;
            if (e.KeyCode == Keys.Escape)
            {
                // Escape sets the shared cancel flag before sending "Esc" to the default command
                // handler.
                BELSAZO.CAD.Command.Common.bCancel = true;
                CmdMgr.Instance.DefaultVDrawCmd("Esc");
                e.Handled = true;
            }
            else if (Array.IndexOf(BELSAZO.CAD.Command.Common.aiFinishInputSymbol, (int)e.KeyCode) >= 0)
            {
                // A key listed in Common.aiFinishInputSymbol ends the line. The box is cleared
                // before InputLine, so a command that sets new input text keeps it.
                // SuppressKeyPress stops the key from reaching the box.
                string strLine = textInput.Text;
                textInput.Clear();
                e.Handled = e.SuppressKeyPress = true;
                CmdMgr.Instance.InputLine(strLine);
            }
            // The base handler runs for every key, handled or not.
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            BELSAZO.CAD.Command.Common.bShiftKeyDown = e.Shift;
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Typing anywhere in the window goes to the command line.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Printable characters typed while the input box lacks focus are appended to it and
            // focus moves there; control characters such as Enter and Backspace are left to the
            // focused control.
            if (!textInput.Focused && !char.IsControl(e.KeyChar))
            {
                textInput.AppendText(e.KeyChar.ToString());
                textInput.Focus();
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }
    }
}
