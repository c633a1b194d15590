using System;
using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;
using BELSAZO.MAF.Base.Services.StatusBar;
using BELSAZO.CAD.Command;

namespace BELSAZO.CAD.Gui
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            // A command that fails is reported in the history and ends; the program goes on.
            Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e)
            {
                CmdMgr.CurCmd = null;
                BELSAZO.CAD.Command.Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(e.Exception.Message + "\n");
            };
            RegisterServices();
            new AutoStartCADCommands().Run();
        }

        /// <summary>
        /// Adds the services that the commands fetch in their static initialisers.
        /// </summary>
        public static void RegisterServices()
        {
            ServiceManager.Services.AddService(typeof(StringParserService), new StringParserService());
            ServiceManager.Services.AddService(typeof(IStatusBarService), new DefaultStatusBarService());
            ServiceManager.Services.AddService(typeof(CommandService), new CommandService());
        }
    }
}
