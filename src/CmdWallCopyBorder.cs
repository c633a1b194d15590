/*
 * Copies wall border lines and arcs together with their opposite borders. Execute collects the
 * non-deleted figures that pass IsWallBorderLine or IsWallBorderArc, gets wall widths for them
 * from WallOperate, and keeps only wall borders in the document's previous selection set. If that
 * set is then empty, the user picks figures by point or window, and each picked border brings its
 * best-matching partner along. The final set goes to the engine copy command, and nStep, set in
 * ConvertPrompt, lets InputDispose check typed points.
 */
using VDrawI5;
using AxVDrawLib5;
using BELSAZO.DrawLib;
namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 墙体边线图层复制命令，单向选择剪力墙边线，自动查找对应边线
    /// </summary>
    class CmdWallCopyBorder : AbstractParameterDesignCmd 
    {
        public CmdWallCopyBorder()
        {
            strID = "FZHQX";
        }
        /// <summary>
        /// 重画前一次选择集。
        /// </summary>
        public override void Initialize()
        {
            // Empties the previous selection set before the command runs. Highlighting is turned
            // off for the set and for each member, and the view is repainted before RemoveAll. The
            // set's saved highlight mode is then restored so later additions display as before.
            vdSelection preSelection = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            VdConstHighLight preHeight = preSelection.HighLight;
            preSelection.HighLight = VdConstHighLight.vdhlOff;
            for (int i = 0; i < preSelection.Count; i++)
            {
                preSelection[i].HighLight = VdConstHighLight.vdhlOff;
            }
            preSelection.Invalidate();
            preSelection.RemoveAll();
            preSelection.HighLight = preHeight;
            base.Initialize();
        }
        public override bool Execute()
        {
            System.Collections.ArrayList figureList = new System.Collections.ArrayList();
            int i;
            // figureList holds the candidates that FindOptimalOtherWallBorder searches for
            // partners; deleted figures are left out so they cannot be chosen as a mate.
            vdFigure fig;
            //筛选出墙体边线
            for (i = 0; i < axvdpro.ActiveDocument.Entities.Count; i++)
            {
                fig = axvdpro.ActiveDocument.Entities[i];
                if (IsWallBorderLine(fig) || IsWallBorderArc(fig))
                {
                    if (!fig.Deleted)
                    {
                        figureList.Add(fig);
                    }
                }
            }
            System.Collections.ArrayList wallWidth = WallOperate.SearchWallWidth(figureList);//搜索墙体中线宽度
            vdSelection preSelectSet = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            // Keeps only wall borders; after RemoveItem the next item moves down to index j, so j
            // is stepped back to test it as well.
            for (int j = 0; j < preSelectSet.Count; j++)//移出不是墙体边线的实体
            {
                if (!WallOperate.IsWallBorder(preSelectSet[j]))
                {
                    preSelectSet.RemoveItem(preSelectSet[j]);
                    j--;
                }
            }
            // Interactive picking runs only when no wall border remains in the previous set;
            // otherwise that set is copied as it stands.
            if (preSelectSet.Count == 0)//没有前一次选择集则重新选择
            {
                int nFlag = 2;//1为未选中状态,2为选中状态			
                bool shiftStatus = false;	//按下shift为true，未按下shift为flase			
                // A temporary set does the hit testing and window picks with its highlight off, so
                // only figures moved into preSelectSet show as selected.
                vdSelection newSelect = axvdpro.ActiveDocument.Selections.Add("SELSE_TEMP_CmdSelect");
                preSelectSet.HighLight = VdConstHighLight.vdhlOn;
                newSelect.HighLight = VdConstHighLight.vdhlOff;
                vdFigure selFigure,mateBorder;
                // 得到交互式点序列
                Msg.msgPromptChange.OnPromptChange(stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}"));
                object objPoint;
                // GetPoint returning null ends picking; AfterWaitInput returning true aborts the
                // command with false before anything is copied.
                while ((objPoint = axvdpro.Utility.GetPoint()) != null)
                {
                    if (AfterWaitInput())
                        return false;
                    newSelect.Free();
                    selFigure = newSelect.SelectAtPoint(objPoint);
                    if (2 == nFlag)					// Select
                    {
                        if (null == selFigure)
                        {// 如果未选中实体，开始新的选择过程
                            // bOnePointSelect is held false while a window selection runs and set
                            // back to true when it ends.
                            Common.bOnePointSelect = false;//if true，放弃选择
                            if (shiftStatus || Common.bShiftKeyDown)
                            {
                                // With Shift held, the window is applied straight to preSelectSet,
                                // so those figures get no border filtering and no mate lookup.
                                preSelectSet.StartSelectAtWindow(objPoint, true);
                            }
                            else
                            {
                                // Without Shift, the window fills the emptied temporary set, and
                                // only the wall borders in it are highlighted and added, each with
                                // its partner when one is found.
                                newSelect.RemoveAll();
                                newSelect.StartSelectAtWindow(objPoint, false);
                                for (i = 0; i < newSelect.Count; i++)
                                {
                                    selFigure = newSelect[i];
                                    if (IsWallBorderArc(selFigure) || IsWallBorderLine(selFigure))
                                    {
                                        selFigure.HighLight = VdConstHighLight.vdhlOn;
                                        preSelectSet.AddItem(selFigure);
                                        mateBorder = WallOperate.FindOptimalOtherWallBorder(selFigure, wallWidth, figureList);
                                        if (null != mateBorder)
                                        {
                                            mateBorder.HighLight = VdConstHighLight.vdhlOn;
                                            preSelectSet.AddItem(mateBorder);
                                        }
                                    }
                                }
                            }
                            Common.bOnePointSelect = true;//if true，放弃选择
                        }
                        else
                        {
                            // The set's highlight is switched off and repainted before it changes
                            // and switched back on afterwards, so the added or removed figures
                            // redraw correctly.
                            preSelectSet.HighLight = VdConstHighLight.vdhlOff;
                            preSelectSet.Invalidate();
                            if (shiftStatus || Common.bShiftKeyDown)// 当按下Shift键时，部分选择直线
                            {
                                // A Shift point pick removes only the figure under the point; a
                                // partner added earlier stays selected.
                                preSelectSet.RemoveItem(selFigure);
                            }
                            else
                            {
                                selFigure.HighLight = VdConstHighLight.vdhlOn;
                                preSelectSet.AddItem(selFigure);
                                mateBorder = WallOperate.FindOptimalOtherWallBorder(selFigure, wallWidth, figureList);
                                if (null != mateBorder)
                                {
                                    mateBorder.HighLight = VdConstHighLight.vdhlOn;
                                    preSelectSet.AddItem(mateBorder);
                                }
                            }
                            preSelectSet.HighLight = VdConstHighLight.vdhlOn;
                        }
                    }
                    preSelectSet.Invalidate();
                    Msg.msgPromptChange.OnPromptChange(stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}"));
                }
                newSelect.RemoveAll();
                axvdpro.ActiveDocument.Selections.RemoveItem(newSelect);
                nFlag = 2;
                shiftStatus = false;
            }
            // Runs the copy on the final set; the engine's return value becomes the command
            // result.
            return axvdpro.CommandAction.CmdCopy(preSelectSet, "USER", "USER");
        }
        /// <summary>
        /// Maps engine prompt text to resource strings. The copy prompts also record the stage in
        /// nStep: 1 for the from point, 2 for the to point and 3 for the insertion point. Unknown
        /// prompts get the default text and leave nStep unchanged.
        /// </summary>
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
                    nStep = 1;
                    break;
                case "To Point:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.Copy.To point}");
                    nStep = 2;
                    break;
                case "Insertion point:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.Copy.Insertion point}");
                    nStep = 3;
                    break;
                default:
                    strResult = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strResult;
        }
        public override void InputDispose(string strIn)
        {
            if (bSelect)
            {
                SelectParameterDispose(strIn);
                return;
            }
            // Only the from-point and to-point stages are checked against the "Position" pattern.
            // A CheckRegEx result below 1 prints the invalid-point message and drops the input;
            // other stages post text unchecked.
            if (1 == nStep || 2 == nStep)
            {
                string strType = "Position";
                int nReg = CheckRegEx(strIn, strType);
                if (nReg < 1)
                {
                    Msg.msgDisplayHistoricalInfo
                        .OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    return;
                }
            }
            axvdpro.PostCommandString(strIn);
        }
    }
}
