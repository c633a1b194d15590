/*
 * Drives the line-type toolbar combo box. When a drawing becomes active,
 * CustomInitializeComboBoxItems builds the list: ByLayer, ByBlock, five built-in pens, then the
 * document's line types, each with a text preview. GetPenStyleIndex converts a list index to a
 * pen-style value. Execute uses that value to restyle the previous selection, or to set the active
 * pen style when nothing is selected. The TextInitialize handler uses it the other way round, to
 * select the item matching a line type reported by message.
 */
#region "using section"
using System;
using System.Windows.Forms;
using BELSAZO.MAF.Base;
using BELSAZO.MAF.AbstractGUI;
using VDrawI5;
using BELSAZO.CAD.Messages;
using BELSAZO.DrawLib.ViewControl;


namespace BELSAZO.CAD.Command
{
    public class CmdToolBarLineType : AbstractToolComboBoxDrawCmd
    {
        /// <summary>
        /// Item texts in list order, lineTypes.Count + 7 entries long.
        /// </summary>
        private string[] astrItems;

        public CmdToolBarLineType()
        {
            // The message handler is attached once per constructed instance.
            Msg.msgToolComboBoxInit.TextInitialize += new ToolComboBoxInitMessage.ToolComboBoxInitHandler(msgToolComboBoxInit_TextInitialize);
        }

        private void msgToolComboBoxInit_TextInitialize(object sender, ToolComboBoxInitEventArgs e)
        {
            // A negative line type clears the selection to -1.
            if (e.LineType < 0)
            {
                base.SelectIndex = -1;
                return;
            }
            else
            {
                // Picks the first index whose pen style equals the reported one; if none matches,
                // SelectIndex is left as it was.
                for (int i = 0; i < base.GetComboxItemCount(); i++)
                {
                    if (this.GetPenStyleIndex(i) == e.LineType)
                    {
                        base.SelectIndex = i;
                        break;
                    }
                }
            }
        }

        public override void CustomInitializeComboBoxItems()
        {
            try
            {
                IBaseViewContent activeView = null;

                if (WorkbenchSingleton.Workbench.WorkbenchLayout.ActiveWorkbenchwindow != null)
                {
                    activeView = WorkbenchSingleton.Workbench.WorkbenchLayout.ActiveWorkbenchwindow.ActiveViewContent;
                }
                if (activeView == null
                    || !activeView.CanEdit()
                    || activeView.Control.GetType() != typeof(VDrawControl))
                {
                    return;
                }

                // Also writes the shared static axvdpro, so later commands work on this drawing.
                axvdpro = ((VDrawControl)activeView.Control).VDraw;
                if (axvdpro == null)
                {
                    return;
                }

                //得到当前文档句柄
                vdLineTypes lineTypes = axvdpro.ActiveDocument.LineTypes;//当前绘图全局设置的线性列表

                #region "add the item of combobox"

                // Layout: 0 ByLayer, 1 ByBlock, 2 to 6 the built-in pens, 7 onward the document
                // line types.
                astrItems = new string[lineTypes.Count + 7];
                //得到当前文档的活动层名称，得到当前层的句柄
                vdLayer dwgActiveLayer = axvdpro.ActiveDocument.Layers.FindName(axvdpro.ActiveDocument.ActiveLayer);
                //添加第一个条目为：由层决定
                astrItems[0] = GetLineType(dwgActiveLayer.PenStyle) + "ByLayer";
                //得到当前块的绘图设置画笔类型为由层决定 ==999
                if (axvdpro.ActiveDocument.Blocks.Start == null || axvdpro.ActiveDocument.Blocks.Start.Last == null || (int)axvdpro.ActiveDocument.Blocks.Start.Last.PenStyle == 999)
                {
                    // Used when there is no start block, when it has no last entity, or when that
                    // entity's pen is 999.
                    astrItems[1] = GetLineType(dwgActiveLayer.PenStyle) + "ByBlock";
                }
                else
                {
                    astrItems[1] = GetLineType(axvdpro.ActiveDocument.Blocks.Start.Last.PenStyle) + "ByBlock";
                }

                // Items 2 to 6 map through GetPenStyleIndex to values 0 to 4, the same range that
                // the GetLineType(VdConstPen) overload turns into previews.
                astrItems[2] = GetLineType(VdConstPen.vdPenSolid) + "Continuous";
                //添加第四个条目为：虚短线；类型为VdPenDash;
                astrItems[3] = GetLineType(VdConstPen.vdPenDash) + "ApiDash";
                astrItems[4] = GetLineType(VdConstPen.vdPenDot) + "ApiDot";
                astrItems[5] = GetLineType(VdConstPen.vdPenDashDot) + "ApiDashDot";
                astrItems[6] = GetLineType(VdConstPen.vdPenDashDotDot) + "ApiDotDot";
                //添加后面的组：完成对线性类型条目的添加
                for (int iLType = 0; iLType < lineTypes.Count; iLType++)
                {
                    // Document line type k becomes item k + 7, which GetPenStyleIndex maps to pen
                    // style 100 + k.
                    astrItems[iLType + 7] = GetLineType(lineTypes[iLType].Comments);
                }
                // Any exception while building the items is swallowed, and the previous items
                // remain.
                base.SetComboBoxItems(astrItems);
                #endregion //"add the item of combobox"
            }
            catch
            {
            }
        }

