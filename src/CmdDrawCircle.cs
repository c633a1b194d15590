/*
 * Draws a circle in one of three modes held in nMode: through three points, from the two ends of a
 * diameter, or from a center plus a radius or diameter. Execute asks for points step by step and
 * advances nStep, so GetPrompt, InputDispose and DrawDynamicDraft all know which input is awaited.
 * CenterPointCircle and ThreePointCircle write their results into the shared fields adCenter and
 * dRadius, which both the live preview and CreateCircle read. InputDispose turns keywords into
 * mode or radius/diameter switches, and typed numbers into points, before posting them to the
 * engine.
 */
using System;
using System.Windows.Forms;
using BELSAZO.CAD.Gui;
using System.Drawing;
using VDrawI5;
using AxVDrawLib5;
namespace BELSAZO.CAD.Command
{
    public class CmdDrawCircle : CustomDynamicDrawCmd
    {
        #region 绘制圆命令中所用到的变量
        /// <summary>
        /// p1, p2 and p3 hold three-element double arrays boxed as object. While a point is
        /// awaited, DrawDynamicDraft writes the cursor position into p2 or p3; Execute then
        /// overwrites it with the picked point.
        /// </summary>
        private object p1 = null; ////命令的指定的第一个点的三维坐标数组的指针
        private object p2 = null;////命令的指定的第二个点的三维坐标数组的指针
        private object p3 = null; ////命令的指定的第三个点的三维坐标数组的指针

        private double dRadius = 0;       ////===为最后计算出的圆的半径
        private double[] adCenter = null;         ////=====圆心坐标
        /// <summary>
        /// Initialize does not reset this field, so a mode chosen with 3p, 2p or c carries over to
        /// the next run.
        /// </summary>
        private int nMode = 3;              ////====绘制园模式，1为3点绘制，2为直径绘制，3为圆心绘制
        /// <summary>
        /// When true, center mode treats the second point as the far end of a diameter, and
        /// CenterPointCircle halves the distance. It is set by d and cleared by r at step 1.
        /// </summary>
        private bool bInputDiameter = false;
        #endregion

        #region 构造函数
        public CmdDrawCircle()
        {
            strID = "Circle";
        }
        #endregion

        #region 重写Initialize函数
        public override void Initialize()
        {
            // Points and the diameter flag are cleared before the base class runs; nMode is kept.
            p1 = p2 = p3 = null;
            bInputDiameter = false;
            base.Initialize();
        }
        #endregion

