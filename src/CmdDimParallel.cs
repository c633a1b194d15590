/*
 * Interactive command that draws a chain of rotated dimensions. Execute moves nStep through 1
 * (angle from a picked line or a typed angle), 2 (first and second extension points), 4 (dimension
 * line position) and 6 (repeated next points). Each step adds a rotated dimension whose text is
 * its length converted back with AntiScale. While the cursor moves, DrawDynamicDraft reads nStep,
 * defPoints and linePostion to draw a preview. InputDispose interprets typed text for the current
 * step before posting it on. Initialize and Execute both reset the shared fields.
 */
using System;
using System.Collections;

using AxVDrawLib5;
using VDrawI5;
using System.Windows.Forms;
using BELSAZO.CAD.Gui;
namespace BELSAZO.CAD.Command
{
    internal class CmdDimParallel : AbstractDimension
    {
        #region 成员变量

        /// <summary>
        /// 旋转角度
        /// </summary>
        private double rotationAngle;

        /// <summary>
        /// 线位置
        /// </summary>
        private double[] linePostion;

        /// <summary>
        /// 点坐标
        /// </summary>
        private ArrayList defPoints;

        /// <summary>
        /// 尺寸标注列表
        /// </summary>
        private ArrayList dimensionList;
        #endregion 成员变量


        #region 命令操作
        /// <summary>
        /// 构造器
        /// </summary>
        public CmdDimParallel()
        {
            // 设置变量
            strID = "PXBZH";
            // The fields stay null until Execute runs, and DrawDynamicDraft checks defPoints for
            // null before reading it.
            rotationAngle = 0;
            linePostion = null;
            defPoints = null;
            dimensionList = null;
        }

        /// 绘制动态图形
        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            // At step 4 the last two stored points form the first segment, and the cursor position
            // is used as the dimension line position.
            if (nStep == 4 && this.defPoints != null)
            {
                if (this.defPoints.Count >= 2)
                {
                    double[] vertex1 = this.defPoints[defPoints.Count - 2] as double[];
                    if (vertex1 != null)
                    {
                        double[] vertex2 = this.defPoints[defPoints.Count - 1] as double[];
                        double[] linPos = new Double[] { e.currentPoint.x, e.currentPoint.y };
                        // 创建虚线
                        vdDimension dimensionDraft = axvdpro.CreateInstance(VdConstObjectType.VD_OBJ_DIMENSION) as vdDimension;
                        dimensionDraft.dimType = VdConstDimType.VdDimParalx;
                        dimensionDraft.DefPoint1 = vertex1;
                        dimensionDraft.DefPoint2 = vertex2;
                        dimensionDraft.LinePosition = linPos;
                        dimensionDraft.Rotation = this.rotationAngle;

                        // Adding 0.005 before truncating only absorbs tiny float error: a length
                        // of 1234.996 becomes 1235.001 and shows as 1235, but 1234.6 becomes
                        // 1234.605 and still shows as 1234.
                        int intNum = (int)(AntiScale(dimensionDraft.DimLength) + 0.005);
                        dimensionDraft.dimText = intNum.ToString();
                        dimensionDraft.Update();

                        // 将虚线绘制到当前绘图区
                        e.render.DrawEntity(dimensionDraft);
                    }
                }
            }
            else if (nStep == 6 && this.defPoints != null)
            {
                // At step 6 the preview runs from the last stored point to the cursor, using the
                // line position fixed at step 4.
                if (this.defPoints.Count >= 1)
                {
                    // This element is the same array as end and lastPoint in Execute, so it
                    // follows each newly accepted point.
                    double[] vertex1 = this.defPoints[defPoints.Count - 1] as double[];
                    if (vertex1 != null)
                    {
                        double[] vertex2 = new Double[] { e.currentPoint.x, e.currentPoint.y };
                        // 创建虚线
                        vdDimension dimensionDraft = axvdpro.CreateInstance(VdConstObjectType.VD_OBJ_DIMENSION) as vdDimension;
                        dimensionDraft.dimType = VdConstDimType.VdDimParalx;
                        dimensionDraft.DefPoint1 = vertex1;
                        dimensionDraft.DefPoint2 = vertex2;
                        dimensionDraft.LinePosition = this.linePostion;
                        dimensionDraft.Rotation = this.rotationAngle;

                        dimensionDraft.Update();
                        int intNum = (int)(AntiScale(dimensionDraft.DimLength) + 0.005);
                        dimensionDraft.dimText = intNum.ToString();
                        // 将虚线绘制到当前绘图区
                        e.render.DrawEntity(dimensionDraft);
                    }
                }
            }
        }

        /// 初始化
        public override void Initialize()
        {
            // Fields are cleared so that a later preview does not find points left from the
            // previous run.
            this.rotationAngle = 0;
            this.linePostion = null;
            this.defPoints = null;
            this.dimensionList = null;
            base.Initialize();
        }

