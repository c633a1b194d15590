/*
 * Lets the user type one replacement dimension text and then applies it to each dimension picked,
 * updating and redrawing it, until a pick returns no entity. InputDispose watches the first step:
 * an empty entry there sets useDefaultValue, so the command goes on with an empty text instead of
 * stopping when GetString fails.
 */
using System;
using System.Windows.Forms;

using VDrawI5;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 钢混标注的修改
    /// </summary>
    class CmdDimDimtext : AbstractParameterDesignCmd
    {
        private bool useDefaultValue = false;
        private string newText = String.Empty;

        public CmdDimDimtext()
        {
            strID = "GCHCZH";
        }

        public override bool Execute()
        {
            vdDimension dim = null;

            useDefaultValue = false;
            axvdpro.Prompt("Input new Dimtext");
            nStep = 1;
            // nStep is set to 1 before the prompt so that InputDispose can tell that incoming
            // input belongs to this text entry.
            bool bResult = axvdpro.Utility.GetString(ref newText);
            if (!bResult && !useDefaultValue)
            {
                return false;
            }
            if (useDefaultValue)
            {
                newText = String.Empty;
            }

            // The loop ends only through the null-entity return below, so a command finished this
            // way reports false.
            while (true)
            {
                axvdpro.Prompt("Pick a dim");
                object pickObj = null;
                vdFigure fig = axvdpro.Utility.GetEntity(ref pickObj);
                if (null == fig)
                {
                    return false;
                }

                // Entities of any other type are skipped, and the user is asked to pick again.
                if (fig.Type == "VDDIMENSION")
                {
                    dim = fig as vdDimension;
                    dim.dimText = newText;
                    dim.Update();
                    dim.Invalidate();
                }

                if (null == dim)
                {
                    continue;
                }
            }
        }

        private void changeDimtext(ref vdDimension dim, string newText)
        {
            dim.dimText = newText;
            return;
        }

        /// <summary>
        /// 将Dimtext恢复原样
        /// </summary>
        /// <param name="dim">待恢复的Dim</param>
        private void changeDimtext(ref vdDimension dim)
        {
            dim.dimText = String.Empty;
            return;
        }

        /// <summary>
        /// 转化提示词
        /// </summary>
        /// <param name="strPrompt"></param>
        /// <returns></returns>
        public override string ConvertPrompt(string strPrompt)
        {
            string strNewPrompt = String.Empty;

            switch (strPrompt)
            {
                case "Input new Dimtext":
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.CmdDimDimtext.Input new Dimtext}");
                    break;
                case "Pick a dim":
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.CmdDimDimtext.Pick a dim}");
                    break;
            }

            return strNewPrompt;
        }


        /// <summary>
        /// 命令栏输入
        /// 标注修改专用
        /// </summary>
        /// <param name="strIn">输入信息</param>
        public override void InputDispose(string strIn)
        {
            int step = this.nStep;
            // Empty input at step 1 is flagged before it is posted, so Execute treats a failed
            // GetString as a request for empty text.
            if (step == 1 && strIn == String.Empty)
            {
                useDefaultValue = true;
            }

            axvdpro.PostCommandString(strIn);
        }
    }
}
