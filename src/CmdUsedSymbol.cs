/*
 * Registers two symbol commands and opens a symbol picker. The constructor adds CmdUsedSymbolBZHBG
 * under "BZHBG" and CmdUsedSymbolXTSY under "XTSY" to the shared CommandService. Execute shows
 * UsedSymbolDlg modally; after OK with a non-empty strCmd, that command is run through CmdMgr.
 * Execute always returns true.
 */
using BELSAZO.MAF.AddInSystem.AddIns.Codons;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Command
{
    public class CmdUsedSymbol : AbstractDrawCmd
    {
        /// <summary>
        /// The service is looked up once for the class and shared by all instances.
        /// </summary>
        static CommandService commandService = (CommandService)BELSAZO.MAF.AddInSystem.Services.ServiceManager.Services.GetService(typeof(CommandService));

        public CmdUsedSymbol()
            : base()
        {
            strID = "UsedSymbol";
            CmdUsedSymbolBZHBG cmdUsedSymbol = new CmdUsedSymbolBZHBG();
            commandService.AddCommand("BZHBG", cmdUsedSymbol);
            CmdUsedSymbolXTSY cmdUsedSymbol1 = new CmdUsedSymbolXTSY();
            commandService.AddCommand("XTSY", cmdUsedSymbol1);
        }

        public override bool Execute()
        {
            CAD.Gui.UsedSymbolDlg dlgUsedSymbol = new CAD.Gui.UsedSymbolDlg(stringParserService);
            if (dlgUsedSymbol.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // An empty command string means nothing is run, even after OK.
                if (dlgUsedSymbol.strCmd != string.Empty)
                {
                    CAD.Gui.CmdMgr.Instance.Run(dlgUsedSymbol.strCmd);
                }
            }
            return true;
        }
    }
}
