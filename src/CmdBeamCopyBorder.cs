/*
 * Copies beam border lines and arcs, selecting each picked border together with the matching
 * border on the other side of the beam. Initialize empties the previous selection set so Execute
 * starts clean. Execute gathers all beam borders, asks BeamOperate for a pairing list and keeps
 * only beam borders in the previous selection. If none remain, it runs its own picking loop to
 * fill that selection, then hands it to CmdCopy with user-picked base and target points.
 * ConvertPrompt and InputDispose translate the copy prompts and check typed coordinates while
 * nStep marks a point step.
 */
using System.Collections;
using VDrawI5;
using AxVDrawLib5;
namespace BELSAZO.CAD.Command
{
    class CmdBeamCopyBorder : AbstractParameterDesignCmd
    {
        #region 构造函数
        public CmdBeamCopyBorder()
        {
            strID = "FZHLX";
        }
        #endregion

        #region 重写Initialize函数
        public override void Initialize()
        {
            // The set is looked up by the engine's fixed name for the previous selection set.
            vdSelection pSelection = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET"); ////获得上一选择集
            // The set's own highlight mode is saved here and restored after emptying, so only the
            // member figures lose their highlight.
            VdConstHighLight hightlight = pSelection.HighLight;
            pSelection.HighLight = VdConstHighLight.vdrUnHighLight;////清除选中图元的高亮状态
            for (int i = 0; i < pSelection.Count; i++)
                pSelection[i].HighLight = VdConstHighLight.vdrUnHighLight;
            pSelection.Invalidate();
            pSelection.RemoveAll();
            pSelection.HighLight = hightlight;
            

            base.Initialize();
        }
        #endregion

