/*
 * Creates an aligned dimension under the command ID "DQBZH". Execute hands the whole job to the
 * library's CmdDim with the aligned type and "USER" for both point arguments, so the points are
 * picked interactively. ConvertPrompt turns the library's English prompts for that session into
 * localized resource text.
 */
#region Using directives

using VDrawI5;

#endregion

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 执行指令--标注-DQBZH
    /// </summary>
    class CmdDimAligned : AbstractDimension
    {
        public CmdDimAligned()
        {
            strID = "DQBZH";
        }

        /// <summary>
        /// 标注-DQBZH
        /// </summary>
        /// <returns></returns>
        public override bool Execute()
        {
            // A false result from CmdDim is passed straight back as the command's result.
            if (!axvdpro.CommandAction.CmdDim(VdConstDimType.VdConstDimAligned,
                "USER",
                "USER",
                0.0))
            {
                return false;
            }
            
            return true;
        }

        public override string ConvertPrompt(string strPrompt)
        {
            string strRecive = string.Empty;

            // Only these four exact prompt strings are translated, and the trailing colon must
            // match.
            switch (strPrompt)
            {
                case "DimAligned"://对齐标注
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.CmdDimAligned.DimAligned}");
                    break;
                case "First Point:":
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.CmdDimAligned.First Point}");
                    break;
                case "Second Point:": 
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.CmdDimAligned.Second Point}");
                    break;
                case "Position:":
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.CmdDimAligned.Position}");
                    break;
            }
            // Any other prompt comes back as an empty string.
            return strRecive;
        }
    }
}
