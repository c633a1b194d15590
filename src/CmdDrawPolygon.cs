/*
 * Runs an interactive command that draws a regular polygon as a closed polyline. Execute walks
 * nStep through the edge count (0), the first point (1), the inscribed or circumscribed choice (2,
 * center mode only) and the second point (3). InputDispose checks and rewrites typed text for the
 * current step before posting it back to the control, and typing "e" at step 1 switches to edge
 * mode. At step 3, DrawDynamicDraft and the final Execute call both run ComputePolygon, which
 * fills the shared vertex array through GetPolygon, and CreatePolygon then adds that array to the
 * document.
 */
#region

using System;
using AxVDrawLib5;
using BELSAZO.CAD;
using BELSAZO.CAD.Command;
using VDrawI5;

#endregion

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 画正多边形的命令
    /// </summary>
    public class CmdDrawPolygon : CustomDynamicDrawCmd
    {
        #region

        /// <summary>
        /// Holds the first picked point, which is the center in mode 0 and the first edge endpoint
        /// in mode 1, as a double[3] from GetPoint.
        /// </summary>
        private Object p1;
        /// <summary>
        /// Holds the second point; during step 3 DrawDynamicDraft overwrites it with the cursor
        /// position on every draw event.
        /// </summary>
        private Object p2;

        /// <summary>
        /// 0 builds the polygon from a center and a radius or apothem point, and 1 builds it from
        /// the two ends of one edge; Initialize resets it to 0.
        /// </summary>
        private int nMode;
        private int nEdgeNum;
        private double dTempradius;
        /// <summary>
        /// Set by ComputePolygon and read afterwards by the preview line in DrawDynamicDraft.
        /// </summary>
        private Double[] adTempPtFirst;
        private Double[] adTempPtSecond;
        /// <summary>
        /// Holds nEdgeNum + 1 rows of (x, y, z); the last row repeats the first so the polyline
        /// closes, so it must be reallocated whenever nEdgeNum changes.
        /// </summary>
        Double[,] polygonAL = null;
        vdPolyline polygon;
        /// <summary>
        /// True means the polygon is circumscribed, so p2 marks an edge midpoint; false means
        /// inscribed, so p2 marks a vertex.
        /// </summary>
        bool bExcircle;
        /// <summary>
        /// Validators that WaitKeyInput calls with the typed text, stored once in the constructor.
        /// </summary>
        private AbstractDrawCmd.Condition conditionEdgeNum;
        private AbstractDrawCmd.Condition conditionIsExcircle;
        #endregion

        /// <summary>
        /// 构造函数。
        /// </summary>
        public CmdDrawPolygon()
        {
            // Defaults are 4 edges and circumscribed; these fields are not reset by Initialize, so
            // the previous run's values show as the prompt defaults.
            strID = "Polygon";
            p1 = p2 = null;
            polygonAL = null;
            nMode = 0;
            nEdgeNum = 4;
            bExcircle = true;

            polygonAL = new double[nEdgeNum + 1, 3];
            conditionEdgeNum = GetEdgeNum;
            conditionIsExcircle = GetIsExcircle;
        }

        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            Double[] p = null;
            p = new double[3];
            p[0] = e.currentPoint.x;
            p[1] = e.currentPoint.y;
            p[2] = e.currentPoint.z;
            p2 = p;
            // The preview appears only once the first point (and the mode 0 circle choice) is
            // known and the command is waiting for the second point.
            if (3 == nStep)
            {
                // This call must come before Drawline because it refreshes adTempPtFirst and
                // adTempPtSecond from the current p1 and cursor point.
                this.ComputePolygon(p1, p2, polygonAL);
                vdxyzlist xyzlist = (vdxyzlist)axvdpro.CreateInstance(VdConstObjectType.OBJ_XYZLIST);

                // 重新生成xyzlist
                for (int i = 0; i <= nEdgeNum; i++)
                {
                    xyzlist.Add(polygonAL[i, 0], polygonAL[i, 1], polygonAL[i, 2]);
                }

                e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, 0);

                e.render.Drawpolyline(xyzlist, 0);
                // In center mode, also draws the center-to-cursor line so the radius or apothem
                // being picked is visible.
                if (nMode == 0)
                {
                    e.render.Drawline(adTempPtFirst[0], adTempPtFirst[1], adTempPtFirst[2],
                                      adTempPtSecond[0], adTempPtSecond[1], adTempPtSecond[2], 0);
                }
            }
        }

        /// <summary>
        /// 获取等边数
        /// </summary>
        /// <param name="strIn"></param>
        /// <returns></returns>
        private bool GetEdgeNum(string strIn)
        {
            try
            {
                // nEdgeNum is assigned before the range check, so a rejected value has already
                // replaced the field when false is returned.
                nEdgeNum = int.Parse(strIn);
                if (nEdgeNum < 3 || nEdgeNum > 1024)
                {
                    return false;
                }
                // Reallocated only on an accepted count, keeping the array one row larger than the
                // edge count.
                polygonAL = new double[nEdgeNum + 1, 3];
                return true;
            }
            catch {
                return false;

            }
            
        }

        private bool GetIsExcircle(string strIn)
        {
            // Comparison is case-insensitive, and any text other than i or e is rejected.
            if ("i" == strIn.ToLower())
            {
                bExcircle = false;
            }
            else if ("e" == strIn.ToLower())
            {
                bExcircle = true;
            }
            else
            {
                return false;
            }

            return true;
        }

        public override void Initialize()
        {
            p1 = p2 = null;

            // Sized from the retained edge count so a preview can run before a new count is
            // entered.
            polygonAL = new double[nEdgeNum + 1, 3];
            nMode = 0;
            base.Initialize();
        }


        public override bool Execute()
        {
            string strPrompt = string.Empty;
            int nOldEdgeNum = 0;

            // ----------------------------
            // 设置等边数
            // ----------------------------
            strPrompt = stringParserService.Parse("${res:CMD.Prompt.Polygon.SetEdgeNum}");
            nOldEdgeNum = nEdgeNum;
            // The prompt shows the current count in angle brackets as the default; if the wait
            // does not succeed, the old count is restored.
            if (!WaitKeyInput(strPrompt + string.Format(" <{0}>:", nEdgeNum), conditionEdgeNum))
            {
                nEdgeNum = nOldEdgeNum;
            }

            if (AfterWaitInput())
            {
                return false;
            }

            if (Common.bCancel)
            {
                return (false);
            }

            // ----------------------------
            // 获取正多边形中心点
            // ----------------------------
            ++nStep;

            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
            // Mode 1 can be switched on by InputDispose while this wait is active, and then this
            // point becomes the first edge endpoint.
            p1 = axvdpro.Utility.GetPoint();

            if (AfterWaitInput())
            {
                return false;
            }
            if (p1 == null)
            {
                return false;
            }

            // ---------------------------
            // 设置正多边形与圆的关系
            // ---------------------------
            ++nStep;
            // Only center mode asks for the circle relation; edge mode goes straight to the second
            // point.
            if (nMode == 0)
            {
                strPrompt = stringParserService.Parse("${res:CMD.Prompt.Polygon.SetIsExcircle}");
                if (bExcircle)
                {
                    strPrompt += " <E>:";
                }
                else
                {
                    strPrompt += " <I>:";
                }
                WaitKeyInput(strPrompt, conditionIsExcircle);

                if (AfterWaitInput())
                {
                    return false;
                }

                if (Common.bCancel)
                {
                    return (false);
                }
            }

            // 刷新提示经动态绘制点的位置
            ++nStep;
            axvdpro.Refresh();
            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
            // Repeats the pick while it matches p1, because a zero distance would give a zero
            // radius or side.
            do
            {
                p2 = axvdpro.Utility.GetPoint();
                if (AfterWaitInput())
                {
                    return false;
                }
            } while (IsSamePoint(p1, p2));
            if (p2 == null)
            {
                return false;
            }

            //画正多边形
            ComputePolygon(p1, p2, polygonAL);
            // Uses the same array the preview filled, recomputed here from the final p2.
            CreatePolygon(polygonAL);
            ++nStep;
            return true;
        }


        /// <summary>
        /// 获取提示
        /// </summary>
        /// <param name="nStepNo"></param>
        /// <returns></returns>
        protected override string GetPrompt(int nStepNo)
        {
            string strPromt = string.Empty;
            // Steps 0 and 2 return an empty string, because Execute builds those prompts itself.
            switch (nStepNo)
            {
                case 1:
                    if (1 == nMode)
                    {
                        strPromt = stringParserService.Parse("${res:CMD.Prompt.Polygon.First point}");
                    }
                    else
                    {
                        strPromt = stringParserService.Parse("${res:CMD.Prompt.Polygon.Center point}");
                    }
                    break;
                case 3:
                    if (1 == nMode)
                    {
                        strPromt = stringParserService.Parse("${res:CMD.Prompt.Polygon.Second point}");
                    }
                    else
                    {
                        strPromt = stringParserService.Parse("${res:CMD.Prompt.Polygon.Radius}");
                    }
                    break;
            }
            return strPromt;
        }

        public override void InputDispose(string strIn)
        {
            // Typing e while the first point is requested switches to edge mode, re-prompts, and
            // returns without posting the text.
            if (nStep == 1)
            {
                if ("e" == strIn.ToLower())
                {
                    nMode = 1;
                    Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                    return;
                }
            }
            else if ((nStep == 3) && (nMode == 0))
            {
                string strRegExType = "Double";
                int nResult = CheckRegEx(strIn, strRegExType);
                strRegExType = "Position";
                int nResult1 = CheckRegEx(strIn, strRegExType);
                // A value below 1 from CheckRegEx is treated as no match; text matching neither a
                // number nor a position is rejected.
                if (nResult1 < 1 && nResult < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Numerical Distance Or The Second Point}") + "\n");
                    return;
                }
                if (nResult >= 1)
                {
                    try
                    {
                        double dRadius = double.Parse(strIn);

                        // A typed radius becomes a point that far along +x from the center, e.g.
                        // center (10, 5) and input 3 give "13, 5"; parse failures leave the text
                        // unchanged.
                        strIn = string.Format("{0}, {1}", ((double[])p1)[0] + dRadius, ((double[])p1)[1]);
                    }
                    catch
                    { }
                }
            }

            if (nStep == 0)
            {
                // Empty input is passed through so that the default edge count is kept.
                if (strIn != string.Empty)
                {
                    string strRegExType = "Integer";
                    int nResult = CheckRegEx(strIn, strRegExType);
                    if (nResult < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Polygon.Need a Integer}") + "\n");
                        return;
                    }
                }
            }
            else if (1 == nStep)
            {
                string strRegExType = "Position";
                int nResult = CheckRegEx(strIn, strRegExType);
                if (nResult < 1)
                {
                    if (nMode == 0)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Point Or Parameter}") + "\n");
                        return;
                    }
                    else if (1 == nMode)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }
                }
            }
            else if (nMode == 0)
            {
                // At step 2 only e, i or empty text (keep the default) is posted.
                if ((2 == nStep) && (strIn.ToLower() != "e") && (strIn.ToLower() != "i") && (strIn != string.Empty))
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Parameter}") + "\n");
                    return;
                }
            }
            else if ((1 == nMode) && (3 == nStep))
            {
                string strRegExType = "Position";
                int nResult = CheckRegEx(strIn, strRegExType);
                if (nResult < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    return;
                }
            }

            // Text that passes the checks for its step is sent to the control to complete the
            // pending input.
            axvdpro.PostCommandString(strIn);
        }

        /// <summary>
        /// 计算正多边形
        /// </summary>
        /// <param name="obP1">中心点</param>
        /// <param name="obP2">第二点</param>
        /// <param name="adPolygonAL">存正多边形的顶点坐标</param>
        private void ComputePolygon(Object obP1, Object obP2, Double[,] adPolygonAL)
        {
            double delt = 0; //角度步长
            double distance = 0;
            if (nMode == 0)//内接于圆或外切于圆
            {
                if (bExcircle)//外切于圆
                {
                    // Circumscribed: p2 is an edge midpoint at apothem distance a, so the
                    // circumradius is a / cos(pi/n).
                    delt = System.Math.PI / nEdgeNum;
                    distance = axvdpro.Utility.geomDistance(obP1, obP2);
                    dTempradius = distance / System.Math.Cos(delt);
                    adTempPtFirst = (double[])obP1;
                    adTempPtSecond = (double[])obP2;
                    double angle;
                    if (distance > dTolerance)
                    {
                        // The direction to p2 comes from acos of dx over distance, and the sign of
                        // dy is applied below to recover the full range.
                        angle = System.Math.Acos((adTempPtSecond[0] - adTempPtFirst[0]) / distance);
                    }
                    else
                    {
                        angle = 0;
                    }
                    if (adTempPtSecond[1] - adTempPtFirst[1] < 0)
                    {
                        angle = -angle;
                    }
                    // Rotating back by half a step moves from the edge midpoint to a vertex. For a
                    // square with center (0,0) and p2 (1,0), R = 1.414 and the angle is -45°, so
                    // the first vertex is (1,-1) and the rest are (1,1), (-1,1), (-1,-1).
                    angle -= delt;
                    double[] dRbP1 = new double[2];
                    dRbP1[0] = adTempPtFirst[0] + dTempradius * System.Math.Cos(angle);
                    dRbP1[1] = adTempPtFirst[1] + dTempradius * System.Math.Sin(angle);
                    GetPolygon(adTempPtFirst[0], adTempPtFirst[1], dRbP1[0], dRbP1[1], dTempradius, ref adPolygonAL);
                }
                else
                {
                    // Inscribed: p2 itself is a vertex, so the distance is the circumradius and p2
                    // sets the starting angle.
                    double dxl = axvdpro.Utility.geomDistance(obP1, obP2);
                    dTempradius = dxl;

                    adTempPtFirst = (double[])obP1;
                    adTempPtSecond = (double[])obP2;
                    GetPolygon(adTempPtFirst[0], adTempPtFirst[1], adTempPtSecond[0], adTempPtSecond[1], dTempradius, ref adPolygonAL);
                }
            }
            else if (nMode == 1)//根据边长
            {
                delt = System.Math.PI / nEdgeNum;
                double dxl = axvdpro.Utility.geomDistance(obP1, obP2);
                // A side s gives a circumradius of s / 2 / sin(pi/n).
                dTempradius = dxl / 2 / System.Math.Sin(delt);
                adTempPtFirst = (double[])obP1;
                adTempPtSecond = (double[])obP2;
                double[] dRbP1 = new double[2];
                double angle;
                // atan covers only the right half-plane, so a near-vertical edge is set to ±90°
                // and a negative dx adds 180°.
                if (System.Math.Abs(adTempPtSecond[0] - adTempPtFirst[0]) > dTolerance)
                {
                    angle = System.Math.Atan((adTempPtSecond[1] - adTempPtFirst[1]) / (adTempPtSecond[0] - adTempPtFirst[0]));
                }
                else
                {
                    if (adTempPtSecond[1] - adTempPtFirst[1] > 0)
                    {
                        angle = System.Math.PI / 2;
                    }
                    else
                    {
                        angle = -(System.Math.PI / 2);
                    }
                }
                if (adTempPtSecond[0] - adTempPtFirst[0] < 0)
                {
                    angle += System.Math.PI;
                }
                // Turning the edge direction by 90° - pi/n points from p1 to the center. For p1
                // (0,0), p2 (2,0) and a square, R = 1.414 and the angle is 45°, so the center is
                // (1,1).
                angle += (System.Math.PI / 2 - delt);
                dRbP1[0] = adTempPtFirst[0] + dTempradius * System.Math.Cos(angle);
                dRbP1[1] = adTempPtFirst[1] + dTempradius * System.Math.Sin(angle);
                // The computed center is passed as the center and p1 as the starting vertex. With
                // counterclockwise stepping the next vertex is p2, so the polygon lies to the left
                // of p1→p2, e.g. (0,0), (2,0), (2,2), (0,2).
                GetPolygon(dRbP1[0], dRbP1[1], adTempPtFirst[0], adTempPtFirst[1], dTempradius, ref adPolygonAL);
            }
        }

        /// <summary>
        /// 根据给定的中心点和半径，获取正多边形的各个顶点坐标。
        /// </summary>
        /// <param name="cx"></param>
        /// <param name="cy"></param>
        /// <param name="px"></param>
        /// <param name="py"></param>
        /// <param name="radius"></param>
        /// <param name="polygonAL"></param>
        private void GetPolygon(double cx, double cy, double px, double py, double radius, ref double[,] polygonAL)
        {
            // Vertices are spaced 2π/n apart and placed counterclockwise from the start angle.
            double delt = System.Math.PI * 2.0 / nEdgeNum; //角度步长
            double angle;
            // A radius within tolerance would make the acos argument meaningless, so the start
            // angle falls back to 0.
            if (radius > dTolerance)
            {
                angle = System.Math.Acos((px - cx) / radius);
            }
            else
            {
                angle = 0;
            }
            if (py - cy < 0)
            {
                angle = -angle;
            }
            double angleSum = 0;
            for (int i = 0; i < nEdgeNum; i++)
            {
                angleSum = angle + delt * i;
                polygonAL[i, 0] = cx + radius * System.Math.Cos(angleSum);
                polygonAL[i, 1] = cy + radius * System.Math.Sin(angleSum);
                // All vertices get z = 0 whatever the z of the picked points.
                polygonAL[i, 2] = 0;
            }
            // Row nEdgeNum repeats vertex 0, which needs the array to have at least nEdgeNum + 1
            // rows.
            polygonAL[nEdgeNum, 0] = polygonAL[0, 0];
            polygonAL[nEdgeNum, 1] = polygonAL[0, 1];
            polygonAL[nEdgeNum, 2] = 0;
        }

        /// <summary>
        /// 创建正多边形
        /// </summary>
        /// <param name="polygonAL"></param>
        private void CreatePolygon(Double[,] polygonAL)
        {
            // The entity is added to the active document, marked closed and invalidated so that it
            // is redrawn.
            polygon = axvdpro.ActiveDocument.Entities.AddPolyLine(polygonAL);
            polygon.flag = VdConstPlineFlag.vdPLINECLOSED;
            polygon.Invalidate();
        }
    }
}