        #region 重写Execute函数
        public override bool Execute()
        {
            // nStep is 0 here, so the first prompt depends only on nMode.
            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep)); ////输出提示文字
            p1 = axvdpro.Utility.GetPoint(); ////获取第一个点
            if (AfterWaitInput()) ////编辑过程中出现异常
                return false;
            if (p1 == null)
                return false;
            // Moving to step 1 lets DrawDynamicDraft start its preview and lets InputDispose
            // accept step-1 input.
            nStep++;
            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep)); ////输出提示文字
            do
            {
                // GetLine rubber-bands from p1. A second point equal to p1 is asked for again,
                // because it would give a zero radius.
                p2 = axvdpro.Utility.GetLine(p1); ////获取第二个点
                if (AfterWaitInput()) ////编辑过程中出现异常
                    return false;
            } while (IsSamePoint(p1, p2));
            if (p2 == null)
                return false;
            nStep++;
            // Only three-point mode needs a third point; the other modes are complete once p2 is
            // known.
            if (nMode == 1)
            {
                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep)); ////输出提示文字
                // A p3 equal to p2 is rejected and asked for again; a p3 equal to p1 is not
                // checked here.
                do
                {
                    p3 = axvdpro.Utility.GetPoint();
                    if (AfterWaitInput()) ////编辑过程中出现异常
                        return false;
                } while (IsSamePoint(p2, p3));
                if (p3 == null)
                    return false;
            }
           
            if (nMode == 1)
            {
                // Three points on one line give no circle, so nothing is added.
                if (!ThreePointCircle(p1, p2, p3))
                    return false;
            }
            else if (nMode == 2)
            {
                // In diameter mode the center is the x/y midpoint of p1 and p2, with z set to 0,
                // and the radius is the distance to p2. For example, p1 (0,0) and p2 (10,0) give
                // center (5,0) and radius 5.
                double[] center=new double[3];
                center[0]=0.5*(((double[])p1)[0]+((double[])p2)[0]);
                center[1]=0.5*(((double[])p1)[1]+((double[])p2)[1]);
                center[2]=0.0;
                CenterPointCircle(center,p2);
            }
            else if (nMode == 3)
                CenterPointCircle(p1, p2);
            // Uses adCenter and dRadius left by the helper above.
            CreateCircle();
            return true;
        }
        #endregion

        private void CreateCircle()
        {
            // AddCircle receives the adCenter array itself, which in center mode is the p1 array.
            VDrawI5.vdFigure fig = axvdpro.ActiveDocument.Entities.AddCircle(adCenter, dRadius);
            fig.Invalidate();
        }

        /// <summary>
        /// Draws the preview while the engine waits for a point, with e.currentPoint as the cursor.
        /// At step 1, modes 2 and 3 draw the circle; mode 1 draws nothing until step 2.
        /// </summary>
        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            if (nStep == 1)////绘制第一步动态草图
            {
                p2 = new double[3] { e.currentPoint.x, e.currentPoint.y, e.currentPoint.z };////====动态点
                if (nMode == 2)////直径绘制
                {
                    double[] center=new double[3];
                    center[0]=0.5*(((double[])p1)[0]+((double[])p2)[0]);
                    center[1]=0.5*(((double[])p1)[1]+((double[])p2)[1]);
                    center[2]=0.0;
                    // This repeats Execute's midpoint calculation, so the preview matches the
                    // circle that will be added.
                    CenterPointCircle(center, p2);
                    e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, 0.0);
                    e.render.Drawcircle(adCenter[0], adCenter[1], adCenter[2], dRadius);
                }
                else if (nMode == 3)////圆心绘制
                {
                    // In center mode the preview follows bInputDiameter, so after d it uses half
                    // the cursor distance as the radius.
                    CenterPointCircle(p1, p2);
                    e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, 0.0);
                    e.render.Drawcircle(adCenter[0], adCenter[1], adCenter[2], dRadius);
                }
            }
            else if (nStep == 2) ////绘制第二步动态草图
            {
                p3 = new double[3] { e.currentPoint.x, e.currentPoint.y, e.currentPoint.z };////====动态点
                if (nMode == 1)//3点绘制
                {
                    // When no circle can be formed, only the three connecting lines between the
                    // points are drawn.
                    bool bCircle = ThreePointCircle(p1, p2, p3);
                    e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, 0.0);
                    if (bCircle)
                        e.render.Drawcircle(adCenter[0], adCenter[1], adCenter[2], dRadius);
                    double[] pd1 = null;
                    double[] pd2 = null;
                    double[] pd3 = null;
                    pd1 = (double[])p1;
                    pd2 = (double[])p2;
                    pd3 = (double[])p3;
                    e.render.Drawline(pd1[0], pd1[1], pd1[2], pd2[0], pd2[1], pd2[2], 0);
                    e.render.Drawline(pd2[0], pd2[1], pd2[2], pd3[0], pd3[1], pd3[2], 0);
                    e.render.Drawline(pd1[0], pd1[1], pd1[2], pd3[0], pd3[1], pd3[2], 0);
                }
            }
        }

        /// <summary>
        /// Maps the step and mode to a resource prompt. Combinations with no case, such as step 2
        /// outside three-point mode, give an empty string.
        /// </summary>
        protected override string GetPrompt(int nStepNo)
        {
            string strPrompt = string.Empty;
            switch(nStepNo)
            {
                case 0:
                    if (nMode == 1)
                        strPrompt = stringParserService.Parse("${res:CMD.Prompt.Circle.First point}");
                    else if (nMode == 2)
                        strPrompt = stringParserService.Parse("${res:CMD.Prompt.Circle.First Diameter point}");
                    else if (nMode == 3)
                        strPrompt = stringParserService.Parse("${res:CMD.Prompt.Circle.Center point}");
                    break;
                case 1:
                    if (nMode == 1)
                        strPrompt = stringParserService.Parse("${res:CMD.Prompt.Circle.Second point}");
                    else if (nMode == 2)
                        strPrompt = stringParserService.Parse("${res:CMD.Prompt.Circle.Second Diameter point}");
                    else if(nMode == 3)
                    {
                        // In center mode the step-1 prompt follows bInputDiameter, asking for
                        // either a radius or a diameter.
                        if (!bInputDiameter)
                            strPrompt = stringParserService.Parse("${res:CMD.Prompt.Circle.SetRadius}");
                        else
                            strPrompt = stringParserService.Parse("${res:CMD.Prompt.Circle.SetDiameter}");
                    }
                    break;
                case 2:
                    if (nMode == 1)
                        strPrompt = stringParserService.Parse("${res:CMD.Prompt.Circle.Third point}");
                    break;
                default:break;
            }
            return strPrompt;
        }

        public override void InputDispose(string strIn)
        {
            ////=====================位置提示状态========================
            if (nStep == 0)
            {
                // At step 0, the keywords 3p, 2p and c switch the mode (ignoring case) and only
                // re-prompt, posting nothing. Any other text must be a coordinate.
                if (strIn.ToLower() == "3p") ////====3点绘制参数改变
                {
                    nMode = 1;
                    Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep)); ////输出提示文字
                    return;
                }
                else if (strIn.ToLower() == "2p") ////====直径绘制参数改变
                {
                    nMode = 2;
                    Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep)); ////输出提示文字
                    return;
                }
                else if (strIn.ToLower() == "c")  ////====中心绘制参数改变
                {
                    nMode = 3;
                    Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep)); ////输出提示文字
                    return;
                }
                else
                {
                    string strExpPoint = "Position";
                    int nExpPoint = CheckRegEx(strIn, strExpPoint);////测试输入内容与坐标输入的正则表达式是否匹配
                    if (nExpPoint < 1)////===如果不是坐标值
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Point Or Parameter}") + "\n");////输出提示
                        return;
                    }
                }
            }
            ////======================所有参数均可提示状态===========================
            else if (nStep == 1)
            {
                // Modes 1 and 2 need a second point here, so only coordinates pass.
                if (nMode == 1 || nMode == 2)
                {
                    string strExpPoint = "Position";
                    int nExpPoint = CheckRegEx(strIn, strExpPoint);////测试输入内容与坐标输入的正则表达式是否匹配
                    if (nExpPoint < 1)////===如果不是坐标值
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n"); ////输出提示
                        return;
                    }
                }
                else if (nMode == 3)
                {
                    if (bInputDiameter)
                    {
                        // The r and d keywords toggle bInputDiameter and refresh the view so the
                        // prompt and preview change; the keyword itself is not posted.
                        if (strIn.ToLower() == "r") ////====半径绘制参数改变
                        {
                            bInputDiameter = false;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep)); ////输出提示文字
                            this.axvdpro.Refresh();
                            return;
                        }
                        else
                        {
                            string strExpPoint = "Position";
                            int nExpPoint = CheckRegEx(strIn, strExpPoint);////测试输入内容与坐标输入的正则表达式是否匹配
                            if (nExpPoint < 1)////===如果不是坐标值
                            {
                                strExpPoint = "Double";
                                nExpPoint = CheckRegEx(strIn, strExpPoint);////测试输入内容与正则表达式是否匹配
                                if (nExpPoint < 1)////===如果不是坐标值
                                {
                                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Circle.Need Diameter Or Point}") + "\n");////输出提示
                                    return;
                                }
                            }
                            // A typed diameter becomes the point center.x + d on the center's
                            // horizontal line. Example: center (2,3) and input 10 post "12, 3". The
                            // distance to that point is 10, and with bInputDiameter set
                            // CenterPointCircle halves it, so the final radius is 5.
                            if (strExpPoint == "Double") strIn = string.Format("{0}, {1}", ((double[])p1)[0] + double.Parse(strIn), ((double[])p1)[1]);
                        }
                    }
                    else 
                    {
                        if (strIn.ToLower() == "d")  ////====直径绘制参数改变
                        {
                            bInputDiameter = true;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep)); ////输出提示文字
                            this.axvdpro.Refresh();
                            return;
                        }
                        else
                        {
                            string strExpPoint = "Position";
                            int nExpPoint = CheckRegEx(strIn, strExpPoint);////测试输入内容与坐标输入的正则表达式是否匹配
                            if (nExpPoint < 1)////===如果不是坐标值
                            {
                                strExpPoint = "Double";
                                nExpPoint = CheckRegEx(strIn, strExpPoint);////测试输入内容与正则表达式是否匹配
                                if (nExpPoint < 1)////===如果不是坐标值
                                {
                                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Circle.Need Radius Or Point}") + "\n");////输出提示
                                    return;
                                }
                            }
                            // A typed radius becomes a point that far to the right of the center.
                            // For example, center (2,3) and input 4 post "6, 3", which gives
                            // radius 4.
                            if (strExpPoint == "Double") strIn = string.Format("{0}, {1}", ((double[])p1)[0] + double.Parse(strIn), ((double[])p1)[1]);
                        }
                    }
                }
            }
            ////===========直径或半径坐标状态，只有坐标值可提示
            else
            {
                // Step 2 and later accept only coordinates.
                string strExpPoint = "Position";
                int nExpPoint = CheckRegEx(strIn, strExpPoint);////测试输入内容与坐标输入的正则表达式是否匹配
                if (nExpPoint < 1)////===如果不是坐标值
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n"); ////输出提示
                    return;
                }
            }
            // Only input that passed the checks above reaches this line; for a typed number in
            // center mode, it is the rewritten point string.
            axvdpro.PostCommandString(strIn);
        }

        #region 绘制园的辅助函数
        /// <summary>
        /// 通过圆心半径绘制圆的函数
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        private void CenterPointCircle(object point1, object point2)
        {
            // adCenter refers to the point1 array itself rather than a copy; the radius is the
            // engine's distance between the two points.
            adCenter = (double[])point1;
            dRadius = axvdpro.Utility.geomDistance(point1, point2);
            if (bInputDiameter)
                dRadius /= 2;
        }
        /// <summary>
        /// 通过三点绘制圆的函数
        /// </summary>
        /// <param name="point1">第一点的三维坐标数组指针</param>
        /// <param name="point2">第二点的三维坐标数组指针</param>
        /// <param name="point3">第三点的三维坐标数组指针</param>
        private bool ThreePointCircle(object point1, object point2, object point3)
        {////通过三点计算出中心坐标和半径
            // Only x and y are used: the inputs' z values are dropped and the center's z is set to
            // 0.
            BELSAZO.Common.Geometry2D.Point2D pt1 = new BELSAZO.Common.Geometry2D.Point2D();
            BELSAZO.Common.Geometry2D.Point2D pt2 = new BELSAZO.Common.Geometry2D.Point2D();
            BELSAZO.Common.Geometry2D.Point2D pt3 = new BELSAZO.Common.Geometry2D.Point2D();
            double[] pts = null;
            pts = (double[])point1;
            pt1.x = pts[0];
            pt1.y = pts[1];
            pts = (double[])point2;
            pt2.x = pts[0];
            pt2.y = pts[1];
            pts = (double[])point3;
            pt3.x = pts[0];
            pt3.y = pts[1];
            BELSAZO.Common.Geometry2D.Point2D center = new BELSAZO.Common.Geometry2D.Point2D();
            // CenterOfCircle reports failure, for example for collinear points, and the fields are
            // then left unchanged and false is returned.
            bool bL = BELSAZO.Common.Geometry2D.GeometryEngine2D.CenterOfCircle(pt1, pt2, pt3, ref center);
            if (!bL)
            {
                return false;
            }
            // Each success creates a new array, so the center does not share storage with the
            // input points.
            adCenter = new double[3] { 0, 0, 0 };
            adCenter[0] = center.x;
            adCenter[1] = center.y;
            adCenter[2] = 0.0;
            // The radius is measured from the first point to the computed center.
            dRadius = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(pt1, center);
            return true;
        }
        #endregion

        }
    }
