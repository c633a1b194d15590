/*
 * Runs an interactive command that draws a chain of wall segments, straight or arched, by picking
 * points along their axes in the drawing control. Execute shows a modeless parameter dialog and
 * then loops. It first asks for a start point. For each later segment it asks for the inputs of
 * the current figure and mode, builds a line or arc axis, appends the segment end to listPoint and
 * hands the walls on. Typed keywords reach InputDispose, which reads nStep (set by ConvertPrompt
 * from the prompt text) to switch between line and arc modes or flip the arc direction before
 * posting the text on. DrawDynamicDraft reads the same shared fields to preview the two wall edges
 * while the cursor moves.
 */
using System;
using System.Collections;
using Microsoft.Win32;
using System.Drawing;
using VDrawI5;
using AxVDrawLib5;
using BELSAZO.Common.Geometry2D;
using BELSAZO.DrawLib;
using BELSAZO.CAD.Gui;
using BELSAZO.CAD.Gui.Wall;
using BELSAZO.CAD.Property;
using BELSAZO.MAF.AddInSystem;
using BELSAZO.MAF.AbstractGUI;
using System.Windows.Forms;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 墙
    /// </summary>
    internal class CmdWallAddPolyWall : AbstractBeamColumnWallCross
    {
        #region 成员变量

        /// <summary>
        /// Values of curFigure: whether the next segment is a straight line or an arc.
        /// </summary>
        private const int Line = 1;
        private const int Arc = 2;
        // LineMode
        private const int ImmediateLine = 3;
        /// <summary>
        /// Values of LineMode. ImmediateLine takes the point from GetLine as the segment end.
        /// ReferencePoint asks for a further anchor point, uses that as the end, and then falls
        /// back to ImmediateLine.
        /// </summary>
        private const int ReferencePoint = 4;
        // ArcMode
        private const int Start_Mid_End = 5;
        /// <summary>
        /// Values of ArcMode, named after the order of inputs. Start_Mid_End takes a point on the
        /// arc, then the end. Start_End_Mid takes the end, then a point on the arc. The two centre
        /// modes take the centre first, then an end point or an end angle.
        /// </summary>
        private const int Start_End_Mid = 6;
        private const int Start_Center_End = 7;
        private const int Start_Center_Angle = 8;

        // 墙宽度
        private double WallWidth;
        // 偏心距
        private double Eccent;
        // 是否钢筋混凝土墙
        private bool IsRC;
        // 是否连续墙
        private bool IsSeriesWall;
        // 墙体轴线
        private ArrayList WallAxis = new ArrayList();
        /// <summary>
        /// Vertices of the chain in the order they were accepted. The last entry is the start of
        /// the next segment, and an empty list makes the loop ask for a start point.
        /// </summary>
        private ArrayList listPoint = new ArrayList();
        // 当前输入的点
        private object CurrentPoint = new object();

        /// <summary>
        /// Second input of a segment, as returned by GetLine: the line end, the arc's through
        /// point, the arc end or the arc centre, depending on curFigure and ArcMode. The arc
        /// preview draws nothing while it is null.
        /// </summary>
        private object MidPoint = new object();

        //endAnglePoint 有两种情况 ：一种是根据夹角的时候点;一种是输入圆心之后的点;
        private object endAnglePoint = new object();

        // 当前图形
        private int curFigure = Line;
        /// <summary>
        /// Both modes persist across loop passes and change only when InputDispose handles a
        /// keyword.
        /// </summary>
        private int LineMode = ImmediateLine;
        private int ArcMode = Start_Mid_End;

        /// <summary>
        /// Copied from the dialog by RefreshWallPara together with the other wall settings.
        /// </summary>
        private bool IsRealLine;

        /// <summary>
        /// Modeless dialog created by Execute. Its values are re-read before each preview and each
        /// committed segment, so edits take effect at once.
        /// </summary>
        WallByAxisDlg addwallbyaxis = null;

        /// <summary>
        /// Start of the segment being built: the last entry of listPoint once a start point exists.
        /// </summary>
        private object LastPoint = new object();

        /// <summary>
        /// Scratch axis reused by every line preview, kept apart from the line object that Execute
        /// commits.
        /// </summary>
        private VDrawI5.vdLine templine;

        /// <summary>
        /// Holds the latest preview arc; each ThreePointArc or CenterPointArc call in
        /// DrawDynamicDraft replaces it with a new instance.
        /// </summary>
        private VDrawI5.vdArc temparc;

        //是否按照顺时针画圆
        private bool bIsClockWise;

        /// <summary>
        /// Reset to false at the top of every loop pass; together with a non-null CurrentPoint it
        /// decides whether the loop runs again.
        /// </summary>
        private bool bPressU;

        /// <summary>
        /// True when the end angle was typed as a number at step 10 of InputDispose rather than
        /// picked; the value is then used as a sweep. Reset at each loop pass.
        /// </summary>
        private bool IsAngleByComLine;

        #endregion

        public CmdWallAddPolyWall()
        {
            strID = "HZHXQ";
        }

        /// <summary>
        /// Converts the dialog's width and eccentricity with ApplyScale. It must only run on values
        /// freshly read from the dialog, as RefreshWallPara does, or the scale would be applied
        /// twice.
        /// </summary>
        private void InitialScale()
        {
            WallWidth = ApplyScale(WallWidth);
            Eccent = ApplyScale(Eccent);
        }

        /// <summary>
        /// Copies the current dialog values into the fields and scales them. It is called right
        /// before each preview draw and each committed segment, so both always use the latest
        /// dialog settings.
        /// </summary>
        private void RefreshWallPara()
        {
            WallWidth = addwallbyaxis.WallWidth;
            Eccent = addwallbyaxis.Eccent;
            IsRC = addwallbyaxis.IsRC;
            IsSeriesWall = addwallbyaxis.IsSeriesWall;
            IsRealLine = addwallbyaxis.IsRealLine;
            InitialScale();
        }

        /// <summary>
        /// Draws the rubber-band preview of the wall edges while a point is awaited. An nStep below
        /// 1 means the start point prompt is active (ConvertPrompt sets 0 for it), so there is
        /// nothing to preview yet.
        /// </summary>
        protected override void DrawDynamicDraft(AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
        {
            if (nStep < 1) return;

            switch (curFigure)
            {
                case Line:
                    {
                        // Only ImmediateLine previews; in ReferencePoint mode nothing is drawn.
                        switch (LineMode)
                        {
                            case ImmediateLine:
                                {
                                    RefreshWallPara();
                                    // The preview runs from the last vertex to the cursor, with z
                                    // forced to 0.
                                    templine.StartPoint = LastPoint;
                                    templine.EndPoint = (new double[3] { e.currentPoint.x,  e.currentPoint.y, 0});
                                    DrawWallBySingleAxis(templine, WallWidth, Eccent, e);
                                    break;
                                }
                            default:
                                break;
                        }

                        break;
                    }
                case Arc:
                    {
                        double[] endPoint;
                        // Arc previews only appear once MidPoint holds the second input, that is,
                        // while Execute waits for the third input. During the GetLine call
                        // MidPoint is still null and the case stops early.
                        switch (ArcMode)
                        {
                            //如果是普通的三点圆弧
                            case Start_Mid_End:
                                {
                                    // The cursor is the arc end and MidPoint the through point,
                                    // matching the order Execute later uses.
                                    endPoint = new double[3] { e.currentPoint.x,  e.currentPoint.y, 0 };
                                    if (MidPoint == null) break;
                                    temparc = ThreePointArc(LastPoint, MidPoint, endPoint);
                                    if (temparc != null)
                                    {
                                        RefreshWallPara();
                                        DrawWallBySingleAxis(temparc, WallWidth, Eccent, e);
                                    }
                                    break;
                                }
                            //定义了起点、终点和中间点的圆弧
                            case Start_End_Mid:
                                {
                                    // Execute has copied the picked end into CurrentPoint, but
                                    // MidPoint still holds it while the through point is awaited.
                                    // So the cursor is passed as the through point and MidPoint as
                                    // the end.
                                    endPoint = new double[3] { e.currentPoint.x,  e.currentPoint.y, 0 };
                                    if (MidPoint == null) break;
                                    temparc = ThreePointArc(LastPoint, endPoint, MidPoint);
                                    if (temparc != null)
                                    {
                                        RefreshWallPara();
                                        DrawWallBySingleAxis(temparc, WallWidth, Eccent, e);
                                    }
                                    break;
                                }
                            // No preview in this mode.
                            case Start_Center_End:
                                {
                                    break;
                                }
                            //给定圆心、给定角度的圆弧
                            case Start_Center_Angle:
                                {
                                    // MidPoint is the centre and LastPoint the start. The cursor
                                    // gives only the end direction, and the current clockwise flag
                                    // is honoured.
                                    endPoint = new double[3] { e.currentPoint.x,  e.currentPoint.y, 0 };
                                    if (MidPoint == null) break;
                                    temparc = CenterPointArc(MidPoint, LastPoint, endPoint, bIsClockWise);
                                    if (temparc != null)
                                    {
                                        RefreshWallPara();
                                        DrawWallBySingleAxis(temparc, WallWidth, Eccent, e);
                                    }
                                    break;
                                }
                            default:
                                break;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Draws the two edges of a wall around an axis straight into the event's render, without
        /// adding entities. A line is offset by half the width plus the eccentricity, then by minus
        /// the full width from there. An arc gets two concentric arcs. Any other figure draws
        /// nothing, and the result is always true.
        /// </summary>
        public bool DrawWallBySingleAxis(VDrawI5.vdFigure Axis,
            double WallWidth, double Eccent, AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
        {
            var ln = Axis as VDrawI5.vdLine;
            VDrawI5.vdArc arc = Axis as VDrawI5.vdArc;

            if (ln != null)
            {
                // Only x and y of the axis are used; the edges are drawn at z 0.
                Point2D sPoint = new Point2D((ln.StartPoint as double[])[0], (ln.StartPoint as double[])[1]);
                Point2D ePoint = new Point2D((ln.EndPoint as double[])[0], (ln.EndPoint as double[])[1]);
                GeometryEngine2D.LineOffset(ref sPoint, ref ePoint, WallWidth / 2 + Eccent, WallWidth / 2 + Eccent);

                double[] pLeftSP = new double[3] { sPoint.x, sPoint.y, 0 };
                double[] pLeftEP = new double[3] { ePoint.x, ePoint.y, 0 };

                e.render.Drawline(pLeftSP[0], pLeftSP[1], pLeftSP[2], pLeftEP[0], pLeftEP[1], pLeftEP[2], 0);

                // Applied to the already offset points, so it is measured from the first edge, not
                // from the axis.
                GeometryEngine2D.LineOffset(ref sPoint, ref ePoint, -WallWidth, -WallWidth);
                double[] pRightSP = new double[3] { sPoint.x, sPoint.y, 0 };
                double[] pRightEP = new double[3] { ePoint.x, ePoint.y, 0 };

                e.render.Drawline(pRightSP[0], pRightSP[1], pRightSP[2], pRightEP[0], pRightEP[1], pRightEP[2], 0);
            }
            else if (arc != null)
            {
                // With radius 1000, width 200 and eccentricity 50 the edges have radii 950 and
                // 1150. Both share the axis arc's centre and angles.
                double[] pCenter = (arc.CenterPoint as double[]);

                e.render.Drawarc(pCenter[0], pCenter[1], pCenter[2], arc.Radius - WallWidth / 2 + Eccent, arc.StartAngle, arc.EndAngle);

                e.render.Drawarc(pCenter[0], pCenter[1], pCenter[2], arc.Radius + WallWidth / 2 + Eccent, arc.StartAngle, arc.EndAngle);
            }
            return true;
        }

        /// <summary>
        /// Lets the dialog's abort event cancel the running command action of the drawing control.
        /// </summary>
        void addwallbyaxis_eventAbort(object sender, EventArgs e)
        {
            axvdpro.CommandAction.Cancel();
        }

        /// <summary>
        /// Main input loop of the command. It returns false as soon as AfterWaitInput returns true
        /// after a wait. It returns true when a pass ends with CurrentPoint null and bPressU false.
        /// Each pass adds at most one segment.
        /// </summary>
        public override bool Execute()
        {
            // The dialog stays open for the whole loop. Its abort event is tied to cancelling the
            // command action, and Initialize detaches it again.
            addwallbyaxis = new WallByAxisDlg(AbstractCmd.stringParserService);
            addwallbyaxis.Owner = (Form)WorkbenchSingleton.Workbench;
            addwallbyaxis.InitializeLanguage("WallByLine");
            addwallbyaxis.eventAbort += new WallByAxisDlg.AbortEventHandler(addwallbyaxis_eventAbort);
            addwallbyaxis.Show();

            VDrawI5.vdLayer curLayer = axvdpro.ActiveDocument.ActiveLayer as VDrawI5.vdLayer;

            //添加墙的图层和对应的颜色
            Settings.Instance.InitializeLayer(LayerEnum.WALL, DrawArea);

            // Makes the wall layer active after Settings has set it up, so committed walls land on
            // it.
            DrawArea.SetActiveLayer2("墙");

            // tmpline and tmparc carry the committed axes, while templine and temparc serve only
            // the previews, so a preview never overwrites a committed axis object.
            VDrawI5.vdLine tmpline = (VDrawI5.vdLine)(axvdpro.CreateInstance(VdConstObjectType.VD_LINE));
            tmpline.PenStyle = VdConstPen.VD_PGS_PEN_CUSTOMIZED;
            VDrawI5.vdArc tmparc = (VDrawI5.vdArc)(axvdpro.CreateInstance(VdConstObjectType.VD_ARC));
            tmparc.PenStyle = VdConstPen.VD_PGS_PEN_CUSTOMIZED;

            templine = (VDrawI5.vdLine)(axvdpro.CreateInstance(VdConstObjectType.VD_LINE));
            templine.PenStyle = VdConstPen.VD_PGS_PEN_CUSTOMIZED;
            temparc = (VDrawI5.vdArc)(axvdpro.CreateInstance(VdConstObjectType.VD_ARC));
            temparc.PenStyle = VdConstPen.VD_PGS_PEN_CUSTOMIZED;

            // Clears the chain left by any earlier run of the same command object.
            listPoint.Clear();
            WallAxis.Clear();

            LastPoint = null;

            do
            {
                // Reset for each pass. An input that is cancelled or empty leaves CurrentPoint
                // null, which ends the loop unless a branch below sets it again.
                LastPoint = null;
                CurrentPoint = null;
                MidPoint = null;
                bPressU = false;
                IsAngleByComLine = false;
                // First pass: an empty chain needs a start point. If none is given, CurrentPoint
                // stays null and the loop ends without drawing. Otherwise nStep = 1 enables
                // previews.
                if (listPoint.Count == 0)
                {
                    axvdpro.Prompt("Start Point:");

                    CurrentPoint = axvdpro.Utility.GetPoint();
                    if (AfterWaitInput())
                        return false;
                    if (CurrentPoint != null)
                    {
                        listPoint.Add(CurrentPoint);
                        nStep = 1;
                    }
                }
                else
                {
                    // The prompt text depends on figure and mode, and the two centre modes share
                    // one text. ConvertPrompt keys nStep on these exact strings, so they must
                    // match its cases.
                    switch (curFigure)
                    {
                        case Line:
                            axvdpro.Prompt("Next Point or [Arc,reFpoint,Undo]:");
                            break;
                        case Arc:
                            switch (ArcMode)
                            {
                                case Start_Mid_End:
                                    axvdpro.Prompt("Second Point of Arc or [Line,Center,End,Undo]:");
                                    break;
                                case Start_End_Mid:
                                    axvdpro.Prompt("End point of Arc or[Line Center Mid Undo]:");
                                    break;
                                case Start_Center_End:
                                    axvdpro.Prompt("Arc Center point  or[Line Mid End Undo]:");
                                    break;
                                case Start_Center_Angle:
                                    axvdpro.Prompt("Arc Center point  or[Line Mid End Undo]:");
                                    break;
                                default:
                                    break;
                            }
                            break;
                    }

                    LastPoint = listPoint[listPoint.Count - 1];

                    // GetLine rubber-bands from the last vertex and returns the picked point, or
                    // null if nothing was picked.
                    MidPoint = axvdpro.Utility.GetLine(LastPoint);

                    if (AfterWaitInput())
                        return false;

                    // Collects the walls produced in this pass. It goes to AddNewGraph and
                    // ExcuteBeamWallColumnCross at the end of the pass, even when no segment was
                    // added.
                    ArrayList WallAxisList = new ArrayList();

                    // In line mode a null MidPoint skips both branches, so CurrentPoint stays null
                    // and the command ends. In arc mode the last branch below returns to line mode
                    // instead.
                    if (curFigure == Line && MidPoint != null)
                    {
                        switch (LineMode)
                        {
                            //如果是立即绘制直线状态下的，直接生成墙体轴线
                            case ImmediateLine:
                                {
                                    if (!IsSamePoint(LastPoint, CurrentPoint))
                                    {
                                        // The picked point becomes the segment end and the next
                                        // vertex, and a non-null CurrentPoint keeps the loop
                                        // going.
                                        CurrentPoint = MidPoint;

                                        // tmpline is one object for every committed line; its ends
                                        // are reassigned before each add to WallAxis.
                                        tmpline.StartPoint = LastPoint;
                                        tmpline.EndPoint = CurrentPoint;
                                        if (curFigure == Line)
                                        {
                                            listPoint.Add(CurrentPoint);
                                            WallAxis.Add(tmpline);
                                            RefreshWallPara();
                                            WallOperate.DrawWallBySingleAxis(axvdpro, (vdFigure)tmpline, WallWidth, Eccent, ref WallAxisList);
                                        }
                                    }
                                    break;
                                }
                            //如果是输入经过点，换成使用直线的状态
                            case ReferencePoint:
                                {
                                    if (!IsSamePoint(LastPoint, CurrentPoint))
                                    {
                                        //输入定位点
                                        axvdpro.Prompt("Anchor point:");
                                        // The anchor, not the GetLine point, becomes the segment
                                        // end. A null anchor adds nothing, leaves CurrentPoint
                                        // null and so ends the loop.
                                        CurrentPoint = axvdpro.Utility.GetPoint();
                                        if (AfterWaitInput()) { return false; };
                                        if (CurrentPoint != null)
                                        {
                                            tmpline.StartPoint = LastPoint;
                                            tmpline.EndPoint = CurrentPoint;

                                            if (curFigure == Line)
                                            {
                                                listPoint.Add(CurrentPoint);
                                                WallAxis.Add(tmpline);
                                                RefreshWallPara();
                                                WallOperate.DrawWallBySingleAxis(axvdpro, (vdFigure)tmpline, WallWidth, Eccent, ref WallAxisList);
                                            }
                                        }

                                        // Reference mode lasts for a single segment.
                                        LineMode = ImmediateLine;
                                    }
                                    break;
                                }
                        }
                    }
                    else if (curFigure == Arc && MidPoint != null)
                    {
                        double[] pArcCenter;
                        switch (ArcMode)
                        {
                            case Start_Mid_End:
                                {
                                    // Three-point arc through LastPoint, the GetLine point and
                                    // this third point. The third point becomes the next vertex
                                    // even if JudgeStartAng swapped the arc's start and end
                                    // angles.
                                    axvdpro.Prompt("Third Point of Arc:");

                                    CurrentPoint = axvdpro.Utility.GetPoint();

                                    if (AfterWaitInput())
                                        return false;

                                    if (CurrentPoint != null)
                                    {
                                        // If CurrentPoint is null, tmparc keeps its old value,
                                        // so the next check also tests CurrentPoint.
                                        tmparc = ThreePointArc(LastPoint, MidPoint, CurrentPoint);
                                    }

                                    if (CurrentPoint != null && tmparc != null)
                                    {
                                        listPoint.Add(CurrentPoint);
                                        WallAxis.Add(tmparc);
                                        RefreshWallPara();
                                        WallOperate.DrawWallBySingleAxis(axvdpro, (vdFigure)tmparc, WallWidth, Eccent, ref WallAxisList);
                                    }

                                    break;
                                }
                            case Start_End_Mid:
                                {
                                    // Here the GetLine point is the arc end, so it moves to
                                    // CurrentPoint before MidPoint is reused for the through
                                    // point.
                                    CurrentPoint = MidPoint;

                                    axvdpro.Prompt("Mid Point of Arc:");

                                    MidPoint = axvdpro.Utility.GetPoint();

                                    if (AfterWaitInput())
                                        return false;

                                    if (MidPoint != null)
                                    {
                                        tmparc = ThreePointArc(LastPoint, MidPoint, CurrentPoint);
                                    }

                                    // A null through point skips the segment, but CurrentPoint
                                    // already holds the end, so the loop still continues.
                                    if (MidPoint != null && tmparc != null)
                                    {
                                        listPoint.Add(CurrentPoint);
                                        WallAxis.Add(tmparc);
                                        RefreshWallPara();
                                        WallOperate.DrawWallBySingleAxis(axvdpro, (vdFigure)tmparc, WallWidth, Eccent, ref WallAxisList);
                                    }
                                    break;
                                }
                            case Start_Center_End:
                                {
                                    // GetLine already put the centre into MidPoint. This end point
                                    // only sets the end direction, because the radius runs from
                                    // the centre to LastPoint.
                                    axvdpro.Prompt("End point of Arc:");

                                    endAnglePoint = axvdpro.Utility.GetPoint();

                                    if (AfterWaitInput())
                                        return false;

                                    if (endAnglePoint != null)
                                    {
                                        tmparc = CenterPointArc(MidPoint, LastPoint, endAnglePoint);
                                    }

                                    // The next vertex is computed on the circle at EndAngle rather
                                    // than taken from the pick, since the pick may lie off the
                                    // circle. Example: centre (0,0), radius 5 and EndAngle π/2
                                    // give (0,5).
                                    if (tmparc != null)
                                    {
                                        pArcCenter = (tmparc.CenterPoint as double[]);
                                        double[] pPrompt = new double[3] { pArcCenter[0] + tmparc.Radius * Math.Cos(tmparc.EndAngle), pArcCenter[1] + tmparc.Radius * Math.Sin(tmparc.EndAngle), 0 };
                                        CurrentPoint = pPrompt;
                                        listPoint.Add(CurrentPoint);
                                        WallAxis.Add(tmparc);
                                        RefreshWallPara();
                                        WallOperate.DrawWallBySingleAxis(axvdpro, (vdFigure)tmparc, WallWidth, Eccent, ref WallAxisList);
                                    }
                                    break;
                                }
                            case Start_Center_Angle:
                                {
                                    axvdpro.Prompt("EndAngle of Arc or[Clock Anticlock]:");
                                    // GetAngle measures around the centre held in MidPoint. A picked
                                    // value gives the end direction, as in the preview. A typed value
                                    // is the sweep. It is cast to double below.
                                    endAnglePoint = axvdpro.Utility.GetAngle(MidPoint);

                                    if (AfterWaitInput())
                                        return false;

                                    if (endAnglePoint != null)
                                    {
                                        // If the angle was typed, the number is a sweep from the
                                        // start angle. If it was picked, a point one unit from the
                                        // centre in the picked direction is built; this is enough
                                        // because only its angle is used.
                                        tmparc = IsAngleByComLine ? CenterPointArc(MidPoint, LastPoint, (double)endAnglePoint, bIsClockWise)
                                            : CenterPointArc(MidPoint, LastPoint, new double[3] { ((double[])MidPoint)[0] + Math.Cos((double)endAnglePoint), ((double[])MidPoint)[1] + Math.Sin((double)endAnglePoint), 0 }, bIsClockWise);
                                    }

                                    if (endAnglePoint != null && tmparc != null)
                                    {
                                        // Same derivation of the next vertex as in the
                                        // centre-and-end mode.
                                        pArcCenter = (tmparc.CenterPoint as double[]);
                                        double[] pPrompt = new double[3] { pArcCenter[0] + tmparc.Radius * Math.Cos(tmparc.EndAngle), pArcCenter[1] + tmparc.Radius * Math.Sin(tmparc.EndAngle), 0 };
                                        CurrentPoint = pPrompt;
                                        listPoint.Add(CurrentPoint);
                                        WallAxis.Add(tmparc);
                                        RefreshWallPara();
                                        WallOperate.DrawWallBySingleAxis(axvdpro, (vdFigure)tmparc, WallWidth, Eccent, ref WallAxisList);
                                    }
                                    break;
                                }
                        }
                    }
                    else if (curFigure == Arc && MidPoint == null)
                    {
                        // In arc mode an empty second input returns to line mode. Resetting
                        // CurrentPoint to the last vertex keeps the loop running instead of ending
                        // the command.
                        curFigure = Line;
                        CurrentPoint = listPoint[listPoint.Count - 1];
                    }

                    // The walls of this segment are passed on here, once. The list is empty for arc
                    // and cancelled branches.
                    AddNewGraph(WallAxisList);
                    ExcuteBeamWallColumnCross(WallAxisList);
                }
            } while (CurrentPoint != null || bPressU);

            // Hides the dialog without disposing it; Initialize hides it again.
            addwallbyaxis.Hide();
            return true;
        }
        /// <summary>
        /// Detaches the abort handler that Execute attached. A fresh delegate matches by target and
        /// method, so it removes the existing one. Execute must have run first, since addwallbyaxis
        /// is dereferenced.
        /// </summary>
        public override void Initialize()
        {
            addwallbyaxis.eventAbort -= new WallByAxisDlg.AbortEventHandler(addwallbyaxis_eventAbort);
            addwallbyaxis.Hide();
            base.Initialize();
        }

        //设置顺时针或者逆时针改变 dStartAng的值
        private void JudgeStartAng(ref double dStartAng, ref double dSecondAng, ref double dEndAng)
        {
            // Orders the angles so that increasing the angle from dStartAng reaches dSecondAng
            // before dEndAng. Angles below the start are lifted by 2π only for the comparison. If
            // the through point comes after the end, start and end are swapped. Example: start 0,
            // second 3π/2, end π/2. The second exceeds the end, so start becomes π/2 and end 0,
            // and sweeping up from π/2 to 2π passes 3π/2. dSecondAng itself never changes.
            double dCompareEnd;
            if (dEndAng < dStartAng)
            {
                dCompareEnd = dEndAng + 2 * Math.PI;
            }
            else
            {
                dCompareEnd = dEndAng;
            }

            double dCompareSec;
            if (dSecondAng < dStartAng)
            {
                dCompareSec = dSecondAng + 2 * Math.PI;
            }
            else
            {
                dCompareSec = dSecondAng;
            }

            if (dCompareSec > dCompareEnd)
            {
                var tmp = dStartAng;
                dStartAng = dEndAng;
                dEndAng = tmp;
            }

        }

        /// <summary>
        /// Builds a new drawing arc through three points, using point1 for the radius. It returns
        /// null when CenterOfCircle fails. Start and end angles come from point1 and point3,
        /// possibly swapped, so the stored start may belong to point3. Each argument must be a
        /// double array with at least two entries.
        /// </summary>
        private VDrawI5.vdArc ThreePointArc(
                object point1, object point2, object point3)
        {
            Point2D Point_1 = default(Point2D);
            Point2D Point_2 = default(Point2D);
            Point2D Point_3 = default(Point2D);
            double[] dPoint_1 = null;
            dPoint_1 = (double[])point1;
            Point_1.x = dPoint_1[0];
            Point_1.y = dPoint_1[1];
            dPoint_1 = (double[])point2;
            Point_2.x = dPoint_1[0];
            Point_2.y = dPoint_1[1];
            dPoint_1 = (double[])point3;
            Point_3.x = dPoint_1[0];
            Point_3.y = dPoint_1[1];

            Point2D center_Point = default(Point2D);
            if (!GeometryEngine2D.CenterOfCircle(Point_1, Point_2, Point_3, ref center_Point))
            {
                return null;
            }

            double[] dCenterPoint = new double[3];
            dCenterPoint[0] = center_Point.x;
            dCenterPoint[1] = center_Point.y;
            dCenterPoint[2] = 0;


            double dRadius = GeometryEngine2D.Dist2P(Point_1, center_Point);

            // Degree yields degrees. They are converted to radians here because the arc angles and
            // the 2π shifts in JudgeStartAng use radians.
            double dSecondAng = GeometryEngine2D.Degree(center_Point, Point_2) * Math.PI / 180;
            double dStartAng = GeometryEngine2D.Degree(center_Point, Point_1) * Math.PI / 180;
            double dEndAng = GeometryEngine2D.Degree(center_Point, Point_3) * Math.PI / 180;

            JudgeStartAng(ref dStartAng, ref dSecondAng, ref dEndAng);



            VDrawI5.vdArc tmparc = (VDrawI5.vdArc)(axvdpro.CreateInstance(VdConstObjectType.VD_ARC));
            tmparc.CenterPoint = dCenterPoint;
            tmparc.Radius = dRadius;
            tmparc.StartAngle = dStartAng;
            tmparc.EndAngle = dEndAng;

            return tmparc;
        }

        /// <summary>
        /// Arc around Center whose radius is the distance from Center to StartPoint; EndPoint gives
        /// only the end direction. This overload reads the bIsClockWise field and swaps start and
        /// end angles when it is set.
        /// </summary>
        private VDrawI5.vdArc CenterPointArc(
               object Center, object StartPoint, object EndPoint)
        {
            double[] dCenterPoint = (double[])Center;
            double dRadius = axvdpro.Utility.geomDistance(Center, StartPoint);
            double dStartAng = axvdpro.Utility.geomAngle(Center, StartPoint);
            double dEndAng = axvdpro.Utility.geomAngle(Center, EndPoint);

            if (bIsClockWise)
            {
                //设置起始角度
                double dTemp = dStartAng;
                dStartAng = dEndAng;
                dEndAng = dTemp;
            }

            VDrawI5.vdArc tmparc = (VDrawI5.vdArc)(axvdpro.CreateInstance(VdConstObjectType.VD_ARC));
            tmparc.CenterPoint = dCenterPoint;
            tmparc.Radius = dRadius;
            tmparc.StartAngle = dStartAng;
            tmparc.EndAngle = dEndAng;

            return tmparc;
        }

        /// <summary>
        /// Same construction, but the direction is passed in. DrawDynamicDraft and the picked-angle
        /// case of Execute call this overload.
        /// </summary>
        private VDrawI5.vdArc CenterPointArc(
                object Center, object StartPoint, object EndPoint, bool IsClockWise)
        {
            double[] dCenterPoint = (double[])Center;
            double dRadius = axvdpro.Utility.geomDistance(Center, StartPoint);
            double dStartAng = axvdpro.Utility.geomAngle(Center, StartPoint);
            double dEndAng = axvdpro.Utility.geomAngle(Center, EndPoint);

            if (IsClockWise)
            {
                //设置起始角度
                double dTemp = dStartAng;
                dStartAng = dEndAng;
                dEndAng = dTemp;
            }

            VDrawI5.vdArc tmparc = (VDrawI5.vdArc)(axvdpro.CreateInstance(VdConstObjectType.VD_ARC));
            tmparc.CenterPoint = dCenterPoint;
            tmparc.Radius = dRadius;
            tmparc.StartAngle = dStartAng;
            tmparc.EndAngle = dEndAng;

            return tmparc;
        }

        /// <summary>
        /// Arc from a start point and a sweep: the end angle is the start angle plus the sweep, or
        /// minus it when clockwise. Example: start angle 0 and sweep π/2 give an end of π/2, or
        /// -π/2 clockwise. Unlike the other overloads, start and end are not swapped.
        /// </summary>
        private VDrawI5.vdArc CenterPointArc(object Center, object StartPoint, double SweepAngle, bool IsClockWise)
        {
            double[] dCenterPoint = (double[])Center;
            double dRadius = axvdpro.Utility.geomDistance(Center, StartPoint);
            double dStartAng = axvdpro.Utility.geomAngle(Center, StartPoint);
            double dEndAng;
            if (IsClockWise)
            {
                dEndAng = dStartAng - SweepAngle;
            }
            else
            {
                dEndAng = dStartAng + SweepAngle;
            }

            VDrawI5.vdArc tmparc = (VDrawI5.vdArc)(axvdpro.CreateInstance(VdConstObjectType.VD_ARC));
            tmparc.CenterPoint = dCenterPoint;
            tmparc.Radius = dRadius;
            tmparc.StartAngle = dStartAng;
            tmparc.EndAngle = dEndAng;

            return tmparc;
        }

        //显示提示
        public override string ConvertPrompt(string strPrompt)
        {
            // Maps each English prompt text used by Execute and InputDispose to its localised
            // resource and sets nStep, which InputDispose and DrawDynamicDraft read. Unknown text
            // gets the default resource and leaves nStep unchanged. A prompt string changed on
            // only one side breaks this mapping.
            string strReturn = string.Empty;
            //切换到命令状态下
            switch (strPrompt)
            {
                // Step 0 keeps the preview off until a start point exists.
                case "Start Point:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Wall.First point}");
                    nStep = 0;
                    break;
                // Step 1 is also the value Execute sets after the start point; InputDispose has no
                // case for it.
                case "Command:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    nStep = 1;
                    break;
                case "Next Point or [Arc,reFpoint,Undo]:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Wall.Next point}");
                    nStep = 2;
                    break;
                case "Second Point of Arc or [Line,Center,End,Undo]:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Wall.Second point of arc or[Line,Center,End,Undo]}");
                    nStep = 3;
                    break;
                case "Third Point of Arc:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Arc.Third point}");
                    nStep = 4;
                    break;
                case "Anchor point:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Wall.Anchor point}");
                    nStep = 5;
                    break;
                case "Ref point:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Wall.Ref point}");
                    nStep = 6;
                    break;
                // Both centre modes use this text, so both reach step 7.
                case "Arc Center point  or[Line Mid End Undo]:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Wall.Arc.Center point or[Line Mid End Undo]}");
                    nStep = 7;
                    break;
                case "Mid Point of Arc:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Wall.Arc Mid point}");
                    nStep = 8;
                    break;
                case "End point of Arc:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Arc.End point}");
                    nStep = 9;
                    break;
                case "EndAngle of Arc or[Clock Anticlock]:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Wall.EndAngle of Arc or[Clock Anticlock]}");
                    nStep = 10;
                    break;
                case "End point of Arc or[Line Center Mid Undo]:":
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Wall.Arc End point or[Line Center Mid Undo]}");
                    nStep = 11;
                    break;
                default:
                    strReturn = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strReturn;
        }

        /// <summary>
        /// Interprets typed input according to nStep. Keywords that change mode or direction
        /// re-prompt and return early, so nothing is posted. Other text that passes its check is
        /// posted with PostCommandString to answer the pending GetPoint, GetLine or GetAngle. Text
        /// for which CheckRegEx returns below 1 prints an invalid-point message and is dropped.
        /// </summary>
        public override void InputDispose(string strIn)
        {
            string strInputType = "Position";
            int nRet;
            switch (nStep)
            {
                // Step 0: the start point must parse as a position.
                case 0:
                    {
                        strInputType = "Position";
                        nRet = CheckRegEx(strIn, strInputType);
                        if (nRet < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(
                                AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                            return;
                        }
                        break;
                    }
                // Step 2, the next line point: a or arc switches to a three-point arc, f arms
                // reference mode, and u posts Undo. Anything else must be a position.
                case 2:
                    {
                        switch (strIn.ToLower())
                        {
                            case "a":
                                strIn = "Arc";
                                axvdpro.Prompt("Second Point of Arc or [Line,Center,End,Undo]:");
                                curFigure = Arc;
                                ArcMode = Start_Mid_End;
                                return;
                            case "arc":
                                strIn = "Arc";
                                axvdpro.Prompt("Second Point of Arc or [Line,Center,End,Undo]:");
                                curFigure = Arc;
                                ArcMode = Start_Mid_End;
                                return;
                            // Moves to step 6, where only a position is accepted. Execute asks for
                            // the anchor only after GetLine returns.
                            case "f":
                                axvdpro.Prompt("Ref point:");
                                LineMode = ReferencePoint;
                                return;
                            case "u":
                                strIn = "Undo";
                                break;

                            default:
                                strInputType = "Position";
                                nRet = CheckRegEx(strIn, strInputType);
                                if (nRet < 1)
                                {
                                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(
                                        AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                                    return;
                                }
                                break;
                        }
                        break;
                    }
                // Step 3: l returns to lines, c selects the centre-and-angle mode, and e selects
                // the end-first mode. Unlike l and c, e ends with break, so its text is still
                // posted. u posts Undo.
                case 3:
                    {
                        switch (strIn.ToLower())
                        {
                            case "l":
                                axvdpro.Prompt("Next Point or [Arc,reFpoint,Undo]:");
                                curFigure = Line;
                                LineMode = ImmediateLine;
                                return;
                            case "c":
                                axvdpro.Prompt("Arc Center point  or[Line Mid End Undo]:");
                                curFigure = Arc;
                                ArcMode = Start_Center_Angle;
                                return;
                            case "e":
                                axvdpro.Prompt("End point of Arc or[Line Center Mid Undo]:");
                                curFigure = Arc;
                                ArcMode = Start_End_Mid;
                                break;
                            case "u":
                                strIn = "Undo";
                                break;
                            default:
                                strInputType = "Position";
                                nRet = CheckRegEx(strIn, strInputType);
                                if (nRet < 1)
                                {
                                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(
                                        AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                                    return;
                                }
                                break;
                        }
                        break;
                    }
                // Steps 4, 5, 6 and 8 only accept a position.
                case 4:
                    {
                        strInputType = "Position";
                        nRet = CheckRegEx(strIn, strInputType);
                        if (nRet < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(
                                AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                            return;
                        }
                        break;
                    }
                case 5:
                    {
                        strInputType = "Position";
                        nRet = CheckRegEx(strIn, strInputType);
                        if (nRet < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(
                                AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                            return;
                        }
                        break;
                    }
                case 6:
                    {
                        strInputType = "Position";
                        nRet = CheckRegEx(strIn, strInputType);
                        if (nRet < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(
                                AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                            return;
                        }
                        break;
                    }
                // Step 7, the centre prompt: l, m and e change mode as at step 3, with the same
                // break after e.
                case 7:
                    {
                        switch (strIn.ToLower())
                        {
                            case "l":
                                axvdpro.Prompt("Next Point or [Arc,reFpoint,Undo]:");
                                curFigure = Line;
                                LineMode = ImmediateLine;
                                return;
                            case "m":
                                axvdpro.Prompt("Second Point of Arc or [Line,Center,End,Undo]:");
                                curFigure = Arc;
                                ArcMode = Start_Mid_End;
                                return;
                            case "e":
                                axvdpro.Prompt("End point of Arc or[Line Center Mid Undo]:");
                                curFigure = Arc;
                                ArcMode = Start_End_Mid;
                                break;
                            case "u":
                                strIn = "Undo";
                                break;
                            default:
                                strInputType = "Position";
                                nRet = CheckRegEx(strIn, strInputType);
                                if (nRet < 1)
                                {
                                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(
                                        AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                                    return;
                                }
                                break;
                        }
                        break;
                    }
                case 8:
                    {
                        strInputType = "Position";
                        nRet = CheckRegEx(strIn, strInputType);
                        if (nRet < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(
                                AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                            return;
                        }
                        break;
                    }
                // Step 9, the end point in the centre-and-end mode: a switches to the angle mode,
                // while c and ac set clockwise or counterclockwise without posting. Other text
                // must be a position.
                case 9:
                    {
                        switch (strIn.ToLower())
                        {
                            case "a":
                                axvdpro.Prompt("EndAngle of Arc or[Clock Anticlock]:");
                                curFigure = Arc;
                                ArcMode = Start_Center_Angle;
                                return;
                            case "c":
                                // The direction flag persists across segments until changed again.
                                // The preview and the centre-based arcs read it.
                                bIsClockWise = true;
                                return;
                            case "ac":
                                bIsClockWise = false;
                                return;
                        }
                        strInputType = "Position";
                        nRet = CheckRegEx(strIn, strInputType);
                        if (nRet < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(
                                AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                            return;
                        }
                        break;
                    }
                // Step 10: c and ac set the direction. Other text must be a number; it marks the
                // angle as typed, so Execute treats it as a sweep, and is then posted to GetAngle.
                case 10:
                    {
                        switch (strIn.ToLower())
                        {
                            case "c":
                                bIsClockWise = true;
                                return;
                            case "ac":
                                bIsClockWise = false;
                                return;
                        }
                        strInputType = "Double";
                        nRet = CheckRegEx(strIn, strInputType);
                        if (nRet < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(
                                AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                            return;
                        }
                        IsAngleByComLine = true;
                        break;
                    }
                // Step 11, the end point in the end-first mode: l, c and m change mode and return,
                // and u posts Undo. Other text must be a position.
                case 11:
                    {
                        switch (strIn.ToLower())
                        {
                            case "l":
                                axvdpro.Prompt("Next Point or [Arc,reFpoint,Undo]:");
                                curFigure = Line;
                                LineMode = ImmediateLine;
                                return;
                            case "c":
                                axvdpro.Prompt("Arc Center point  or[Line Mid End Undo]:");
                                curFigure = Arc;
                                ArcMode = Start_Center_Angle;
                                return;
                            case "m":
                                axvdpro.Prompt("Second Point of Arc or [Line,Center,End,Undo]:");
                                curFigure = Arc;
                                ArcMode = Start_Mid_End;
                                return;
                            case "u":
                                strIn = "Undo";
                                break;
                            default:
                                strInputType = "Position";
                                nRet = CheckRegEx(strIn, strInputType);
                                if (nRet < 1)
                                {
                                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(
                                        AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                                    return;
                                }
                                break;
                        }
                        break;
                    }
            }

            // Reached by input that passed its step's check, by u and by the cases ending in
            // break. Steps with no case, such as 1, post the text unchecked.
            axvdpro.PostCommandString(strIn);
        }
    }
}
