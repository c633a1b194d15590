using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AxVDrawLib5;
using VDrawI5;
using Xunit;
using BELSAZO.CAD.Gui;
using BELSAZO.DrawLib.ViewControl;
using BELSAZO.MAF.AbstractGUI;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BELSAZO.Tests
{
    /// <summary>
    /// The running program for the tests: the real main window and drawing views, commands typed
    /// through CmdMgr with their input queued as typed lines.
    /// </summary>
    public static class Cad
    {
        public static readonly StringBuilder History = new StringBuilder();
        private static readonly Queue<string> typedLines = new Queue<string>();
        private static readonly List<AxVDraw> fedControls = new List<AxVDraw>();

        static Cad()
        {
            Program.RegisterServices();
            CADDrawingViewShell.CreateWorkbench();
            BELSAZO.CAD.Command.Msg.msgDisplayHistoricalInfo.HistoricalInfoDisplayed += delegate(string s) { History.Append(s); };
            FeedActiveDrawing();
            WorkbenchSingleton.Workbench.ActiveWorkbenchWindowChanged += delegate { FeedActiveDrawing(); };
        }

        /// <summary>
        /// Whenever a drawing control of the running command waits, the next queued line is
        /// entered at the command line, as a user would type it.
        /// </summary>
        private static void FeedActiveDrawing()
        {
            if (WorkbenchSingleton.Workbench.WorkbenchLayout.ActiveWorkbenchwindow == null || fedControls.Contains(VDraw))
            {
                return;
            }
            fedControls.Add(VDraw);
            VDraw.InputRequested += delegate(object sender, System.ComponentModel.HandledEventArgs e)
            {
                if (typedLines.Count > 0 && CmdMgr.CurCmd != null)
                {
                    CmdMgr.Instance.InputLine(typedLines.Dequeue());
                    e.Handled = true;
                }
            };
        }

        public static AxVDraw VDraw
        {
            get { return ((VDrawControl)WorkbenchSingleton.Workbench.WorkbenchLayout.ActiveWorkbenchwindow.ActiveViewContent.Control).VDraw; }
        }

        /// <summary>
        /// The English text of a resource key.
        /// </summary>
        public static string Text(string strKey)
        {
            return ((BELSAZO.MAF.AddInSystem.Services.StringParserService)BELSAZO.MAF.AddInSystem.Services.ServiceManager.Services.GetService(typeof(BELSAZO.MAF.AddInSystem.Services.StringParserService))).Parse(strKey);
        }

        /// <summary>
        /// Opens a new drawing and returns its control.
        /// </summary>
        public static AxVDraw NewDrawing()
        {
            // Input a failed test left unread must not reach the next test's commands.
            typedLines.Clear();
            Type("New");
            History.Clear();
            return VDraw;
        }

        /// <summary>
        /// Types the command, with the following lines queued as its input.
        /// </summary>
        public static void Type(string strCommand, params string[] astrInput)
        {
            foreach (string strLine in astrInput)
            {
                typedLines.Enqueue(strLine);
            }
            CmdMgr.Instance.InputLine(strCommand);
        }

        /// <summary>
        /// The entities of the drawing that are not erased.
        /// </summary>
        public static vdFigure[] Figures()
        {
            List<vdFigure> figures = new List<vdFigure>();
            foreach (vdFigure figure in VDraw.ActiveDocument.Entities)
            {
                if (!figure.Deleted)
                {
                    figures.Add(figure);
                }
            }
            return figures.ToArray();
        }

        /// <summary>
        /// The entities of type T that are not erased, of the layer when one is given.
        /// </summary>
        public static List<T> Figures<T>(string strLayer = null) where T : vdFigure
        {
            return Figures().OfType<T>().Where(figure => strLayer == null || figure.LayerName == strLayer).ToList();
        }

        /// <summary>
        /// The lines of the layer (of every layer when null) as text, sorted.
        /// </summary>
        public static List<string> Lines(string strLayer = null)
        {
            return Sorted(Figures<vdLine>(strLayer).ConvertAll(LineText).ToArray());
        }

        /// <summary>
        /// A line as "x1,y1 x2,y2", rounded to 3 decimals, the end with the lower x (then y) first.
        /// </summary>
        public static string LineText(vdLine line)
        {
            double[] a = Round((double[])line.StartPoint);
            double[] b = Round((double[])line.EndPoint);
            if (a[0] > b[0] || a[0] == b[0] && a[1] > b[1])
            {
                double[] c = a;
                a = b;
                b = c;
            }
            return string.Format(CultureInfo.InvariantCulture, "{0},{1} {2},{3}", a[0], a[1], b[0], b[1]);
        }

        /// <summary>
        /// The point's x and y rounded to 3 decimals, without a negative zero.
        /// </summary>
        private static double[] Round(double[] p)
        {
            return new double[] { System.Math.Round(p[0], 3) + 0.0, System.Math.Round(p[1], 3) + 0.0 };
        }

        /// <summary>
        /// The point's x and y, rounded to 6 decimals.
        /// </summary>
        public static double[] XY(object point)
        {
            return new double[] { System.Math.Round(((double[])point)[0], 6), System.Math.Round(((double[])point)[1], 6) };
        }

        /// <summary>
        /// The lines of text in the order Lines gives them.
        /// </summary>
        public static List<string> Sorted(params string[] astrLines)
        {
            List<string> lines = new List<string>(astrLines);
            lines.Sort(string.CompareOrdinal);
            return lines;
        }

        /// <summary>
        /// Sets the members of the modeless dialog of type T with fill at the first prompt that
        /// the running command shows while the dialog is open, as a user does before a pick.
        /// </summary>
        public static void FillModeless<T>(System.Action<T> fill) where T : Form
        {
            System.Action<string> onPrompt = null;
            onPrompt = delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    T dialog = form as T;
                    if (dialog != null && dialog.Visible && !dialog.Modal)
                    {
                        BELSAZO.CAD.Command.Msg.msgPromptChange.PromptChanged -= onPrompt;
                        fill(dialog);
                        return;
                    }
                }
            };
            BELSAZO.CAD.Command.Msg.msgPromptChange.PromptChanged += onPrompt;
        }

        /// <summary>
        /// A private control of a dialog by its field name, for a test to type into or choose in
        /// as a user would.
        /// </summary>
        public static T Field<T>(Form dialog, string strName) where T : Control
        {
            return (T)dialog.GetType().GetField(strName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog);
        }

        /// <summary>
        /// Answers the next open or save file dialog, which Mono shows as a modal Form: types the
        /// path into its file name box and presses Open or Save; a null path cancels it.
        /// </summary>
        public static void AnswerFileDialog(string strPath)
        {
            AnswerDialog<Form>(delegate(Form dialog)
            {
                if (strPath == null)
                {
                    dialog.DialogResult = DialogResult.Cancel;
                    return;
                }
                foreach (Control control in dialog.Controls)
                {
                    ComboBox box = control as ComboBox;
                    if (box != null && box.DropDownStyle == ComboBoxStyle.DropDown)
                    {
                        box.Text = strPath;
                    }
                }
                ((Button)dialog.AcceptButton).PerformClick();
            });
        }

        /// <summary>
        /// Answers the next showings of a modal dialog of type T in turn, one answer each: it
        /// sets the dialog's members and closes it with OK, unless it closed it itself (a
        /// DialogResult, as a button of it would).
        /// </summary>
        public static void AnswerDialog<T>(params System.Action<T>[] answers) where T : Form
        {
            int nDone = 0;
            T answered = null;
            System.EventHandler onIdle = null;
            onIdle = delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    T dialog = form as T;
                    if (dialog != null && dialog != answered && dialog.Visible && dialog.Modal)
                    {
                        if (++nDone == answers.Length)
                        {
                            Application.Idle -= onIdle;
                        }
                        answered = dialog;
                        dialog.VisibleChanged += delegate { answered = null; };
                        // A dialog shown again keeps the result it was closed with before.
                        dialog.DialogResult = DialogResult.None;
                        answers[nDone - 1](dialog);
                        if (dialog.DialogResult == DialogResult.None)
                        {
                            dialog.DialogResult = DialogResult.OK;
                        }
                        return;
                    }
                }
            };
            Application.Idle += onIdle;
        }

        /// <summary>
        /// Types the command with its input queued, then clicks the point when the command
        /// waits with that input used up: a pick that the command line would not take.
        /// </summary>
        public static void TypeThenClick(string strClick, string strCommand, params string[] astrInput)
        {
            bool bClicked = false;
            System.ComponentModel.HandledEventHandler click = delegate(object sender, System.ComponentModel.HandledEventArgs e)
            {
                if (!e.Handled && !bClicked)
                {
                    bClicked = true;
                    VDraw.PostCommandString(strClick);
                    e.Handled = true;
                }
            };
            VDraw.InputRequested += click;
            Type(strCommand, astrInput);
            VDraw.InputRequested -= click;
        }
    }
}
