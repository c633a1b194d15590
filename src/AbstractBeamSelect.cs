/*
 * Base for beam-selection commands. PreExecute limits picking to line and arc entities on four
 * beam layers. Initialize clears the highlight left on the previous selection set before the base
 * setup runs. Typed input goes to selection-parameter handling while bSelect is set; otherwise it
 * is passed to the drawing control. Prompts are mapped to resource strings, with a generic default
 * for any other prompt.
 */
using AxVDrawLib5;
using VDrawI5;
using System.Windows.Forms;
using BELSAZO.CAD.Gui;
namespace BELSAZO.CAD.Command
{
    internal class AbstractBeamSelect : AbstractParameterDesignCmd
    {

        /// <summary>
        /// 键盘输入处理的过程
        /// 确定构件时只需要键入回车
        /// </summary>
        /// <param name="strIn">输入值</param>
        public override void InputDispose(string strIn)
        {
            if (bSelect == true)
            {
                SelectParameterDispose(strIn);
            }
            else
            {
                this.axvdpro.PostCommandString(strIn);
                return;
            }

        }
        /// 执行前处理
        public override bool PreExecute()
        {
            // The filter is built only if the base checks pass; otherwise PreExecute returns false
            // and filterSelection is left as it was.
            if (!base.PreExecute())
            {
                return false;
            }
            // 设置过滤条件
            string[] filter_value = { "VDLINE", "VDARC" };

            string[] filter_layer = { "梁", "梁_虚线", "次梁", "次梁_虚线" };
            this.filterSelection = this.axvdpro.ActiveDocument.Selections.CreateFilter(filter_value, filter_layer);
            return true;
        }


        /// 初始化
        public override void Initialize()
        {

            // 去掉当前图素的高亮状态
            vdSelection oldSelSet = this.axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            // Each previously selected figure is set back to normal highlight and invalidated so
            // it redraws, and only then is the set emptied; emptying it first would leave those
            // figures shown highlighted with nothing to reach them.
            foreach (vdFigure selObj in oldSelSet)
            {
                selObj.HighLight = VdConstHighLight.vdhlNormal;
                selObj.Invalidate();
            }
            oldSelSet.RemoveAll();
            base.Initialize();
        }

        /// <summary>
        /// 转换命令行提示信息
        /// </summary>
        /// <param name="strPrompt">命令行提示信息</param>
        /// <returns>转换后的命令行提示信息</returns>
        public override string ConvertPrompt(string strPrompt)
        {
            string strReturn = string.Empty;
            switch (strPrompt)
            {
                case "Select entities:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}");
                    break;
                case "Window select:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
                default:
                    // Any prompt other than the two selection prompts shows the generic default
                    // text, so the control's English prompt is never returned unchanged.
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strReturn;

        }
    }
}
