/*
 * Cuts axis lines and arcs with a window the user draws. The user picks two corners; axis figures
 * whose bounding box lies inside the window are erased, and every other axis figure is trimmed
 * against a temporary rectangle built from those corners. ConvertPrompt turns the two engine
 * prompts into resource text and sets nStep. InputDispose then uses nStep to accept only
 * coordinates while a corner is awaited.
 */
using VDrawI5;
using AxVDrawLib5;
using System.Collections;
namespace BELSAZO.CAD.Command
{
    class CmdAxisWinCut : AbstractParameterDesignCmd
    {
        #region 构造函数
        public CmdAxisWinCut()
        {
            strID = "ZHXJC";
        }
        #endregion

        #region 重写Execute函数
        public override bool Execute()
        {
            axvdpro.Prompt("Select a point:");////输出提示，此命令需特别说明
            object pt1 = axvdpro.Utility.GetPoint(); ////获取第一点
            // AfterWaitInput is checked before the null test, so an input error ends the command
            // even if a point came back.
            if (AfterWaitInput()) ////编辑过程中出现异常
                return false;
            if (pt1 == null)
                return false;
            axvdpro.Prompt("Select the other point:"); ////输出提示，此命令需特别说明
            object pt2 = axvdpro.Utility.GetCorner(pt1);////获取第二点
            if (AfterWaitInput()) ////编辑过程中出现异常
                return false;
            if (pt2 == null)
                return false;
            // Sizes are signed: picking the second corner left of or below the first gives a
            // negative width or height, while the rectangle still starts at pt1.
            double xWidth = ((double[])pt2)[0] - ((double[])pt1)[0];
            double yWidth = ((double[])pt2)[1] - ((double[])pt1)[1];
            // This is the center of the window, passed to CmdTrim as the pick point for each
            // figure; for example, corners (0,0) and (10,4) give (5,2).
            object midPoint = (object)new double[2] { (((double[])pt2)[0] + ((double[])pt1)[0]) / 2, (((double[])pt2)[1] + ((double[])pt1)[1]) / 2};
            vdRect vRect = (vdRect)axvdpro.CreateInstance(VdConstObjectType.VDCREATE_OBJECT_RECTANGLE);////创建临时矩形
            vRect.InsertionPoint = pt1;
            vRect.Height = yWidth;
            vRect.Width = xWidth;
            vRect.Invalidate();
            ////有关图元的获取
            ArrayList arrayList = new ArrayList();
            // Start and Next walk the entity list as a cursor for Count steps, keeping only
            // undeleted axis arcs and lines. Collecting them first means the erasing and trimming
            // below do not disturb this walk.
            vdFigure pFigure = axvdpro.ActiveDocument.Entities.Start;
            for (int i = 1; i <= axvdpro.ActiveDocument.Entities.Count; i++)
            {
                if(!pFigure.Deleted)
                {
                    if (IsAxisArc(pFigure) || IsAxisLine(pFigure))
                    arrayList.Add(pFigure);
                }
                pFigure = axvdpro.ActiveDocument.Entities.Next;
            }
            // This array is reused for every trim call: slot 0 holds the figure and slot 1 the
            // pick point.
            object[] arrayObject = new object[2];
            for (int i = 0; i < arrayList.Count; i++)
            {
                pFigure = (vdFigure)arrayList[i];
                if (IsFigureInRect(pFigure, vRect))
                   axvdpro.CommandAction.CmdErase(pFigure);
                else
                {
                    arrayObject[0] = pFigure;
                    arrayObject[1] = midPoint;
                    axvdpro.CommandAction.CmdTrim( vRect , arrayObject);
                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Returns true when the figure's box fits within the rectangle's box, comparing indices 0
        /// and 1 as lower bounds and 2 and 3 as upper bounds. Touching edges count as inside.
        /// </summary>
        private bool IsFigureInRect(vdFigure Figure, vdRect Rect)////判断图元是否在矩形内
        {
            double[] FigureRect = (double[])Figure.GetBoundingBox();  ////获得边框数据
            double[] StretchRect = (double[])Rect.GetBoundingBox();  ////获得边框数据
            if ((FigureRect[0] >= StretchRect[0]) && (FigureRect[1] >= StretchRect[1]) && (FigureRect[2] <= StretchRect[2]) && (FigureRect[3] <= StretchRect[3]))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Any prompt not listed returns an empty string and leaves nStep unchanged.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)////重写改函数可将系统的一些提示转换为中文
        {
            string strConvert = string.Empty;    
            switch (strPrompt)
            {
                case "Select a point:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Axis.WinCut a point}");
                    nStep = 1;
                    break;
                case "Select the other point:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.Axis.WinCut the other point}");
                    nStep = 2;
                    break;
                default:
                    break;
            }
            return strConvert;
        }

        public override void InputDispose(string strIn)
        {
            ////============有坐标值提示状态===========================
            if (1 == nStep || 2 == nStep)
            {
                // In steps 1 and 2, text that does not match the Position pattern is reported and
                // dropped; any other input is passed to the engine unchanged.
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