        /// 设计阶段命令操作
        /// <returns>Boolean</returns> 
        public override bool Execute()
        {
            // 变量初始化
            this.rotationAngle = 0;
            this.linePostion = null;
            this.defPoints = new ArrayList();
            this.dimensionList = new ArrayList();

            // 选择标注线
            this.nStep = 1;
            // GetRotation's result is ignored; when no line is hit, the angle stays 0.
            this.GetRotation();
            // A true result from AfterWaitInput ends the command with false; this check follows
            // every wait for input.
            if (AfterWaitInput())
            {
                return false;
            }

            // 接受第一段标注起点
            this.defPoints = new ArrayList();
            this.nStep = 2;
            this.axvdpro.Prompt("ExtLine1Point:");
            Double[] start = this.axvdpro.Utility.GetPoint() as double[];

            if (AfterWaitInput())
            {
                return false;
            }

            if (start == null)
            {
                return false;
            }
            // A null point ends the command without creating anything; the same holds for the
            // second point and the line position.
            this.defPoints.Add(start);

            // 接受第一段标注终点
            this.axvdpro.Prompt("ExtLine2Point:");
            // The second point is requested relative to start.
            Double[] end = axvdpro.Utility.GetLine(start) as double[];
            if (AfterWaitInput())
            {
                return false;
            }

            if (end == null)
            {
                return false;
            }
            this.defPoints.Add(end);

            // 指示标注线位置
            this.nStep = 4;
            this.axvdpro.Prompt("LinePosition:");

            this.linePostion = axvdpro.Utility.GetPoint() as double[];
            if (AfterWaitInput())
            {
                return false;
            }

            if (this.linePostion == null)
            {
                return false;
            }
            // 根据用户输入产生尺寸标注
            vdDimension firstDimension = this.axvdpro.ActiveDocument.Entities.AddDimRotated(start, end, this.linePostion, this.rotationAngle);

            int intNum = (int)(AntiScale(firstDimension.DimLength) + 0.005);
            firstDimension.dimText = intNum.ToString();
            firstDimension.Invalidate();
            this.dimensionList = new ArrayList();
            this.dimensionList.Add(firstDimension);
            // lastPoint holds the same array as end, not a copy.
            Double[] lastPoint = end;

            // 接受下一个标注点
            this.nStep = 6;
            this.axvdpro.Prompt("Next ExtLine Point:");
            Double[] currentPoint = axvdpro.Utility.GetPoint() as double[];

            if (AfterWaitInput())
            {
                return false;
            }

            // The loop stops when GetPoint returns null. The command then returns true even if
            // only the first dimension was made, and AfterWaitInput is not checked inside the
            // loop.
            while (currentPoint != null)
            {
                // 根据用户输入产生尺寸标注
                vdDimension nextDimension = this.axvdpro.ActiveDocument.Entities.AddDimRotated(lastPoint, currentPoint, this.linePostion, this.rotationAngle);
                intNum = (int)(AntiScale(nextDimension.DimLength) + 0.005);
                nextDimension.dimText = intNum.ToString();
                nextDimension.Invalidate();
                // Each new dimension is recorded in dimensionList, which starts with the first
                // dimension.
                this.dimensionList.Add(nextDimension);
                //子链式标注的终点是下一个标注的起点	
                lastPoint[0] = currentPoint[0];
                lastPoint[1] = currentPoint[1];

                // 接受下一个标注点
                this.axvdpro.Prompt("Next ExtLine Point:");

                currentPoint = axvdpro.Utility.GetPoint() as double[];

            }
            return true;

        }


        /// 选择标注线的旋转角度
        private bool GetRotation()
        {
            // Both a hit and a miss return true; false comes only from AfterWaitInput or a null
            // point.
            double[] selectPoint;
            vdLine selectLine = null;
            vdSelection oldSelSet = null;

            this.nStep = 1;
            this.axvdpro.Prompt("Line or rotationAngle:");
            selectPoint = axvdpro.Utility.GetPoint() as double[];

            if (AfterWaitInput())
            {
                return false;
            }

            if (selectPoint == null)
            {
                return false;
            }

            oldSelSet = this.axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            // The hit test uses the previous selection set, and only a vdLine sets the angle; any
            // other figure or an empty hit leaves it at 0.
            selectLine = oldSelSet.SelectAtPoint(selectPoint) as vdLine;
            if (selectLine != null)
            {
                // The angle is taken from the line's start point to its end point, so reversing
                // the line changes the result by a half turn.
                this.rotationAngle = this.axvdpro.Utility.geomAngle(selectLine.StartPoint, selectLine.EndPoint);
                return true;
            }
            return true;
        }
        #endregion 命令操作

