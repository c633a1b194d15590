/*
 * Splits one linear, rotated or aligned dimension that the user picks into consecutive dimensions
 * at chosen points, then erases the original. Execute drives the interaction. It picks the
 * dimension, finds where its extension lines meet the dimension line, then waits in GetLine for a
 * point. While GetLine waits, InputDispose reads typed text: an "n" or a number changes cmdState
 * and sends Esc, so GetLine returns without a point. Execute then branches on that state to build
 * divide points from a segment count or a distance, and DivideDim turns the points into new
 * dimensions.
 */
namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 标注等分
    /// </summary>
    class CmdDimDivide : AbstractParameterDesignCmd
    {
        /// <summary>
        /// 初始状态
        /// </summary>
        private const int InputState_None = 0;
        /// <summary>
        /// 已经选择了标注
        /// </summary>
        private const int InputState_SelectDim = 1;
        /// <summary>
        /// 正在输入等分点
        /// </summary>
        private const int InputState_WaitDividePoint = 2;
        /// <summary>
        /// 正在输入等分点
        /// </summary>
        private const int InputState_InputPoint = 3; 
        /// <summary>
        /// Set by InputDispose when the user types "n" to divide by segment count.
        /// </summary>
        private const int InputState_n = 4;
        private const int InputState_InputDistance = 5;
        /// <summary>
        /// The dimension picked in Execute and passed to DivideDim; it stays null until a linear,
        /// rotated or aligned dimension is picked.
        /// </summary>
        private VDrawI5.vdDimension dimToDivide; //原始标注
        /// <summary>
        /// Points where the dimension is cut, filled by Execute from a picked point, a segment
        /// count or a distance.
        /// </summary>
        private BELSAZO.Common.Geometry2D.Point2D[] dividePoint;
        /// <summary>
        /// Offset typed at the divide-point prompt, stored by InputDispose and measured in Execute
        /// from the nearer end of the dimension line.
        /// </summary>
        private double distance;//输入距离
        /// <summary>
        /// Steps shared between Execute and InputDispose. Execute sets WaitPickDim,
        /// WaitInputDividePoint and InputedN, while InputDispose sets WaitInputDivideNum and
        /// InputedDistance to tell Execute which branch to take after GetLine returns.
        /// </summary>
        private enum CmdDimDivide_State
        {
            Start,//开始状态
            WaitPickDim,//正在等待用户选择一个线性标注
            WaitInputDividePoint,//正在等待用户输入分割点
            InputedValidPoint,//用户输入了合法的分割点
            InputedInvalidPoin,//用户输入了无效的分割点
            InputedDistance,//按照距离等分
            InputedN,//输入等分段数
            WaitInputDivideNum,
            Success,//成功状态
            Fail//失败状态
        }
        /// <summary>
        /// Read by Execute after GetLine returns, so InputDispose must set it before it sends Esc.
        /// </summary>
        private CmdDimDivide_State cmdState;
        private int inputState; // 输入状态
        public CmdDimDivide()
        {
            this.strID = "BZHDK";
        }
        /// <summary>
        /// 执行命令
        /// </summary>
        public override bool Execute()
        {
            // Resets every field so nothing from an earlier call to Execute carries over.
            dimToDivide = null;
            dividePoint = null;
            this.inputState = CmdDimDivide.InputState_None;
            distance = 0.0;
            cmdState = CmdDimDivide_State.Start;
            //--------------------------拾取标注
            object eid = null;
            VDrawI5.vdFigure pFig;
            // Repeats until a suitable dimension is picked. A figure that is not a dimension loops
            // again without a notice, a dimension of another type loops with a notice, and a null
            // pick ends the command.
            do
            {
                this.axvdpro.Prompt(AbstractCmd.stringParserService.Parse("Pick a Rotated dim or Aligned dim"));
                // The value 1 is InputState_SelectDim.
                this.inputState = 1;
                this.cmdState = CmdDimDivide_State.WaitPickDim;
                // GetEntity also fills eid, which geomDistance uses later to order the two ends of
                // the dimension line.
                pFig = this.axvdpro.Utility.GetEntity(ref eid);
                if (pFig == null)
                {
                    Notice("notice.cancel-fail to pick dim");
                    return false;
                }
                if (pFig.Type == "VDDIMENSION")
                {
                    dimToDivide = (VDrawI5.vdDimension)pFig;
                    //仅针对线性标注和旋转标注
                    if ((dimToDivide.dimType != VDrawI5.VdConstDimType.vdLinearDimension &&
                        dimToDivide.dimType != VDrawI5.VdConstDimType.vdRotatedDimension &&
                        dimToDivide.dimType != VDrawI5.VdConstDimType.vdAlignedDimension) ||
                        dimToDivide.dimType == VDrawI5.VdConstDimType.vdAngularDimension)
                    {
                        Notice("notice.nonLinear dim,continue pick dim");
                        dimToDivide = null;
                    }
                }
            } while (dimToDivide == null);
            //--------------------------输入等分点
            double[] e1p, e2p;
            //先处理倾斜标注
            BELSAZO.Common.Geometry2D.Point2D p1 = new BELSAZO.Common.Geometry2D.Point2D(((double[])dimToDivide.DefPoint1)[0], ((double[])dimToDivide.DefPoint1)[1]);
            BELSAZO.Common.Geometry2D.Point2D p2 = new BELSAZO.Common.Geometry2D.Point2D(((double[])dimToDivide.DefPoint2)[0], ((double[])dimToDivide.DefPoint2)[1]);
            BELSAZO.Common.Geometry2D.Point2D pd = new BELSAZO.Common.Geometry2D.Point2D(((double[])dimToDivide.LinePosition)[0], ((double[])dimToDivide.LinePosition)[1]);
            // p1 and p2 are the definition points and pd lies on the dimension line. The code
            // below crosses perpendiculars through p1 and p2 with the line through pd to get the
            // two ends of the drawn dimension line, e1p and e2p.
            BELSAZO.Common.Geometry2D.Vector2D dir = new BELSAZO.Common.Geometry2D.Vector2D(p1, p2);
            BELSAZO.Common.Geometry2D.Vector2D dirN;
            BELSAZO.Common.Geometry2D.Line2D AA;//辅助线A
            BELSAZO.Common.Geometry2D.Line2D AB;//辅助线B
            BELSAZO.Common.Geometry2D.Line2D MD;//中线
            BELSAZO.Common.Geometry2D.Point2D pa0 = new BELSAZO.Common.Geometry2D.Point2D(), pb0 = new BELSAZO.Common.Geometry2D.Point2D();
            // Linear and aligned dimensions run along the segment from p1 to p2, while rotated
            // dimensions take their direction from Rotation, so their line can differ in direction
            // from the p1-p2 segment.
            if (dimToDivide.dimType == VDrawI5.VdConstDimType.vdLinearDimension || dimToDivide.dimType == VDrawI5.VdConstDimType.vdAlignedDimension)
            {
                dir = new BELSAZO.Common.Geometry2D.Vector2D(p1, p2);
                dirN = dir.RotateL90;//垂直方向
                AA = new BELSAZO.Common.Geometry2D.Line2D(p1, dirN.Normalize());
                AB = new BELSAZO.Common.Geometry2D.Line2D(p2, dirN.Normalize());
                MD = new BELSAZO.Common.Geometry2D.Line2D(pd, dir.Normalize());
                // Example: p1 (0,0), p2 (100,0) and pd (50,20) give perpendiculars x=0 and x=100,
                // which cross the line y=20 at (0,20) and (100,20).
                BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineLine(AA, MD, ref pa0);
                BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineLine(AB, MD, ref pb0);
                e1p = (double[])pa0;
                e2p = (double[])pb0;
            }
            else
            {
                //由旋转角得到标注方向
                dir = BELSAZO.Common.Geometry2D.Vector2D.GetVector(dimToDivide.Rotation);
                //垂直方向
                dirN = dir.RotateL90;
                //扩展线1
                AA = new BELSAZO.Common.Geometry2D.Line2D(p1, dirN.Normalize());
                //扩展线2
                AB = new BELSAZO.Common.Geometry2D.Line2D(p2, dirN.Normalize());
                //标注线 
                MD = new BELSAZO.Common.Geometry2D.Line2D(pd, dir.Normalize());
                //输出交点
                BELSAZO.Common.Geometry2D.Point2D pa = new BELSAZO.Common.Geometry2D.Point2D(), pb = new BELSAZO.Common.Geometry2D.Point2D();
                BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineLine(AA, MD, ref pa);
                BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineLine(AB, MD, ref pb);
                e1p = (double[])pa;
                e2p = (double[])pb;
            }

            //比较一下距离近的排在前面
            double[] p1start, p2end;
            // The end that geomDistance rates nearer to eid becomes p1start, which is passed to
            // GetLine and is also the origin of a typed distance.
            double q1 = axvdpro.Utility.geomDistance(eid, e1p);
            double q2 = axvdpro.Utility.geomDistance(eid, e2p);
            if (q1 > q2)
            {
                p1start = e2p;
                p2end = e1p;
            }
            else
            {
                p1start = e1p;
                p2end = e2p;
            }


            //开始提示输入正式的等分点
            this.axvdpro.Prompt(AbstractCmd.stringParserService.Parse("Input divide point / (n)"));
            this.cmdState = CmdDimDivide_State.WaitInputDividePoint;
            inputState = CmdDimDivide.InputState_WaitDividePoint;
            nStep = 2;
            // GetLine returns a point array only when a point is picked. When InputDispose sends
            // Esc after "n" or a number, it returns something else, and the switch below reads
            // cmdState to see why.
            object vPos = axvdpro.Utility.GetLine(p1start);
            double[] pt1 = vPos as double[];
            if (pt1 != null)
            {
                // A picked point gives a single cut, so the dimension becomes two.
                dividePoint = new BELSAZO.Common.Geometry2D.Point2D[] { (BELSAZO.Common.Geometry2D.Point2D)pt1 };
            }
            else
            {
                switch (cmdState)
                {
                    case (CmdDimDivide_State.WaitInputDivideNum):
                        // Starting at 2 keeps the notice from showing on the first prompt; it only
                        // appears after a count of 1 or less.
                        int num = 2;
                        do
                        {
                            if (num <= 1) Notice("notice.continue-divide num should >1");
                            this.axvdpro.Prompt(AbstractCmd.stringParserService.Parse("Input seg num"));
                            // GetInt returning false ends the command with a cancel notice.
                            if (axvdpro.Utility.GetInt(ref num) == false)
                            {
                                Notice("notice.cancel-Invalid num");
                                return false;
                            }

                        } while (num <= 1);
                        //当等分数合法，将标准进行等分
                        cmdState = CmdDimDivide_State.InputedN;
                        // num segments need num-1 inner points, spaced evenly from p1 toward p2.
                        // Example: a p1-p2 length of 900 and num 3 give l1 300, with points at 300
                        // and 600 from p1.
                        dividePoint = new BELSAZO.Common.Geometry2D.Point2D[num - 1];
                        dir = new BELSAZO.Common.Geometry2D.Vector2D(p1, p2);
                        double l1 = dir.AbsoluteValue / num;
                        for (int i = 0; i < dividePoint.Length; i++)
                        {
                            BELSAZO.Common.Geometry2D.Point2D pNew = p1 + dir.Normalize() * l1 * (double)(i + 1);
                            dividePoint[i] = pNew;
                        }
                        break;
                    case (CmdDimDivide_State.InputedDistance):
                        // The distance is measured from p1start toward p2end along the dimension
                        // line. A perpendicular through that point is then crossed with the line
                        // built from p1 and p2 to place the cut between the definition points.
                        // Example: a distance of 250 puts p3 250 units from p1start.
                        BELSAZO.Common.Geometry2D.Vector2D v = new BELSAZO.Common.Geometry2D.Vector2D((BELSAZO.Common.Geometry2D.Point2D)p1start, (BELSAZO.Common.Geometry2D.Point2D)p2end);
                        BELSAZO.Common.Geometry2D.Point2D p3 = (BELSAZO.Common.Geometry2D.Point2D)p1start + v.Normalize() * distance;
                        BELSAZO.Common.Geometry2D.Line2D line1 = new BELSAZO.Common.Geometry2D.Line2D(p1, p2);
                        BELSAZO.Common.Geometry2D.Line2D line2 = new BELSAZO.Common.Geometry2D.Line2D(p3, v.RotateL90.Normalize());
                        BELSAZO.Common.Geometry2D.Point2D pResult = new BELSAZO.Common.Geometry2D.Point2D();
                        int n = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineLine(line1, line2, ref pResult);
                        // Any result other than exactly one crossing ends the command without a
                        // notice.
                        if (n == 1)
                        {
                            dividePoint = new BELSAZO.Common.Geometry2D.Point2D[] { pResult };
                        }
                        else return false;
                        break;
                    // Reached when GetLine returned no point and InputDispose set neither usable
                    // state.
                    default:
                        Notice("notice.cancel-fail to input valid division point");
                        return false;
                }
            }
            //--------------------------进行等分
            if (this.DivideDim(dimToDivide, dividePoint))
            {
                this.Notice("notice.success"); // 输出成功提示信息
                return true;
            }
            else
            {
                this.Notice("notice.fail");
                return false;

            }
        }
        /// <summary>
        /// 主要方法 将指定标注按照给定的位置 进行等分
        /// </summary>        
        /// <param name="newPoints">(输入)等分点列表</param>
        /// <returns>是否成功。如果成功，则原有标注被删除。</returns>
        private bool DivideDim(VDrawI5.vdDimension dim, BELSAZO.Common.Geometry2D.Point2D[] newPoints)
        {
            // Accepts the three types Execute can pick, plus angular; any other type returns false
            // with nothing changed.
            if (dim.dimType != VDrawI5.VdConstDimType.vdLinearDimension &&
                dim.dimType != VDrawI5.VdConstDimType.vdRotatedDimension &&
                dim.dimType != VDrawI5.VdConstDimType.vdAlignedDimension &&
                dim.dimType != VDrawI5.VdConstDimType.vdAngularDimension)
            {
                return false;
            }
            // With no divide points there is nothing to split, so nothing is changed.
            if (newPoints == null || newPoints.Length == 0)
            {
                return false;
            }
            //1.插入标注点
            BELSAZO.Common.Geometry2D.Point2D p0 = (BELSAZO.Common.Geometry2D.Point2D)(double[])dim.DefPoint1;
            BELSAZO.Common.Geometry2D.Point2D p1 = (BELSAZO.Common.Geometry2D.Point2D)(double[])dim.DefPoint2;
            //获取标注方向
            BELSAZO.Common.Geometry2D.Vector2D dimDir;
            // Rotated and angular dimensions sort along their Rotation direction and use the
            // points as given. The others use the p0-p1 direction, and each point is first moved
            // onto the line through p0 along it so the new definition points stay on that line.
            if (dim.dimType == VDrawI5.VdConstDimType.vdRotatedDimension || dim.dimType == VDrawI5.VdConstDimType.vdAngularDimension)
            {
                dimDir = BELSAZO.Common.Geometry2D.Vector2D.GetVector(dim.Rotation);
            }
            else
            {
                dimDir = new BELSAZO.Common.Geometry2D.Vector2D(p0, p1);
                BELSAZO.Common.Geometry2D.Line2D lineDim = new BELSAZO.Common.Geometry2D.Line2D(p0, dimDir.Normalize());
                //避免新点不在线上造成计算误差
                for (int i = 0; i < newPoints.Length; i++)
                {
                    newPoints[i]=BELSAZO.Common.Geometry2D.GeometryEngine2D.Point2Line(newPoints[i], lineDim);
                }
            }
            // The list holds the divide points plus both original definition points, sorted along
            // dimDir so that neighbouring entries bound one new dimension. Example: two divide
            // points give four entries and three new dimensions.
            BELSAZO.Common.Types.Point2D_List ptl = new BELSAZO.Common.Types.Point2D_List(newPoints);
            ptl.Add(p0);
            ptl.Add(p1);
            ptl.SortDir(dimDir);
           
            // A slot whose copy AddItem rejects stays null.
            VDrawI5.vdDimension[] newDimlist = new VDrawI5.vdDimension[ptl.Count - 1];
            bool succ = true;
            for (int i = 0; i < newDimlist.Length; i++)
            {
                // Each piece is a copy of the original that is added to the document before its
                // definition points and text are set.
                VDrawI5.vdDimension newDim = (VDrawI5.vdDimension)dim.Copy();
                if (axvdpro.ActiveDocument.Entities.AddItem((VDrawI5.vdFigure)newDim))
                {
                    newDim.DefPoint1 = (double[])ptl[i];
                    newDim.DefPoint2 = (double[])ptl[i + 1];
                    //这里可以根据DimLength直接计算残生新标注
                    int l1 = (int)(AntiScale(newDim.DimLength) + 0.005);
                    newDim.dimText = l1.ToString();
                    newDim.Update();
                    newDim.Invalidate();
                    newDimlist[i] = newDim;
                }
                else
                    succ = false;
            }
            // When every copy was added, the original is erased. When any AddItem failed, the
            // pieces created in this call are erased and the original stays.
            if (succ == true)
            {
                //将原有标注删除
                axvdpro.CommandAction.CmdErase(dim);
                axvdpro.Redraw();
                return true;
            }
            else
            {
                //如果失败 则将删除新生成的 标注
                for (int i = 0; i < newDimlist.Length; i++)
                {
                    axvdpro.CommandAction.CmdErase(newDimlist[i]);
                }
                axvdpro.Redraw();
                return false;
            }
        }
        /// <summary>
        /// Handles text typed while Execute waits. At the divide-point prompt, "n" in any case
        /// switches to segment-count input, and a number that does not match the Position pattern
        /// is taken as a distance. Both send Esc so the pending GetLine returns without a point.
        /// Text matching neither pattern gets a notice and is not posted.
        /// </summary>
        public override void InputDispose(string strIn)
        {
            string patternName = "Position";
            switch (cmdState)
            {
                case (CmdDimDivide_State.WaitInputDividePoint):
                    if (strIn.ToLower() == "n")
                    {
                        this.inputState = CmdDimDivide.InputState_n;
                        nStep = 4;
                        cmdState = CmdDimDivide_State.WaitInputDivideNum;
                        BELSAZO.CAD.Gui.CmdMgr.Instance.DefaultVDrawCmd("Esc");
                    }
                    else
                    {
                        patternName = "Position";
                        // Position is tried first, so text that matches a point is left for
                        // GetLine and is not read as a distance.
                        int n = CheckRegEx(strIn, patternName);
                        if (n < 1)
                        {
                            patternName = "Double";
                            int l1 = CheckRegEx(strIn, patternName);
                            if (l1 < 1)
                            {
                                Notice("notice.continue-Invalid division point/distance");
                                return;
                            }
                            else
                            {
                                distance = double.Parse(strIn);
                                cmdState = CmdDimDivide_State.InputedDistance;
                                BELSAZO.CAD.Gui.CmdMgr.Instance.DefaultVDrawCmd("Esc");
                                //输入了距离信息
                            }

                        }
                    }
                    break;
                default:
                    break;
            }
            // Runs for every input that was not rejected, including "n" and distances after Esc
            // was sent.
            axvdpro.PostCommandString(strIn);
        }
        /// <summary>
        /// 将提示标准化，然后再进行输出
        /// </summary>
        /// <param name="str">需要输出的提示</param>
        private void Notice(string str)
        {
            // ConvertPrompt returns an empty string for a key it does not know, so an unknown key
            // prints only a newline.
            str = this.ConvertPrompt(str);
            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(str + "\n");
        }
        public override string ConvertPrompt(string strPrompt)
        {
            string str = string.Empty;
            // Each case maps a key used by this command to the resource entry of the same name
            // under CMD.Prompt.CmdDimDivide; unknown keys keep the empty string.
            switch (strPrompt)
            {
                case "Pick a Rotated dim or Aligned dim":
                    str = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimDivide.Pick a Rotated dim or Aligned dim}");
                    break;
                case "Input divide point / (n)":
                    str = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimDivide.Input divide point / (n)}");
                    break;
                case "Input seg num":
                    str = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimDivide.Input seg num}");
                    break;
                case "notice.cancel-fail to pick dim":
                    str = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimDivide.notice.cancel-fail to pick dim}");
                    break;
                case "notice.nonLinear dim,continue pick dim":
                    str = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimDivide.notice.nonLinear dim,continue pick dim}");
                    break;
                case "notice.cancel-fail to input valid division point":
                    str = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimDivide.notice.cancel-fail to input valid division point}");
                    break;
                case "notice.continue-divide num should >1":
                    str = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimDivide.notice.continue-divide num should >1}");
                    break;
                case "notice.cancel-Invalid num":
                    str = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimDivide.notice.cancel-Invalid num}");
                    break;
                case "notice.continue-Invalid division point/distance":
                    str = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimDivide.notice.continue-Invalid division point/distance}");
                    break;
                case "notice.success":
                    str = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimDivide.notice.success}");
                    break;
                case "notice.fail":
                    str = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimDivide.notice.fail}");
                    break;
            }
            return str;
        }



    }

}
