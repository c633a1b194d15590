/*
 * Defines the Extend, Copy and Erase edit commands as one pattern on AbstractModifyCmd. Execute
 * takes the selection set named "VDRAW_PREVIOUS_SELSET", returns false when it is empty, and
 * otherwise hands it to the drawing control's command action. While selection is in progress
 * (bSelect), InputDispose sends typed input to SelectParameterDispose; after that it forwards the
 * text to the drawing control. ConvertPrompt maps each English engine prompt to a localized
 * resource string, and for Extend and Copy it also sets nStep. Copy's input checks depend on that
 * step, so its prompt must be converted before its input is handled.
 */
using BELSAZO.DrawLib;
using AxVDrawLib5;

namespace BELSAZO.CAD.Command
{
    #region MODIFY命令类

    /// <summary>
    /// 编辑延伸命令
    /// </summary>
    public class CmdModifyExtend : AbstractModifyCmd
    {
        #region 成员事件、方法

        public CmdModifyExtend()
            : base()
        {
            strID = "Extend";
        }

        public override bool Execute()
        {
            // Works only on entities already collected in the previous selection set, so selection
            // has to run before Execute.
            VDrawI5.vdSelection vdSel = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            if (vdSel.Count == 0)
            {
                return false;
            }
            // "USER" passes the extend boundary choice to the interactive engine instead of
            // supplying it here.
            return axvdpro.CommandAction.CmdExtend(vdSel, "USER");
        }

        /// <summary>
        /// Routes input by phase: selection parameters while bSelect is true, otherwise raw command
        /// text to the running engine command.
        /// </summary>
        public override void InputDispose(string strIn)
        {
            if (bSelect)
            {
                SelectParameterDispose(strIn);
            }
            else
            {
                axvdpro.PostCommandString(strIn);
            }
        }

        /// <summary>
        /// 当前提示语言转换为中文
        /// </summary>
        /// <param name="strPrompt"></param>
        /// <returns></returns>
        public override string ConvertPrompt(string strPrompt)
        {
            string strResult = string.Empty;
            // Matching is exact and case-sensitive on the engine's prompt text; any other prompt
            // falls back to the default resource string.
            switch (strPrompt)
            {
                case "Select entities:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}");
                    break;
                case "Window select:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
                case "Select Entity to Extend:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.Extend.Select entity to extend}");
                    // Marks that selection is finished and the extend target is being picked.
                    nStep = 1;
                    break;
                default:
                    strResult = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strResult;
        }

        #endregion
    }

    /// <summary>
    /// 编辑复制命令
    /// </summary>
    public class CmdModifyCopy : AbstractModifyCmd
    {
        public CmdModifyCopy()
            : base()
        {
            strID = "Copy";
        }

        public override bool Execute()
        {
            // An empty previous selection aborts with false before the engine starts a copy.
            VDrawI5.vdSelection vdSel = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            if (vdSel.Count == 0)
            {
                return false;
            }
            // Both base and destination points are left to interactive "USER" input, and
            // InputDispose validates them.
            return axvdpro.CommandAction.CmdCopy(vdSel, "USER", "USER");
        }

        public override void InputDispose(string strIn)
        {
            if (bSelect)
            {
                SelectParameterDispose(strIn);
            }
            else
            {
                // nStep is 1 or 2 only after ConvertPrompt has seen the From Point or To Point
                // prompt, so point validation applies just to those two inputs.
                if (nStep == 1 || nStep == 2)
                {
                    string strTemp = "Position";
                    // CheckRegEx is checked against the "Position" pattern; a result below 1
                    // counts as not a point.
                    int nCheckRes = CheckRegEx(strIn, strTemp);
                    if (nCheckRes < 1)
                    {
                        // Rejected input is reported in the history pane and is not posted, so the
                        // engine keeps waiting at the same prompt.
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }
                }
                axvdpro.PostCommandString(strIn);
            }
        }

        /// <summary>
        /// 当前提示语言转换为中文
        /// </summary>
        /// <param name="strPrompt"></param>
        /// <returns></returns>
        public override string ConvertPrompt(string strPrompt)
        {
            string strResult = string.Empty;
            switch (strPrompt)
            {
                case "Select entities:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}");
                    break;
                case "Window select:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
                case "From Point:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.Copy.From point}");
                    // Steps 1 and 2 follow the engine's base-point and destination-point prompts
                    // and switch on point validation in InputDispose.
                    nStep = 1;
                    break;
                case "To Point:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.Copy.To point}");
                    nStep = 2;
                    break;
                default:
                    strResult = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strResult;
        }
    }

    /// <summary>
    /// 编辑删除命令
    /// </summary>
    public class CmdModifyErase : AbstractModifyCmd
    {
        public CmdModifyErase()
            : base()
        {
            strID = "Erase";
        }

        public override bool Execute()
        {
            VDrawI5.vdSelection vdSel = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            if (vdSel.Count == 0)
            {
                return false;
            }
            // Erase needs no further points, so it only has selection prompts to translate.
            return axvdpro.CommandAction.CmdErase(vdSel);
        }

        public override void InputDispose(string strIn)
        {
            if (bSelect)
            {
                SelectParameterDispose(strIn);
            }
            else
            {
                axvdpro.PostCommandString(strIn);
            }
        }

        /// <summary>
        /// 当前提示语言转换为中文
        /// </summary>
        /// <param name="strPrompt"></param>
        /// <returns></returns>
        public override string ConvertPrompt(string strPrompt)
        {
            string strResult = string.Empty;
            switch (strPrompt)
            {
                case "Select entities:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}");
                    break;
                case "Window select:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
                default:
                    strResult = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strResult;
        }
    }

    #endregion

}
