using System.Text;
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
        private static readonly System.Collections.Generic.Queue<string> typedLines = new System.Collections.Generic.Queue<string>();
        private static readonly System.Collections.Generic.List<AxVDraw> fedControls = new System.Collections.Generic.List<AxVDraw>();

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
        /// Answers the next modal dialog of type T that the program shows: sets its members with
        /// fill, then closes it with OK (or with Cancel when fill is null).
        /// </summary>
        public static void AnswerDialog<T>(System.Action<T> fill) where T : System.Windows.Forms.Form
        {
            System.EventHandler onIdle = null;
            onIdle = delegate
            {
                foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
                {
                    T dialog = form as T;
                    if (dialog != null && dialog.Visible && dialog.Modal)
                    {
                        System.Windows.Forms.Application.Idle -= onIdle;
                        if (fill != null)
                        {
                            fill(dialog);
                        }
                        dialog.DialogResult = fill != null ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Cancel;
                        return;
                    }
                }
            };
            System.Windows.Forms.Application.Idle += onIdle;
        }

        /// <summary>
        /// The entities of the drawing that are not erased.
        /// </summary>
        public static vdFigure[] Figures()
        {
            System.Collections.Generic.List<vdFigure> figures = new System.Collections.Generic.List<vdFigure>();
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
        /// Sets the members of the modeless dialog of type T with fill at the first prompt that
        /// the running command shows while the dialog is open, as a user does before a pick.
        /// </summary>
        public static void FillModeless<T>(System.Action<T> fill) where T : System.Windows.Forms.Form
        {
            System.Action<string> onPrompt = null;
            onPrompt = delegate
            {
                foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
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
        public static T Field<T>(System.Windows.Forms.Form dialog, string strName) where T : System.Windows.Forms.Control
        {
            return (T)dialog.GetType().GetField(strName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog);
        }

        /// <summary>
        /// Answers the next open or save file dialog, which Mono shows as a modal Form: types the
        /// path into its file name box and presses Open or Save; a null path cancels it.
        /// </summary>
        public static void AnswerFileDialog(string strPath)
        {
            AnswerDialog<System.Windows.Forms.Form>(strPath == null ? null : new System.Action<System.Windows.Forms.Form>(delegate(System.Windows.Forms.Form dialog)
            {
                foreach (System.Windows.Forms.Control control in dialog.Controls)
                {
                    System.Windows.Forms.ComboBox box = control as System.Windows.Forms.ComboBox;
                    if (box != null && box.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown)
                    {
                        box.Text = strPath;
                    }
                }
                ((System.Windows.Forms.Button)dialog.AcceptButton).PerformClick();
            }));
        }

        /// <summary>
        /// Answers the next showings of a modal dialog of type T in turn, one action each; an
        /// action closes its dialog itself, as a button of it would (DialogResult).
        /// </summary>
        public static void AnswerDialogs<T>(params System.Action<T>[] actions) where T : System.Windows.Forms.Form
        {
            int nDone = 0;
            T answered = null;
            System.EventHandler onIdle = null;
            onIdle = delegate
            {
                foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
                {
                    T dialog = form as T;
                    if (dialog != null && dialog != answered && dialog.Visible && dialog.Modal)
                    {
                        if (++nDone == actions.Length)
                        {
                            System.Windows.Forms.Application.Idle -= onIdle;
                        }
                        answered = dialog;
                        dialog.VisibleChanged += delegate { answered = null; };
                        actions[nDone - 1](dialog);
                        return;
                    }
                }
            };
            System.Windows.Forms.Application.Idle += onIdle;
        }
    }
}
