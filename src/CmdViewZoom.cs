/*
 * Two view commands that pass a zoom option, "P" or "W", to the drawing control with "USER" for
 * the other arguments, then report success. The window command also localizes the corner prompts.
 */
using System.Drawing;
using BELSAZO.CAD.Command;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    #region 缩放上一次视图
    public class CmdZoomPrevious : AbstractDrawCmd
    {
        public CmdZoomPrevious()
        {
            this.strID = "ZoomPrevious";
        }

        public override bool Execute()
        {
            axvdpro.CommandAction.Zoom("P", "USER", "USER");
            return true;
        }
    }
    #endregion

    #region 窗口缩放
    public class CmdZoomWindow : AbstractDrawCmd
    {
        public CmdZoomWindow()
        {
            this.strID = "ZoomWindow";
        }

        public override bool Execute()
        {
            axvdpro.CommandAction.Zoom("W", "USER", "USER");
            return true;
        }

        public override string ConvertPrompt(string strPrompt)
        {
            string strPmt = string.Empty;
            switch (strPrompt)
            {
                case "First corner:":
                    strPmt = stringParserService.Parse("${res:CMD.Prompt.First corner}");
                    break;
                case "Other corner:":
                    strPmt = stringParserService.Parse("${res:CMD.Prompt.Other corner}");
                    break;
            }
            return strPmt;
        }

        public override void InputDispose(string strIn)
        {
            string strExp = "Position";
            int nRslt = CheckRegEx(strIn, strExp);
            // Typed input that is not a position is reported as an invalid point and never posted
            // to the control.
            if (nRslt < 1)
            {
                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                return;
            }
            axvdpro.PostCommandString(strIn);
        }
    }
    #endregion
}
