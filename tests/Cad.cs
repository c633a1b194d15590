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

        static Cad()
        {
            Program.RegisterServices();
            CADDrawingViewShell.CreateWorkbench();
            BELSAZO.CAD.Command.Msg.msgDisplayHistoricalInfo.HistoricalInfoDisplayed += delegate(string s) { History.Append(s); };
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
            Type("New");
            History.Clear();
            return VDraw;
        }

        /// <summary>
        /// Types the command, with the following lines queued as its input.
        /// </summary>
        public static void Type(string strCommand, params string[] astrInput)
        {
            CmdMgr.Instance.QueueInput(astrInput);
            CmdMgr.Instance.InputLine(strCommand);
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
    }
}