        /// <summary>
        /// Splits a line-type comment into a name and a preview. The leading letters form the name,
        /// and the character after them is skipped. The following spaces are also skipped, and the
        /// next 10 characters form the preview. For example, "DASHED __ __ __ __" gives "__ __ __ _
        /// DASHED". Fewer than 10 characters after the spaces throws IndexOutOfRangeException,
        /// which the caller's catch absorbs.
        /// </summary>
        private string GetLineType(string strComments)
        {
            string value = string.Empty;
            string tempstrcomment = string.Empty;
            int i = 0;
            int j = 0;
            for (i = 0; i < strComments.Length; i++)
            {
                if (!char.IsLetter(strComments[i]))
                {
                    break;
                }
            }
            for (j = 0; j < i; j++)
            {
                tempstrcomment += strComments[j];
            }
            // Starts at i + 1, so the character that ended the name is skipped whatever it is.
            for (j = i + 1; j < strComments.Length; j++)
            {
                if (strComments[j] != ' ')
                {
                    break;
                }
            }
            i = j;
            for (j = i; j < i + 10; j++)
            {
                value += strComments[j];
            }
            value += " " + tempstrcomment;
            return value;
        }

        /// <summary>
        /// 获取线型设置的图形线样式
        /// </summary>
        /// <param name="constpen"></param>
        /// <returns></returns>
        private string GetLineType(VdConstPen constpen)
        {
            // Values outside 0 to 4 give an empty preview.
            string value = string.Empty;
            switch ((int)constpen)
            {
                case 0:
                    value = "__________ ";
                    break;
                case 1:
                    value = "__ __ __ _ ";
                    break;
                case 2:
                    value = ".......... ";
                    break;
                case 3:
                    value = "__ . __ .  ";
                    break;
                case 4:
                    value = ". . . . .  ";
                    break;
            }
            return value;
        }

        /// <summary>
        /// Maps a list index to a pen style: 0 is ByLayer, 1 is ByBlock, 2 to 6 become 0 to 4, and
        /// 7 or more become index − 7 + 100. For example, index 9 gives 102.
        /// </summary>
        private int GetPenStyleIndex(int nSelectIndex)
        {
            if (nSelectIndex == 0)//"ByLayer":
            {
                return Convert.ToInt32(VdConstPen.vdPenByLayer);
            }
            else if (nSelectIndex == 1)//"ByBlock":
            {
                return Convert.ToInt32(VdConstPen.vdPenByBlock);
            }
            else if (nSelectIndex > 1 && nSelectIndex < 7)
            {
                return nSelectIndex - 2;
            }
            else
            {
                return nSelectIndex - 7 + 100;
            }
        }

        #region Overrides AbstractToolComboBoxCmd
        /// <summary>
        /// Excute the cmd
        /// </summary>
        /// <returns></returns>
        public override bool Execute()
        {
            // With an empty previous selection the choice becomes the pen style for new entities;
            // otherwise every selected figure is restyled.
            vdSelection previousSelection = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            if (previousSelection.Count == 0)
            {
                axvdpro.ActiveDocument.ActivePenStyle = ((VdConstPen)GetPenStyleIndex(base.SelectIndex));
            }
            else
            {
                // Walks the selection with Start and Next exactly Count times, redrawing each
                // figure.
                vdFigure tempFigure = previousSelection.Start;
                for (int j = 0; j < previousSelection.Count; j++)
                {
                    tempFigure.PenStyle = ((VdConstPen)GetPenStyleIndex(base.SelectIndex));
                    tempFigure.Invalidate();
                    tempFigure = previousSelection.Next;
                }
            }
            return true;
        }
        #endregion //Overrides AbstractToolComboBoxCmd
    }
}
#endregion "using structions"
