/*
 * Runs the drawing control's built-in command named by strID and localizes its dialogue. Execute
 * hands control to CmdMgr.Instance.DefaultVDrawCmd. As the built-in command issues English
 * prompts, ConvertPrompt swaps in resource text and sets nStep to 1 for the insertion point, 2 for
 * the scale and 3 for the rotation. InputDispose then checks typed text against that step, so a
 * prompt must pass through ConvertPrompt before its input can be checked correctly.
 */
using BELSAZO.CAD.Gui;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// Summary description for CmdModifyBlock.
    /// </summary>
    public class CmdModifyInsertBlock : AbstractDrawCmd
    {
        /// <summary>
        /// 必须
        /// </summary>
        public CmdModifyInsertBlock() 
        {
            // This identifier is what DefaultVDrawCmd receives in Execute.
            strID = "aaaaa1";
        }

        /// <summary>
        /// 必须
        /// </summary>
        public override bool Execute()
        {
            // The result of the built-in command is returned as this command's result.
            return CmdMgr.Instance.DefaultVDrawCmd(strID);
        }

        #region 数据输入

        public override void InputDispose(string strIn)
        {
            // Step 1 accepts only a position; steps other than 1 to 3 are posted without any
            // check.
            if (1 == nStep)
            {
                string strPattern = "Position";
                int nCheck = CheckRegEx(strIn, strPattern);
                if (nCheck < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}")+"\n");
                    return;
                }
            }
            else if (2 == nStep)
            {
                // Empty input takes the default factor of 1.0, which matches the "<1.0>" shown in
                // the prompt.
                if (strIn == string.Empty)
                {
                    strIn = "1.0";
                }
                else
                {
                    string strPattern = "Position";
                    int nCheck = CheckRegEx(strIn, strPattern);
                    // A position is accepted first; otherwise the text must parse as a number.
                    if (nCheck < 1)
                    {
                        strPattern = "Double";
                        nCheck = CheckRegEx(strIn, strPattern);
                        if (nCheck < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Need Factor Or The Second Point}")+"\n");
                            return;
                        }
                    }
                }
            }
            else if (3 == nStep)
            {
                if (strIn == string.Empty)
                {
                    // Empty input takes an angle of 0, matching the "<0>" shown in the prompt.
                    strIn = "0.0";
                }
                else
                {
                    string strPattern = "Position";
                    int nCheck = CheckRegEx(strIn, strPattern);
                    if (nCheck < 1)
                    {
                        strPattern = "Double";
                        nCheck = CheckRegEx(strIn, strPattern);
                        if (nCheck < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Angle Or The Second Point}")+"\n");
                            return;
                        }
                    }
                }
            }

            axvdpro.PostCommandString(strIn);
        }
        #endregion

        #region AbstractDrawCmd 实现

        /// <summary>
        /// A prompt that is not listed gets the default resource text and leaves nStep unchanged.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string strTemp = string.Empty;
            switch (strPrompt)
            {
                case "Insertion Point:":
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Insertion point}");
                    nStep = 1;
                    break;
                case "Scale Factor:":
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Scale factor}") + " <1.0>";
                    nStep = 2;
                    break;
                case "Rotation Angle:":
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Rotation angle}") + " <0>";
                    nStep = 3;
                    break;
                default:
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strTemp;
        }
        #endregion
    } //CmdModifyBlock end
}
