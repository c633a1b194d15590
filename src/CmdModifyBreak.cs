/*
 * Runs the control's break command with all three inputs left to the user, retrying while nothing
 * was found at the selection step. ConvertPrompt both translates the control's prompts and records
 * the current step in nStep, which the retry loop and InputDispose read.
 */
using VDrawI5;
using BELSAZO.DrawLib;
using BELSAZO.Common;

namespace BELSAZO.CAD.Command
{
    public class CmdModifyBreak : AbstractDrawCmd
    {
        public CmdModifyBreak()
        {
            this.strID = "Break";
        }

        /// <summary>
        /// 执行
        /// </summary>
        /// <returns>成功失败</returns>
        ///
        public override bool Execute()
        {

            bool bContinue = false;
            // The loop repeats only while CmdBreak fails and nStep is still 0, meaning the
            // selection prompt was the last one seen. A failure after a point prompt ends the
            // command, and Execute returns true either way.
            bContinue = axvdpro.CommandAction.CmdBreak("USER", "USER", "USER");

            // 一直执行
            while (!bContinue && 0 == nStep)
            {
                // 消息
                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Break.Can't find entities}") + "\n");
                // 重新执行
                bContinue = axvdpro.CommandAction.CmdBreak("USER", "USER", "USER");
            }

            return true;
        }

        public override void InputDispose(string strIn)
        {
            // At the two point steps, text that does not match the Position pattern gets an
            // invalid-point message and is not posted; at any other step, input passes straight to
            // the control.
            if (1 == nStep || 2 == nStep)
            {
                string strProperty = "Position";
                int nMatchNumber = CheckRegEx(strIn, strProperty);
                if (nMatchNumber < 1) // x,y合法
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    return;
                }
            }

            axvdpro.PostCommandString(strIn);
        }

        //转换提示信息
        public override string ConvertPrompt(string strPrompt)
        {
            string strConvert = string.Empty;

            switch (strPrompt)
            {
                case "Select Entity:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}");
                    nStep = 0;
                    break;
                case "First Point:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Break.First point}");
                    nStep = 1;
                    break;
                case "Second Point:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Break.Second point}");
                    nStep = 2;
                    break;
                default:
                    // An unknown prompt gets the default text and leaves nStep unchanged.
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strConvert;
        }
    }
}
