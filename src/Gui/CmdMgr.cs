using System;
using System.Collections.Generic;
using System.Reflection;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.DrawLib.ViewControl;
using BELSAZO.CAD.Command;
using Msg = BELSAZO.CAD.Command.Msg;
using BELSAZO.MAF.AddInSystem.Services;
using BELSAZO.MAF.AddInSystem.AddIns.Codons;
using BELSAZO.MAF.Base.GUI.Dialogs;

namespace BELSAZO.CAD.Gui
{
    /// <summary>
    /// Holds every command of the program by its ID and by its class name (lower case), and runs
    /// what is typed at the command line: a line starts a command when none runs, an empty line
    /// repeats the last one, and while a command runs each line goes to its InputDispose.
    /// </summary>
    public class CmdMgr
    {
        private static CmdMgr instance;
        private Dictionary<string, ICADCmd> commands = new Dictionary<string, ICADCmd>();

        public static ICADCmd CurCmd { get; set; }

        public static ICADCmd PreCmd { get; set; }

        public static CmdMgr Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CmdMgr();
                }
                return instance;
            }
        }

        private CmdMgr()
        {
            List<Type> types = new List<Type>(Assembly.GetExecutingAssembly().GetTypes());
            types.Sort(delegate(Type a, Type b) { return string.CompareOrdinal(a.Name, b.Name); });
            foreach (Type type in types)
            {
                if (type.IsAbstract || !typeof(ICADCmd).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                {
                    continue;
                }
                ICADCmd cmd = (ICADCmd)Activator.CreateInstance(type);
                if (!commands.ContainsKey(cmd.CmdID))
                {
                    commands[cmd.CmdID] = cmd;
                }
                commands[type.Name.ToLower()] = cmd;
            }
        }

        /// <summary>
        /// The command of that ID, class name or shortcut (ShortCutDefDlg), or null.
        /// </summary>
        public ICADCmd GetCommand(string strName)
        {
            ICADCmd cmd;
            string strID;
            if (!commands.TryGetValue(strName.Trim().ToLower(), out cmd) && ShortCutDefDlg.ReadShortCuts().TryGetValue(strName.Trim().ToLower(), out strID))
            {
                commands.TryGetValue(strID.ToLower(), out cmd);
            }
            return cmd;
        }

        /// <summary>
        /// Starts the command registered under that ID with the CommandService, else the command
        /// of that ID. A command that ran inside a running one that goes on hands the command
        /// line back to it.
        /// </summary>
        public void Run(string cmdId)
        {
            AbstractCommand command = ((CommandService)ServiceManager.Services.GetService(typeof(CommandService))).GetCommand(cmdId);
            if (command == null)
            {
                command = (AbstractCommand)GetCommand(cmdId);
            }
            ICADCmd outer = CurCmd;
            if (command != null)
            {
                command.Run();
            }
            if (outer != null && CurCmd == null && !outer.IsTerminate)
            {
                CurCmd = outer;
            }
        }

        /// <summary>
        /// Writes the running command's ID into the history.
        /// </summary>
        public void AddCmdToHistory()
        {
            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(CurCmd.CmdID + "\n");
        }

        /// <summary>
        /// Runs the drawing control's own command of that name in the active view.
        /// </summary>
        public bool DefaultVDrawCmd(string strName)
        {
            IWorkbenchWindow window = WorkbenchSingleton.Workbench.WorkbenchLayout.ActiveWorkbenchwindow;
            if (window == null || !(window.ActiveViewContent.Control is VDrawControl))
            {
                return false;
            }
            return ((VDrawControl)window.ActiveViewContent.Control).VDraw.CommandAction.RunCommand(strName);
        }

        /// <summary>
        /// Handles one line entered at the command line.
        /// </summary>
        public void InputLine(string strLine)
        {
            if (CurCmd != null)
            {
                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(strLine + "\n");
                CurCmd.InputDispose(strLine);
                return;
            }
            ICADCmd cmd = strLine.Trim().Length == 0 ? PreCmd : GetCommand(strLine);
            if (cmd == null)
            {
                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(strLine + ": " + ((StringParserService)ServiceManager.Services.GetService(typeof(StringParserService))).Parse("${res:CMD.Prompt.Unknown Command}") + "\n");
                return;
            }
            cmd.Run();
        }
    }
}
