/*
 * Builds pairs of wall lines along axis lines and axis arcs that the user encloses with a crossing
 * window, repeating until the user stops picking points. PreExecute creates a named selection set
 * and hooks the dialog's abort event, and Initialize takes both down again, so the two must run in
 * pairs around Execute. Each pass of Execute collects the axes, and GetWallAxis trims each axis to
 * the span between its first and last crossing with the other axes inside the window.
 * DrawWallByAxis then adds the two wall faces, and the new lines are passed on to the beam, wall
 * and column crossing step.
 */
using System;
using BELSAZO.DrawLib;
using BELSAZO.CAD.Gui.Wall;
using BELSAZO.CAD.Property;

using BELSAZO.Common.Geometry2D;
using VDrawI5;
using System.Collections;
using BELSAZO.Common.Types;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 墙同轴线命令。
    /// </summary>
    class CmdWallByAxis:AbstractBeamColumnWallCross
    {
        /// <summary>
        /// Width from the dialog, re-read on every pass of Execute and then scaled by InitialScale
        /// before drawing.
        /// </summary>
        double WallWidth;
        /// <summary>
        /// Copied from the dialog on each pass of Execute, together with IsRealLine.
        /// </summary>
        bool IsRC;
        bool IsRealLine;
        WallByAxisDlg addwallbyaxis;        

        /// <summary>
        /// Named selection set "SELECT_AXIS", added to the document in PreExecute and removed from
        /// it in Initialize; it holds only axis figures after the filter in Execute.
        /// </summary>
        private vdSelection SelectAxis;

        /// <summary>
        /// The dialog is built once per command object and reused on every run, with the workbench
        /// form as its owner.
        /// </summary>
        public CmdWallByAxis()
        {
            //CmdID命令ID号
            this.strID = "ZHXBQ";
            this.addwallbyaxis = new WallByAxisDlg(AbstractCmd.stringParserService);
            this.addwallbyaxis.Owner = (System.Windows.Forms.Form)MAF.AbstractGUI.WorkbenchSingleton.Workbench;
        }

        /// <summary>
        /// Raised by the dialog's abort event, and cancels the drawing control's pending command
        /// action.
        /// </summary>
        void addwallbyaxis_eventAbort(object sender, EventArgs e)
        {
            axvdpro.CommandAction.Cancel();
        }

        /// <summary>
        /// 初始化尺寸
        /// </summary>
        private void InitialScale()
        {            
            // Safe to call once per pass only because WallWidth has just been reloaded from the
            // dialog; a second call on the same value would apply the scale twice.
            WallWidth = ApplyScale((double)WallWidth);
        }
        /// <summary>
        /// 命令执行预处理。
        /// </summary>
        /// <returns></returns>
        public override bool PreExecute()
        {
            // When the base check fails, nothing is subscribed and no selection set is created.
            if (!base.PreExecute())
                return false;

            this.addwallbyaxis.InitializeLanguage("WallByAxis");

            // The handle is kept in a field so that Initialize can empty and remove this exact
            // set.
            SelectAxis = axvdpro.ActiveDocument.Selections.Add("SELECT_AXIS");

            // Every PreExecute adds one handler and every Initialize removes one, so the two calls
            // must stay paired or the abort handler would fire several times.
            addwallbyaxis.eventAbort+=new WallByAxisDlg.AbortEventHandler(addwallbyaxis_eventAbort);
            return true;
        }

        /// <summary>
        /// 命令被中止后需恢复的变量。
        /// </summary>
        public override void Initialize()
        {
            //由于退出设计“退出命令”语句，选择集被自动清除，也就没有执行“删除选择集”的语句，
            //需要保证该语句清除选择集
            SelectAxis.RemoveAll();
            // Removes the set added in PreExecute, so a rerun of the command does not leave a
            // second "SELECT_AXIS" set behind.
            axvdpro.ActiveDocument.Selections.RemoveItem(SelectAxis);

            // A new delegate built for the same target and method compares equal, so this removes
            // the handler added in PreExecute.
            this.addwallbyaxis.eventAbort -= new WallByAxisDlg.AbortEventHandler(addwallbyaxis_eventAbort);
            addwallbyaxis.Hide();
            base.Initialize();
        }
        /// <summary>
        /// 命令执行。
        /// </summary>
        /// <returns>命令失败则返回False;否则返回True。</returns>
        public override bool Execute()
        {
            object fPnt1 = null;
            object fPnt2 = null;

            // The dialog stays visible for the whole loop, so the width and options can be changed
            // between windows and take effect on the next pass.
            addwallbyaxis.Show();

            // Each pass handles one window; the loop ends when either pick returns null, and it
            // returns false at once when AfterWaitInput reports that the command was aborted.
            do
            {
                //
                // 5-1   点取完整的轴线(直墙，弧墙所在直线等）
                //

                nStep = 0;

                fPnt1 = null;
                fPnt2 = null;

                //提示“选择完整的轴线[直线或弧段(整体)]:"
                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                // nStep is advanced after each prompt so that AfterWaitInput and GetPrompt see
                // which input is awaited.
                nStep = 1;
                //请用户在绘图区选取所有的轴线

                fPnt1 = axvdpro.Utility.GetPoint();
                if (AfterWaitInput())
                    return false;
                if (fPnt1 == null)
                {
                    this.addwallbyaxis.Hide();
                    break;
                }

                //提示“选择完整的轴线[直线或弧段(整体)]:"
                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                nStep = 2;

                // GetCorner rubber-bands from fPnt1, so the second pick gives the opposite corner
                // of the selection window.
                fPnt2 = axvdpro.Utility.GetCorner(fPnt1);
                if (AfterWaitInput())
                    return false;
                if (fPnt2 == null)
                {
                    this.addwallbyaxis.Hide();
                    break;
                }

                // Width and height may be negative when the corner lies left of or below the first
                // pick; the rectangle is only used for its bounding box in WhichInRange.
                double rectWidth = ((double[])fPnt2)[0] - ((double[])fPnt1)[0];
                double rectHeight = ((double[])fPnt2)[1] - ((double[])fPnt1)[1];

                vdRect selRect = (vdRect)axvdpro.CreateInstance(VdConstObjectType.VdConstObjRectangle);
                selRect.InsertionPoint = fPnt1;
                selRect.Width = rectWidth;
                selRect.Height = rectHeight;

                SelectAxis.RemoveAll();
                // "C" is passed as the selection mode together with the two corners; the set is
                // emptied first so axes from the previous window are not kept.
                SelectAxis.Select("C", fPnt1, fPnt2);
                // Keeps only axis lines and axis arcs, so crossings are looked for only between
                // axes. Items are removed while the selection is walked from its last item.
                for (int selIndex = SelectAxis.Count - 1; selIndex >= 0; selIndex--)
                {
                    vdFigure curFigure = SelectAxis[selIndex];
                    if (!IsAxisArc(curFigure) && !IsAxisLine(curFigure))
                    {
                        SelectAxis.RemoveItem(curFigure);
                    }
                }

                // SubDivide is false, so each axis gives at most one trimmed figure that spans
                // from its first to its last crossing inside the window.
                ArrayList arAxisLines = GetWallAxis(SelectAxis, selRect, false);//得到被范围剪取得到的Graph

                // Read after the axes are trimmed and before drawing, so the values in the dialog
                // at the moment of each window are the ones used.
                WallWidth = addwallbyaxis.WallWidth;
                IsRC = addwallbyaxis.IsRC;
                IsRealLine = addwallbyaxis.IsRealLine;

                //初始化宽度尺寸
                InitialScale();

                //设置绘图层
                Settings.Instance.InitializeLayer(LayerEnum.WALL, DrawArea);
                // GetWallAxis switched the active layer to the axis layer, so the wall layer has
                // to be set again on each pass before any wall line is added.
                DrawArea.SetActiveLayer2("墙");

                ArrayList listGraph=new ArrayList();
                
                //绘制墙体
                DrawWallByAxis(arAxisLines, WallWidth, 0, ref listGraph);

                //设置梁柱相交的交点
                ExcuteBeamWallColumnCross(listGraph);

            } while(fPnt2!=null && fPnt1!=null);

            addwallbyaxis.Hide();

            return true;
        }

        /// <summary>
        /// 根据命令动作序号，动态生成命令提示。
        /// </summary>
        /// <param name="nStepNo">当前命令步骤编号。</param>
        /// <returns>命令提示。</returns>
        protected override string GetPrompt(int nStepNo)
        {
            // Steps other than 0 and 1 get an empty prompt; Execute only asks for steps 0 and 1.
            string strPiece = string.Empty;
            switch (nStepNo)
            {
                case 0:
                    strPiece = stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}");
                    break;
                case 1:
                    strPiece = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
            }
            return strPiece;
        }
        

        /// <summary>
        /// 根据轴线及宽度绘制墙
        /// </summary>
        /// <param name="WallAxises"></param>
        /// <param name="WallWidth"></param>
        /// <param name="Eccent"></param>
        private bool DrawWallByAxis(ArrayList WallAxises,double WallWidth,double Eccent,ref ArrayList listGraph)
        {
            bool isSucess = true;
            // Keeps drawing after a failure, but once isSucess is false the && skips the call for
            // every later axis.
            for (int i = 0; i < WallAxises.Count; i++)
            {
                //绘制直墙
                isSucess = isSucess && DrawWallByAxis((vdFigure)WallAxises[i],WallWidth,Eccent,ref listGraph);
            }
            return isSucess;
        }

        /// <summary>
        /// 根据轴线及宽度绘制墙
        /// </summary>
        /// <param name="Axis"></param>
        /// <param name="WallWidth"></param>
        /// <param name="Eccent"></param>
        private bool DrawWallByAxis(vdFigure Axis, double WallWidth,double Eccent,ref ArrayList listGraph)
        {
            // An axis that is neither a vdLine nor a vdArc draws nothing and still returns true.
            vdLine curLine = Axis as vdLine;
            vdArc curArc = Axis as vdArc;

            if (curLine != null)//绘制直线墙
            {
                Point2D sttPnt = new Point2D(((double[])curLine.StartPoint)[0],((double[])curLine.StartPoint)[1]);
                Point2D endPnt = new Point2D(((double[])curLine.EndPoint)[0], ((double[])curLine.EndPoint)[1]);
                // Both endpoints are moved by the same distance, so the face stays parallel to the
                // axis; the ref points now hold the shifted position for the next call.
                GeometryEngine2D.LineOffset(ref sttPnt,ref endPnt,(WallWidth / 2+Eccent), (WallWidth / 2+Eccent));//立好的墙左移动WallWidth/2
                double[] offsetStart=new double[3];
                double[] offsetEnd=new double[3];
                offsetStart[0] = sttPnt.x;
                offsetStart[1] = sttPnt.y;
                offsetStart[2]= 0;
                offsetEnd[0] =endPnt.x;
                offsetEnd[1] = endPnt.y;
                offsetEnd[2] = 0;

                // The coordinate arrays are reused for the second line, which is safe only if
                // AddLine takes the values at the time of the call.
                vdLine offsetLine1 = axvdpro.ActiveDocument.Entities.AddLine(offsetStart, offsetEnd);
                offsetLine1.Invalidate();
                listGraph.Add(offsetLine1);

                // Starts from the already shifted points, so moving back by the full width lands
                // on the other side; for width 200 and Eccent 0, the first call moves the points
                // +100, this one -200, leaving the faces at +100 and -100 from the axis.
                GeometryEngine2D.LineOffset(ref sttPnt, ref endPnt, -WallWidth, -WallWidth);//得到原墙体右侧一面
                offsetStart[0] = sttPnt.x;
                offsetStart[1] = sttPnt.y;
                offsetStart[2] = 0;
                offsetEnd[0] = endPnt.x;
                offsetEnd[1] = endPnt.y;
                offsetEnd[2] = 0;

                vdLine offsetLine2 = axvdpro.ActiveDocument.Entities.AddLine(offsetStart, offsetEnd);
                offsetLine2.Invalidate();
                listGraph.Add(offsetLine2);
                //绘制了一对墙线
            }
            else if (curArc != null)//绘制弧线墙
            {
                // The two arcs share the axis arc's centre and angles and differ only in radius;
                // for radius 5000 and width 200 they get radii 4900 and 5100, and Eccent adds to
                // both. These arcs are not put in listGraph.
                axvdpro.ActiveDocument.Entities.AddArc(curArc.CenterPoint, curArc.Radius - WallWidth / 2+Eccent, curArc.StartAngle, curArc.EndAngle).Invalidate();
                axvdpro.ActiveDocument.Entities.AddArc(curArc.CenterPoint, curArc.Radius + WallWidth / 2+Eccent, curArc.StartAngle, curArc.EndAngle).Invalidate();
            }
            return true;
        }
       
        /// <summary>
        /// 确定轴线周围是否有墙体
        /// </summary>
        /// <param name="Axis"></param>
        /// <param name="Distance"></param>
        /// <returns></returns>
        private bool HaveWallAroundAxis(vdFigure Axis, double Distance)
        {
            // Returns true for any axis and distance; neither parameter is read.
            return true;
        }
        /// <summary>
        /// 根据根据所划出的范围以及所有的轴线得到绘制出的墙体
        /// </summary>
        /// <param name="SelAxis"></param>
        /// <param name="Range"></param>
        /// <param name="SubDivide"></param>
        /// <returns></returns>
        private ArrayList GetWallAxis(vdSelection SelAxis, vdRect Range, bool SubDivide)
        {
            ArrayList listGraph = new ArrayList();
            // Makes the axis layer active while trimming; Execute sets the wall layer again
            // afterwards.
            Settings.Instance.InitializeLayer(LayerEnum.AXIS1, DrawArea);
            DrawArea.SetActiveLayer2("轴线");
            //查询轴线交点
            for (int i = 0; i < SelAxis.Count; i++)
            {
                Point2D_List crossNodeByAxis = SearchAxisCrossNodeByAxis(SelAxis[i], SelAxis);
                // Only crossings inside the window's bounding box count, so an axis that runs out
                // of the window is cut at the last crossing still inside it.
                crossNodeByAxis = WhichInRange(crossNodeByAxis, Range);

                vdLine curLine = SelAxis[i] as vdLine;
                vdArc curArc = SelAxis[i] as vdArc;

                if (curLine != null){
                    // A straight axis with fewer than two crossings inside the window adds nothing
                    // to the result.
                    if (crossNodeByAxis.Count >= 2)
                    {
                        //如果要进行子分段则一次添加每对的连线
                        if (SubDivide)
                        {
                            // With crossings at x = 0, 3000 and 6000, this gives two pieces, 0 to
                            // 3000 and 3000 to 6000; without subdividing, one piece from 0 to 6000
                            // is made.
                            for (int k = 0; k < crossNodeByAxis.Count - 1; k++)
                            {
                                double[] stPt = new double[2];
                                double[] ePt = new double[2];
                                stPt[0] = crossNodeByAxis[k].x;
                                stPt[1] = crossNodeByAxis[k].y;
                                ePt[0] = crossNodeByAxis[k + 1].x;
                                ePt[1] = crossNodeByAxis[k + 1].y;

                                vdLine line = (vdLine)axvdpro.CreateInstance(VdConstObjectType.VdConstObjLine);
                                line.StartPoint = stPt;
                                line.EndPoint = ePt;
                                listGraph.Add((vdFigure)line);
                            }
                        }
                        else
                        {
                            //如果只是简单的对轴线裁剪则提取靠近起点和终点的交点绘制一条线

                            double[] stPt = new double[2];
                            double[] ePt = new double[2];

                            // The crossings are sorted along the axis from its start to its end,
                            // so the first and last entries are the crossings nearest each end.
                            stPt[0] = crossNodeByAxis[0].x;
                            stPt[1] = crossNodeByAxis[0].y;

                            ePt[0] = crossNodeByAxis[crossNodeByAxis.Count - 1].x;
                            ePt[1] = crossNodeByAxis[crossNodeByAxis.Count - 1].y;

                            // Made with CreateInstance and not added to the document's entities;
                            // it serves only as a trimmed axis for drawing the walls.
                            vdLine line = (vdLine)axvdpro.CreateInstance(VdConstObjectType.VdConstObjLine);
                            line.StartPoint = stPt;
                            line.EndPoint = ePt;
                            listGraph.Add((vdFigure)line);
                        }
                    }
                } //轴线裁剪算法完成 
                else if (curArc != null && crossNodeByAxis.Count>=2)
                {
                    //重排弧线交点
                    if (SubDivide)
                    {
                        for (int j = 0; j < crossNodeByAxis.Count - 1; j++)
                        {
                            // The direction comes from the sign of EndAngle minus StartAngle for
                            // each piece between consecutive crossings.
                            bool isAntiClock = curArc.EndAngle - curArc.StartAngle > 0 ? true : false;

                            Point2D curCenter = new Point2D(((double[])curArc.CenterPoint)[0], ((double[])curArc.CenterPoint)[1]);
                            Arc2D curArc2D = new Arc2D(crossNodeByAxis[j], crossNodeByAxis[j + 1], curCenter, isAntiClock);
                            vdArc geoArc = (vdArc)axvdpro.CreateInstance(VdConstObjectType.VdConstObjArc);

                            // Centre and radius come from the original axis arc; only the angles
                            // are taken from the span between the two crossings.
                            geoArc.CenterPoint = curArc.CenterPoint;
                            geoArc.Radius = curArc.Radius;
                            geoArc.StartAngle = curArc2D.StartAng;
                            geoArc.EndAngle = curArc2D.StartAng + curArc2D.SweepAng;
                            listGraph.Add((vdFigure)geoArc);
                        }                       
                        
                    }
                    else
                    {
                        // The axis arc always runs anticlockwise from StartAngle to EndAngle.
                        bool isAntiClock = true;

                        Point2D curCenter = new Point2D(((double[])curArc.CenterPoint)[0], ((double[])curArc.CenterPoint)[1]);
                        // The first and last crossings come out in order of angle from the arc's
                        // start, so this span covers every crossing kept on the arc.
                        Arc2D curArc2D = new Arc2D(crossNodeByAxis[0], crossNodeByAxis[crossNodeByAxis.Count-1], curCenter, isAntiClock);
                        vdArc geoArc = (vdArc)axvdpro.CreateInstance(VdConstObjectType.VdConstObjArc);
                        geoArc.CenterPoint = curArc.CenterPoint;
                        geoArc.Radius = curArc.Radius;
                        geoArc.StartAngle = curArc2D.StartAng;
                        // EndAngle is stored as start plus sweep, so it can go past 2π, for
                        // example 3π/2 plus π.
                        geoArc.EndAngle = curArc2D.StartAng + curArc2D.SweepAng;

                        listGraph.Add((vdFigure)geoArc);
                    }
                }
            }

            return listGraph;
        }
        
        /// <summary>
        /// Collects the crossing points of one axis with every other figure in the set and returns
        /// them ordered along the axis, from start to end for a line and by angle from the arc's
        /// start for an arc.
        /// </summary>
        private Point2D_List SearchAxisCrossNodeByAxis(vdFigure SearchRope, vdSelection OtherAxis)//搜寻绳子图元和另外一根绳子图元相交的交点
        {
            Point2D_List crossPoint = new Point2D_List();
            crossPoint.Clear();
            vdFigure curAxis;

            Point2D pt0=Point2D.ZERO;
            Point2D pt1=Point2D.ZERO;

            vdLine curLine = SearchRope as vdLine;
            vdArc curArc = SearchRope as vdArc;

            if (curLine != null)
            {
                if (OtherAxis.Count != 0)
                {
                    Point2D LinePt0 = new Point2D(((double[])curLine.StartPoint)[0], ((double[])curLine.StartPoint)[1]);
                    Point2D LinePt1 = new Point2D(((double[])curLine.EndPoint)[0], ((double[])curLine.EndPoint)[1]);
                    // The selection is walked with its Start/Next cursor exactly Count times, and
                    // the figure being searched is skipped by comparing IDs.
                    curAxis = OtherAxis.Start;

                    for (int i = 1; i <= OtherAxis.Count; i++)
                    {
                        if (curAxis is vdLine && curAxis.ID != curLine.ID)
                        {
                            vdLine curOther = (vdLine)curAxis;
                            Point2D OhterLinePt0 = new Point2D(((double[])curOther.StartPoint)[0], ((double[])curOther.StartPoint)[1]);
                            Point2D OhterLinePt1 = new Point2D(((double[])curOther.EndPoint)[0], ((double[])curOther.EndPoint)[1]);


                            // Only a return value of 1 is taken as a crossing; pt0 is overwritten
                            // by each call, so it is added at once.
                            if (1 == GeometryEngine2D.CrossSegSeg(LinePt0, LinePt1, OhterLinePt0, OhterLinePt1,ref pt0))
                            {

                                crossPoint.Add(pt0);

                            }
                        }

                        else if (curAxis is vdArc && curAxis.ID != curLine.ID)
                        {
                            vdArc curOtherArc = (vdArc)curAxis;
                            Arc2D curArc2D = new Arc2D();
                            curArc2D.Center = new Point2D(((double[])curOtherArc.CenterPoint)[0], ((double[])curOtherArc.CenterPoint)[1]);
                            curArc2D.Radius=curOtherArc.Radius;
                            curArc2D.StartAng=curOtherArc.StartAngle;
                            // The sweep is kept positive: from StartAngle 3π/2 to EndAngle π/2 the
                            // difference is -π, and adding 2π gives a sweep of π.
                            double sweepAng=curOtherArc.EndAngle - curOtherArc.StartAngle;
                            if(curOtherArc.EndAngle< curOtherArc.StartAngle)
                            {
                                sweepAng+=Math.PI*2;
                            }
                            curArc2D.SweepAng = sweepAng;
                            
                            // The return value is the number of crossings found; zero adds
                            // nothing, and two adds both pt0 and pt1.
                            int crossCount = GeometryEngine2D.CrossSegArc(LinePt0, LinePt1, curArc2D, ref pt0, ref pt1);
                            if (1 == crossCount)
                            {
                                crossPoint.Add(pt0);
                            }
                            else if (2 == crossCount)
                            {
                                crossPoint.Add(pt0);
                                crossPoint.Add(pt1);
                                
                            }
                        }

                        curAxis = OtherAxis.Next;
                    }
                    // Sorting along the vector from the line's start to its end lets GetWallAxis
                    // read the first and last entries as the ends of the trimmed axis.
                    crossPoint.SortDir(new Vector2D(LinePt0, LinePt1));
                }

            }
            else if (curArc != null)
            {
                if (OtherAxis.Count != 0)
                {
                    Arc2D curArc2D = new Arc2D();
                    curArc2D.Center = new Point2D(((double[])curArc.CenterPoint)[0], ((double[])curArc.CenterPoint)[1]);
                    curArc2D.Radius = curArc.Radius;
                    curArc2D.StartAng = curArc.StartAngle;
                    // Uses the same sweep rule as for the other arcs, so this Arc2D and the ones
                    // compared with it are measured the same way.
                    double sweepAng = curArc.EndAngle - curArc.StartAngle;
                    if (curArc.EndAngle < curArc.StartAngle)
                    {
                        sweepAng += Math.PI * 2;
                    }
                    curArc2D.SweepAng = sweepAng;

                    curAxis = OtherAxis.Start;
                    for (int i = 1; i <= OtherAxis.Count; i++)
                    {
                        if (curAxis is vdLine && curAxis.ID != curArc.ID)
                        {
                            vdLine curOtherLine = (vdLine)curAxis;
                            Point2D OtherPoint1 = new Point2D(((double[])curOtherLine.StartPoint)[0], ((double[])curOtherLine.StartPoint)[1]);
                            Point2D OtherPoint2 = new Point2D(((double[])curOtherLine.EndPoint)[0], ((double[])curOtherLine.EndPoint)[1]);
                            int crossCount = GeometryEngine2D.CrossSegArc(OtherPoint1, OtherPoint2, curArc2D, ref pt0, ref pt1);
                            if (1 == crossCount)
                            {
                                crossPoint.Add(pt0);
                            }
                            else if (2 == crossCount)
                            {
                                crossPoint.Add(pt0);
                                crossPoint.Add(pt1);

                            }
                            
                        }
                        else if (curAxis is vdArc && curAxis.ID != curArc.ID)
                        {
                            vdArc curOtherArc = (vdArc)curAxis;
                            Arc2D curOtherArc2D = new Arc2D();
                            curOtherArc2D.Center = new Point2D(((double[])curOtherArc.CenterPoint)[0], ((double[])curOtherArc.CenterPoint)[1]);
                            curOtherArc2D.Radius = curOtherArc.Radius;
                            curOtherArc2D.StartAng = curOtherArc.StartAngle;
                            // Reuses the sweepAng variable; curArc2D already holds its own sweep,
                            // so overwriting the local has no effect on it.
                            sweepAng = curOtherArc.EndAngle - curOtherArc.StartAngle;
                            if (curOtherArc.EndAngle < curOtherArc.StartAngle)
                            {
                                sweepAng += Math.PI * 2;
                            }
                            curOtherArc2D.SweepAng = sweepAng;

                            int crossCount = GeometryEngine2D.CrossArcArc(curArc2D, curOtherArc2D, ref pt0, ref pt1);
                            if (1 == crossCount)
                            {
                                crossPoint.Add(pt0);
                            }
                            else if (2 == crossCount)
                            {
                                crossPoint.Add(pt0);
                                crossPoint.Add(pt1);
                            }
                            
                        }
                        curAxis = OtherAxis.Next;
                    }
                    // Replaces the list with an ordered copy that also drops any point Point2Arc
                    // does not place on the arc.
                    crossPoint = SortPoint2DListByArc(crossPoint, curArc2D);
                }
            }
            return crossPoint;
        }

        /// <summary>
        /// 按照弧线的方向来排序
        /// </summary>
        /// <param name="Pointlist"></param>
        /// <param name="Arc"></param>
        /// <returns></returns>
        private Point2D_List SortPoint2DListByArc(Point2D_List Pointlist, Arc2D Arc)
        {
            Point2D_List tmpPointList = new Point2D_List();
            tmpPointList.Clear();
            // Angles are measured from the direction of the arc's start point as seen from the
            // centre.
            Vector2D st=new Vector2D(Arc.Center,Arc.SttPoint);
            Vector2D ed = new Vector2D(Arc.Center, Arc.EndPoint);
            double dl = Math.Abs(ed.GetRad2PI - st.GetRad2PI);

            //当点坐标非常接近弧线起点或终点时，容易导致判断取点错误，取值为0.001
            double num = 0.001;

            tmpPointList.Clear();
            Point2D point = Point2D.ZERO;
            double u = 0;
            int i = 0;
            for (int j = 0; j <Pointlist.Count; j++)
            {
                // Only points for which Point2Arc returns 1 within the tolerance, and whose
                // returned code i lies from -2 to 2, are kept; all other points are left out of
                // the result.
                if (1 == GeometryEngine2D.Point2Arc(Pointlist[j], Arc, num, ref point, ref u, ref i))
                {
                    if (i >= -2 && i <= 2)
                    {
                        Vector2D pointVector = new Vector2D(Arc.Center,Pointlist[j]);
                        double curDl = AngleFromArcStart(pointVector, st);
                        // Insertion sort by angle from the start: the first kept point seeds the
                        // list, and each later one goes before the first entry with a larger angle
                        // or is appended.
                        if (tmpPointList.Count == 0)
                        {
                            tmpPointList.Add(Pointlist[j]);
                        }
                        else
                        {
                            int k = 0;
                            double lineVector;
                            do
                            {
                                Vector2D tempVector = new Vector2D(Arc.Center, tmpPointList[k]);
                                lineVector =AngleFromArcStart(tempVector, st);
                                Vector2D lVector = new Vector2D(Arc.Center, tmpPointList[tmpPointList.Count - 1]);
                                double finalVectorEnd = AngleFromArcStart(lVector, st);
                                // With the start at angle 0, entries at π/4 and π/2, and a new
                                // point at π/3, the walk moves past π/4 and inserts the point
                                // before π/2.
                                if (curDl < lineVector)
                                {

                                    tmpPointList.Insert(k, Pointlist[j]);
                                    break;
                                }
                                else if (curDl >= finalVectorEnd)
                                {
                                    tmpPointList.Add(Pointlist[j]);
                                    break;
                                }
                                k++;

                            } while (curDl > lineVector);

                        }
                    
                    }
                }
            }
            return tmpPointList;
        }

        /// <summary>
        /// 从弧线起点逆时针量到该向量的角度，范围为0到2π
        /// </summary>
        private double AngleFromArcStart(Vector2D Vector, Vector2D StartVector)
        {
            // Wrapped into the range 0 to 2π: with the start at 350° and the point at 10°, -340°
            // plus 360° gives 20°.
            double angle = Vector.GetRad2PI - StartVector.GetRad2PI;
            if (angle < 0)
            {
                angle += Math.PI * 2;
            }
            // A crossing on the arc's start point can come out a hair before the start; it
            // counts as the start itself, not as a full turn away.
            if (angle > Math.PI * 2 - 1e-6)
            {
                // The cut-off 1e-6 is far smaller than the 0.001 tolerance used in
                // SortPoint2DListByArc.
                angle = 0;
            }
            return angle;
        }
        
        /// <summary>
        /// 在范围内的点是
        /// </summary>
        /// <param name="PointList"></param>
        /// <param name="Range"></param>
        /// <returns></returns>
        private Point2D_List WhichInRange(Point2D_List PointList, vdRect Range)
        {
            Point2D_List inRangePoint = new Point2D_List();
            inRangePoint.Clear();

            // The box values are used as min x, min y, max x, max y, so the window works the same
            // whichever corner was picked first.
            double[] range = (double[])Range.GetBoundingBox();
            for (int i = 0; i < PointList.Count; i++)
            {
                // All four bounds are inclusive, so a crossing that lies exactly on the window
                // border is kept.
                if (PointList[i].x >= range[0])
                {
                    if (PointList[i].y >= range[1])
                    {
                        if (PointList[i].x <= range[2])
                        {
                            if (PointList[i].y <= range[3])
                            {
                                inRangePoint.Add(PointList[i]);
                            }
                        }
                    }
                }
            }

            return inRangePoint;
        }

        /// <summary>
        /// 将点集按照和弧线中心点所构成的角插入排序
        /// 把点集点以圆心为基点，按逆时针或者顺时针（或者反向）按Angle大小存储到参数表中
        /// </summary>
        /// <param name="Pointlist"></param>
        /// <param name="Center"></param>
        /// <param name="IsAnticlock"></param>
        /// <param name="IsNearCenter"></param>
        private void SortPoint2DListByAngle(Point2D_List Pointlist, Point2D Center,bool IsAnticlock,bool IsNearCenter)
        {            
            //插入排序
            Point2D temp;
            // Compares neighbours in passes and swaps them when IsFront is false, so after pass i
            // the last i+1 items are in place; the list is sorted in place.
            for (int i = 0; i < Pointlist.Count - 1; i++)
            {
                for (int j = 0; j < Pointlist.Count - i - 1; j++)
                {
                    // IsFront returns false for equal points or a point at the centre, so such
                    // pairs are swapped but stay in the same relative group.
                    if (!IsFront(Pointlist[j],Pointlist[j+1],Center,IsAnticlock,IsNearCenter))
                    {
                        temp = Pointlist[j];
                        Pointlist[j] = Pointlist[j + 1];
                        Pointlist[j + 1] = temp;

                    }
                
                }
            }

        }
       
        /// <summary>
        /// IsAntiClock  逆时针或者顺时针为true,false;IsNearCenter距中心点的近或者远为true，false;
        /// </summary>
        /// <param name="Point"></param>
        /// <param name="refPoint"></param>
        /// <param name="Center"></param>
        /// <param name="IsAntiClock"></param>
        /// <param name="IsNearCenter"></param>
        /// <returns></returns>
        private bool IsFront(Point2D Point,Point2D refPoint,Point2D Center,bool IsAntiClock,bool IsNearCenter)
        {
            // Returns false when either point is at the centre, since its angle would be
            // undefined, and also when the two points are equal.
            if (Point == Center||refPoint == Center||Point==refPoint)
            {
                return false;
            }
            bool isFront;
            Vector2D vectorPoint = new Vector2D(Center,Point);
            Vector2D vectorRefPoint = new Vector2D(Center,refPoint);

            if (IsAntiClock)
            {
                // Anticlockwise order puts the smaller angle first: points at 30° and 60° around
                // the centre give true for the 30° point against the 60° one.
                isFront = vectorPoint.GetRad2PI < vectorRefPoint.GetRad2PI;
                // Ties in angle are broken by distance from the centre, nearer first when
                // IsNearCenter is true and farther first otherwise.
                if (!isFront&&vectorPoint.GetRad2PI == vectorRefPoint.GetRad2PI)
                {
                    if (IsNearCenter)
                        isFront = vectorPoint.AbsoluteValue < vectorRefPoint.AbsoluteValue;
                    else
                        isFront = vectorPoint.AbsoluteValue > vectorRefPoint.AbsoluteValue;
                }
            }
            else
            {
                // Clockwise order puts the larger angle first, with the same tie rule on distance.
                isFront = vectorPoint.GetRad2PI > vectorRefPoint.GetRad2PI;
                if (!isFront && vectorPoint.GetRad2PI == vectorRefPoint.GetRad2PI)
                {
                    if (IsNearCenter)
                        isFront = vectorPoint.AbsoluteValue < vectorRefPoint.AbsoluteValue;
                    else
                        isFront = vectorPoint.AbsoluteValue > vectorRefPoint.AbsoluteValue;
                }
            }
            return isFront;
        }    
    }
}
