/*
 * Moves the preselected entities, or entities picked through the inherited Select when nothing is
 * preselected, using the engine's move command with user-picked from and to points. It also
 * translates the engine's move prompts.
 */
using VDrawI5;
using AxVDrawLib5;
namespace BELSAZO.CAD.Command
{
    class CmdMoveColumn : AbstractColumnSelect     //图元移动命令
    {
        #region 构造函数
        public CmdMoveColumn()
        {
            strID = "YDZHZ";
        }
        #endregion

        #region 重写Execute函数
        public override bool Execute()
        {
            vdSelection pSelection = this.axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            if (pSelection.Count == 0)////所选图元的个数为0
            {
                // Select is expected to fill this same previous selection set; if it returns
                // false, the command stops.
                if (!this.Select())
                    return false;
            }
            for (int i = 0; i < pSelection.Count; i++)
            {
                vdFigure fig = pSelection[i];
                // Highlights are cleared before the move.
                fig.HighLight = VdConstHighLight.vdrUnHighLight;
            }
            // A set that is still empty after selecting means there is nothing to move.
            if(pSelection.Count == 0)
                return false;
            return axvdpro.CommandAction.CmdMove(pSelection, "USER", "USER");
        }
        #endregion

        public override string ConvertPrompt(string strPrompt)////重写改函数可将系统的一些提示转换为中文
        {
            string strConvert = string.Empty;
            // Any other prompt gets the default resource text.
            switch (strPrompt)
            {
                case "From Point:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Move.From point}");
                    break;
                case "To Point:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Move.To point}");
                    break;
                default:
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strConvert;
        }
    }

}
