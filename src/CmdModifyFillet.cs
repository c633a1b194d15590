/*
 * Hands filleting to the control's built-in command named by strID and only adapts its prompts and
 * typed input.
 */
using VDrawI5;
using BELSAZO.DrawLib;
using BELSAZO.Common;
using BELSAZO.CAD.Gui;

namespace BELSAZO.CAD.Command
{
    public class CmdModifyFillet : AbstractDrawCmd
    {

        public CmdModifyFillet()
        {
            this.strID = "Fillet";
        }

        /// <summary>
        /// 执行
        /// </summary>
        /// <returns>成功失败</returns>
        ///
        public override bool Execute()
        {
            return CmdMgr.Instance.DefaultVDrawCmd(strID);
        }

        /// <summary>
        /// While bSelect is set, typed text is handled as a selection option by
        /// SelectParameterDispose and is not posted to the control; otherwise it goes to the
        /// control unchanged.
        /// </summary>
        public override void InputDispose(string strIn)
        {
            // 如果处在选择阶段
            if (bSelect)
            {
                // 选择参数处理
                SelectParameterDispose(strIn);
                return;
            }

            axvdpro.PostCommandString(strIn);
        }

        ////////////////////
        //
        public override string ConvertPrompt(string strPrompt)
        {
            string strConvert = string.Empty;

            // The three known prompts get their own texts, and the trim prompt shares its resource
            // key with the trim command; any other prompt gets the default text.
            switch (strPrompt)
            {
                case "Select First Entity:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Fillet.Select entity 1}");
                    break;
                case "Select Second Entity:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Fillet.Select entity 2}");
                    break;
                case "Select entity to trim:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Trim.Select entity to trim}");
                    break;
                default:
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }

            return strConvert;
        }
    }
}
