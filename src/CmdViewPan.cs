/*
 * Pan command: writes the localized pan description to the history, starts the library's
 * interactive pan, and returns true without checking any result.
 */
#region Using directives

using VDrawI5;

#endregion

namespace BELSAZO.CAD.Command
{
    public class CmdViewPan : AbstractDrawCmd
    {
        public CmdViewPan()
        {
            strID = "Pan";
        }

        /// <summary>
        /// 系统命令 平移
        /// </summary>
        /// <returns></returns>
        public override bool Execute()
        {
            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Pan.Description}") + "\n");
            axvdpro.CommandAction.Pan();
            return true;
        }
    }
}