        #region 重写Execute函数
        public override bool Execute()
        {
            ArrayList ipArrayList = new ArrayList();
            ////查询梁边线类型
            int i = 0;
            vdFigure pFig = null;
            // These are the candidates for the opposite-border lookup: every undeleted beam border
            // line or arc in the document.
            for (i = 0; i < axvdpro.ActiveDocument.Entities.Count; i++)
            {
                pFig = axvdpro.ActiveDocument.Entities[i];
                if (IsBeamBorderLine(pFig) || IsBeamBorderArc(pFig))
                    if (!pFig.Deleted)
                        ipArrayList.Add(pFig);
            }

            ////获得对边图元列表
            ArrayList pArraylistPos = new ArrayList();
            // The pairing list is built once and passed, together with ipArrayList, to each
            // FindOptimalOtherBeamBorder call below.
            pArraylistPos = BeamOperate.SearchBeamWidth(ipArrayList);
            vdSelection pSelection = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET"); ////获得上一选择集

            // Items that are not beam borders are removed. The i-- makes the next pass look at the
            // same index again, since the following item moves into that slot after a removal.
            for (i = 0; i < pSelection.Count; i++)
            {
                if (!BeamOperate.IsBeamBorder(pSelection[i]))
                {
                    pSelection.RemoveItem(pSelection[i]);
                    i --;
                }
            }

            // The command collects figures itself only when nothing usable was preselected;
            // otherwise the preselection is copied directly.
            if (pSelection.Count == 0)
            {
                int nStepDrawBorder = 2;////step1为选择边线，step2为移动
                bool bCopying = false;
                // A scratch set for point and window hits. It is kept unhighlighted, so hits show
                // only once they are moved into pSelection.
                vdSelection pSelTemp = axvdpro.ActiveDocument.Selections.Add("SELSE_TEMP_CmdSelect");
                pSelection.HighLight = VdConstHighLight.vdrHighLight;
                pSelTemp.HighLight = VdConstHighLight.vdrUnHighLight;
                Msg.msgPromptChange.OnPromptChange(stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}"));////输出提示文字

                object pPoint = null;
                vdFigure pFigureTemp = null;
                vdFigure pFigureOpposite = null;
                // Each click is handled until GetPoint returns null, which ends picking and leads
                // to the copy.
                while ((pPoint = axvdpro.Utility.GetPoint()) != null)
                {
                    if (AfterWaitInput())////编辑过程中出现异常
                        return false;
                    ////上一选择集阴影集里肯定没有高亮的图元
                    pSelTemp.Free();
                    pFigureTemp = pSelTemp.SelectAtPoint(pPoint);
                    // nStepDrawBorder stays 2 and bCopying stays false inside this loop, so this
                    // block handles every click and the Shift key alone chooses between adding and
                    // removing.
                    if (nStepDrawBorder == 2)
                    {
                        if (pFigureTemp == null)////判断是否选中图形
                        {
                            // An empty click starts a window selection; bOnePointSelect is cleared
                            // while the window is drawn and set again afterwards.
                            Common.bOnePointSelect = false;
                            // With Shift held, the window acts directly on pSelection with its
                            // second argument true, and what it catches is not filtered to beam
                            // borders.
                            if (bCopying || Common.bShiftKeyDown)
                                pSelection.StartSelectAtWindow(pPoint, true);
                            else
                            {
                                // Without Shift, the window fills the scratch set first. Only beam
                                // border lines and arcs from it are highlighted and added, each
                                // followed by its opposite border when FindOptimalOtherBeamBorder
                                // returns one.
                                pSelTemp.RemoveAll();
                                pSelTemp.StartSelectAtWindow(pPoint, false);
                                for (i = 0; i < pSelTemp.Count; i++)
                                {
                                    pFigureTemp = pSelTemp[i];
                                    if(IsBeamBorderArc(pFigureTemp) || IsBeamBorderLine(pFigureTemp))
                                    {
                                        pFigureTemp.HighLight = VdConstHighLight.vdrHighLight;
                                        pSelection.AddItem(pFigureTemp);

                                        ////++++++++查找多图元选择的另一边
                                        pFigureOpposite = BeamOperate.FindOptimalOtherBeamBorder(pFigureTemp, pArraylistPos , ipArrayList);
                                        if (pFigureOpposite != null)
                                        {
                                            pFigureOpposite.HighLight = VdConstHighLight.vdrHighLight;
                                            pSelection.AddItem(pFigureOpposite);
                                        }
                                    }

                                }
                            }
                            Common.bOnePointSelect = true;
                        }
                        else
                        {
                            // Highlighting is switched off and redrawn before membership changes,
                            // then switched back on afterwards, so the new membership is drawn.
                            pSelection.HighLight = VdConstHighLight.vdrUnHighLight;
                            pSelection.Invalidate();

                            // Shift plus a click on a figure removes that figure only; its
                            // opposite border, if selected, stays in the set.
                            if (bCopying || Common.bShiftKeyDown)
                                pSelection.RemoveItem(pFigureTemp);
                            else
                            {
                                // A plain click adds the figure, plus its opposite border when one
                                // is found.
                                pFigureTemp.HighLight = VdConstHighLight.vdrHighLight;
                                pSelection.AddItem(pFigureTemp);

                                ////++++++++查找多图元选择的另一边
                                pFigureOpposite = BeamOperate.FindOptimalOtherBeamBorder(pFigureTemp, pArraylistPos, ipArrayList);
                                if (pFigureOpposite != null)
                                {
                                    pFigureOpposite.HighLight = VdConstHighLight.vdrHighLight;
                                    pSelection.AddItem(pFigureOpposite);
                                }
                            }
                            pSelection.HighLight = VdConstHighLight.vdrHighLight;
                        }
                    }
                    pSelection.Invalidate();
                    Msg.msgPromptChange.OnPromptChange(stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}"));////输出提示文字
                }
                // The scratch set is emptied and removed from the document's selections so it does
                // not remain after the command ends.
                pSelTemp.RemoveAll();
                axvdpro.ActiveDocument.Selections.RemoveItem(pSelTemp);
                nStepDrawBorder = 2;////step1为选择边线，step2为移动
                bCopying = false;

            }
            
             // Copies whatever pSelection holds, using base and target points the user picks.
             return axvdpro.CommandAction.CmdCopy(pSelection , "USER", "USER");
             
        }
        #endregion

        /// <summary>
        /// nStep becomes 1, 2 or 3 for the from, to and insertion point prompts. Any other prompt
        /// gets the default resource text and leaves nStep unchanged.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)////重写改函数可将系统的一些提示转换为中文
        {
            string strConvert = string.Empty;
             switch(strPrompt)
             {
                 case "Select entities:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}");
                    break;
                 case "Window select:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
                   
                 case "From Point:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Copy.From point}");
                    nStep = 1;
                    break;
                 case "To Point:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Copy.To point}");
                    nStep = 2;
                    break;
                 case "Insertion point:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Copy.Insertion point}");
                    nStep = 3;
                    break;
                default:
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
             }
             return strConvert;
        }

        public override void InputDispose(string strIn)
        {
            
            // While a selection is in progress, input goes to SelectParameterDispose instead.
            if (AbstractDrawCmd.bSelect)
            {
                SelectParameterDispose(strIn);
                return;
            }
            ////接收命令行输入的字符串并判断其是否为坐标值及错误提示
            ////===========平移和复制状态，只有坐标值可提示
            if (1 == nStep || 2 == nStep)
            {
                // Only the from and to point steps are checked; at step 3 the text is posted
                // without any check.
                string strExpPoint = "Position";
                int nExpPoint = CheckRegEx(strIn, strExpPoint);////测试输入内容与坐标输入的正则表达式是否匹配
                if (nExpPoint < 1)////===如果不是坐标值
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n"); ////输出提示
                    return;
                }
            }
            axvdpro.PostCommandString(strIn);
        }
    }
}