        /// <summary>
        /// 键盘输入处理的过程
        /// </summary>
        /// <param name="strIn">输入值</param>
        public override void InputDispose(string strIn)
        {
            string RegExHandle = "";
            int iMatch = 0;

            // Input is read according to the current step; at any step not listed here it is only
            // posted on.
            switch (nStep)
            {
                case 1:
                    string str = strIn.ToLower();
                    switch (str)
                    {
                        // Typing "a" in any letter case at step 1 cancels the point pick and
                        // switches to step 11, where the angle is read as a number. Other text at
                        // step 1 is simply posted.
                        case "a":
                            CmdMgr.Instance.DefaultVDrawCmd("Esc");
                            nStep = 11;
                            this.axvdpro.Prompt("rotationAngle:");
                            // If reading the real value fails, the method returns without posting
                            // the input.
                            if (this.axvdpro.Utility.GetReal(ref rotationAngle) == false)
                            {
                                return;
                            }
                            rotationAngle = axvdpro.Utility.geomDegreesToRad(rotationAngle);
                            break;
                    }
                    break;
                case 11:
                    RegExHandle = "Double";
                    // A result below 1 means the text is not a valid number; a message is shown
                    // and the input is not posted, so the user stays at step 11.
                    iMatch = this.CheckRegEx(strIn, RegExHandle);
                    if (iMatch < 1)
                    { // 格式不符合合法实数定义
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid double}")+"\n");
                        return;
                    }
                    this.rotationAngle = Double.Parse(strIn);
                    // Typed angles are in degrees; for example, 90 becomes about 1.5708.
                    this.rotationAngle = axvdpro.Utility.geomDegreesToRad(rotationAngle);
                    break;
            }
            // Accepted input is always posted to the control, including the angle typed at step
            // 11.
            this.axvdpro.PostCommandString(strIn);
        }

        /// <summary>
        /// 转换命令行提示信息
        /// </summary>
        /// <param name="strPrompt">命令行提示信息</param>
        /// <returns>转换后的命令行提示信息</returns>
        public override string ConvertPrompt(string strPrompt)
        {
            // Unlike the beam-selection prompts, any unlisted prompt yields an empty string here.
            string strReturn = string.Empty;
            switch (strPrompt)
            {
                case "Line or rotationAngle:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimParallel.Line or rotationAngle}");
                    break;
                case "rotationAngle:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimParallel.rotationAngle}");
                    break;
                case "ExtLine1Point:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimParallel.ExtLine1Point}");
                    break;
                case "ExtLine2Point:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimParallel.ExtLine2Point}");
                    break;
                case "LinePosition:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimParallel.LinePosition}");
                    break;
                case "Next ExtLine Point:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimParallel.Next ExtLine Point}");
                    break;
            }
            return strReturn;

        }
        /// <summary>
        /// 根据点定义生成连续的尺寸标注
        /// </summary>
        /// <param name="vdraw">AxVDraw控件</param>
        /// <param name="rotation">旋转角度</param>
        /// <param name="linePosition">线位置</param>
        /// <param name="DefPoints">点定义</param>
        /// <returns>vdDimension的数组</returns>
        private vdDimension[] GetDimParallel(AxVDraw vdraw, double rotation, double[] linePosition, double[,] DefPoints)
        {
            // Each row of DefPoints is one point, with x in column 0 and y in column 1.
            // Consecutive rows are paired, so n points give n-1 dimensions: 3 points give P0–P1
            // and P1–P2. The instances are created but not added to the document. Null input, or
            // fewer than 2 rows, returns null.
            vdDimension[] dimensions;
            if (DefPoints != null && DefPoints.GetLength(0) >= 2)
            {
                dimensions = new vdDimension[DefPoints.GetLength(0) - 1];
            }
            else
            {
                return null;
            }
            double[] startPoint = new double[2] { DefPoints[0, 0], DefPoints[0, 1] };
            double[] endPoint = new double[2] { DefPoints[1, 0], DefPoints[1, 1] };
            for (int j = 1; j < DefPoints.GetLength(0); j++)
            {
                endPoint = new Double[2] { DefPoints[j, 0], DefPoints[j, 1] };
                dimensions[j - 1] = vdraw.CreateInstance(VdConstObjectType.VD_OBJ_DIMENSION) as vdDimension;
                dimensions[j - 1].dimType = VdConstDimType.VdDimParalx;
                dimensions[j - 1].DefPoint1 = startPoint;
                dimensions[j - 1].DefPoint2 = endPoint;
                // A fresh array is made for the next start, so consecutive dimensions do not share
                // one point array.
                startPoint = new Double[2] { DefPoints[j, 0], DefPoints[j, 1] };
            }
            return dimensions;
        }
    }
}
