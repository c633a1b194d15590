/*
 * Draws a chain of connected line segments. Execute asks for a first point, then repeatedly for
 * the next point, adding a line from the last point to each new one. listPoint holds the chain's
 * points and listLine the lines added, kept in step, so InputDispose can undo the last segment
 * with u or close the chain with c. bPressU, set by InputDispose while Execute waits for input,
 * keeps the loop running after an undo.
 */
using System;
using System.Windows.Forms;
using BELSAZO.CAD.Gui;
using VDrawI5;
using AxVDrawLib5;
using System.Collections;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 绘制直线命令类
    /// </summary>
    public class CmdDrawLine : AbstractDrawCmd
    {
        #region 构造函数
        public CmdDrawLine()
        {
            strID = "Line";
        }
        #endregion

        #region 绘制直线命令中所用到的变量

        /// <summary>
        /// Only InputDispose sets this, on u; Execute clears it at the start of each loop pass.
        /// </summary>
        bool bPressU = false;   ////判断是否按下U键，如果按下将不再进行下一次点的获取，而是记录当前的点并清除最近绘制的直线
        /// <summary>
        /// Once the first point is set, this holds one entry more than listLine, since each line is
        /// stored together with its end point.
        /// </summary>
        ArrayList listPoint = new ArrayList();////用于存储线段中途点
        ArrayList listLine = new ArrayList();////用于存储线段图元
        #endregion

        #region 重写Execute函数
        public override bool Execute()
        {
            listPoint.Clear();////清楚向量中存储的点
            listLine.Clear();////清楚向量中存储的线
            object p1 = null;
            object p2 = null;
            object pLine = null;
            
            do
            {
                p1 = p2 = pLine = null;
                bPressU = false;    ////表示没有按下U
                // With no points stored, the next click starts a new chain; this branch is also
                // reached after u removes the only point.
                if (listPoint.Count == 0) ////直线绘制的第一个点
                {
                    this.axvdpro.Prompt("First point:");
                    p2 = axvdpro.Utility.GetPoint();
                    if (AfterWaitInput()) ////编辑过程中出现异常
                        return false;
                    if (p2 != null)
                    {
                        listPoint.Add(p2);
                        nStep++;
                    }
                }
                else ////直线绘制的其他点
                {
                    // nStep is 1 after the first point and goes up by one per segment, so nStep >
                    // 2 means at least two segments have been drawn.
                    if (nStep > 2)
                    {
                        this.axvdpro.Prompt("Line next point:");
                    }
                    else
                        this.axvdpro.Prompt("Second point:");
                    p1 = listPoint[listPoint.Count - 1];
                    // GetLine rubber-bands from the last point of the chain.
                    p2 = axvdpro.Utility.GetLine(p1);
                    if (AfterWaitInput()) ////编辑过程中出现异常
                        return false;
                    // A point equal to the previous one is dropped without adding a line, and the
                    // loop keeps going.
                    if (p2 != null && !IsSamePoint(p1, p2))
                    {
                        listPoint.Add(p2);
                        pLine = axvdpro.ActiveDocument.Entities.AddLine(p1, p2);
                        ((vdLine)pLine).Invalidate();

                        listLine.Add(pLine);
                        nStep++;
                    }
                    this.axvdpro.Refresh();
                }
            } while (p2 != null || bPressU);
            // The lists are cleared on exit so undo state does not carry into the next run.
            listPoint.Clear();
            listLine.Clear();
            return true; 
        }
        #endregion
        public override string ConvertPrompt(string strPrompt)////重写改函数可将系统的一些提示转换为中文
        {
            string strConvert = string.Empty;
            switch (strPrompt)
            {
                case "First point:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Line.First point}");
                    break;
                case "Second point:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Line.Second point}");
                    break;
                case "Line next point:":
                    // Execute issues this prompt only when nStep > 2, so from then on the first
                    // resource string is the one used.
                    if (nStep > 2)
                        strConvert = stringParserService.Parse("${res:CMD.Prompt.Line.Line next point 1}");
                    else
                        strConvert = stringParserService.Parse("${res:CMD.Prompt.Line.Line next point}");
                    break;
                default:
                    break;
            }
            return strConvert;
        }

        public override void InputDispose(string strIn)
        {
            // On u, Esc is sent to the engine through CmdMgr. The last segment and its end point
            // are then removed and nStep steps back.
            if (nStep > 0 && strIn.ToLower() == "u") ////按下U键执行直线绘制的撤销操作
            {
                CmdMgr.Instance.DefaultVDrawCmd("Esc");////按下U键执行直线绘制的撤销操作
                if (listPoint.Count > 1)
                {
                    object pLine = listLine[listLine.Count - 1];
                    this.axvdpro.ActiveDocument.Entities.RemoveItem((vdFigure)pLine);
                    ((vdLine)pLine).Invalidate();
                    listLine.RemoveAt(listLine.Count - 1);
                    listPoint.RemoveAt(listPoint.Count - 1);
                    nStep--;
                    // This keeps Execute's do-while running when the wait returns without a point.
                    bPressU = true;
                }
                else if (listPoint.Count > 0)
                {
                    // When only the first point is left, u removes it, so the next pass asks for a
                    // first point again.
                    listPoint.RemoveAt(listPoint.Count - 1);
                    nStep--;
                    bPressU = true;////表示有按下U键
                    ////输出提示
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Line.All lines have been removed}") + "\n");
                }
                return;
            }
            else if (nStep > 2 && strIn.ToLower() == "c") ////按下C键，将连接多边形的起点和终点并结束命令
            {
                // The c keyword needs nStep > 2, meaning at least two segments, and adds a closing
                // line from the last point to the first. That line is not stored in listLine, and
                // bPressU stays false, so Execute's loop can end.
                CmdMgr.Instance.DefaultVDrawCmd("Esc");
                object pLine = axvdpro.ActiveDocument.Entities.AddLine(listPoint[listPoint.Count - 1], listPoint[0]);
                ((vdLine)pLine).Invalidate();
                return;
            }

            ////接收命令行输入的字符串并判断其是否为坐标值及错误提示
            if (axvdpro.PostCommandString(strIn))////判断是否是坐标点或第一点距离的坐标值
            {
                // Reached when PostCommandString returns true. The text is then tested as a
                // coordinate and as a number, and if it is neither, an error message chosen by
                // nStep is shown.
                string strExpPoint = "Position";
                int nExpPoint = CheckRegEx(strIn, strExpPoint);////测试输入内容与坐标输入的正则表达式是否匹配
                if (nExpPoint < 1)////===如果不是坐标值
                {
                    strExpPoint = "Double";
                    nExpPoint = CheckRegEx(strIn, strExpPoint);////测试输入内容与正则表达式是否匹配
                    if (nExpPoint < 1)////===如果不是坐标值
                    {
                        if (nStep == 0)
                        { ////输出提示
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n"); ////输出提示
                        }
                        else
                        {
                             Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Point Or Parameter}") + "\n"); ////输出提示
                        }
                    }
                }
            }
        }
    }
}
