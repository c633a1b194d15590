/*
 * Runs an interactive command that draws a chain of beams along a path of straight and arc
 * segments picked one after another. Execute loops on point input: each new segment starts at the
 * last vertex in listPoint, is built as a vdLine or vdArc axis, stored in BeamAxis, and turned
 * into beam entities by BeamOperate. Those entities are then handed to AddNewGraph and to the
 * inherited cross step. While the cursor moves, DrawDynamicDraft previews the pending segment as
 * two edge curves, using width and eccentricity read live from the modeless dialog. ConvertPrompt
 * maps each prompt to localized text and a step number in nStep, and InputDispose uses that number
 * to turn typed keywords into changes of curFigure, LineMode, ArcMode and bIsClockWise, which
 * Execute and the preview then read.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using AxVDrawLib5;
using BELSAZO.Common.Geometry2D;
using BELSAZO.DrawLib;
using VDrawI5;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.CAD;
using BELSAZO.CAD.Command;
using BELSAZO.CAD.Gui.beam;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// Keeps all drawing state in fields because Execute, DrawDynamicDraft and InputDispose are
    /// separate calls that cooperate through it: the command loop writes points, the preview reads
    /// them, and keyword input changes modes between inputs.
    /// </summary>
    class CmdBeamAddPolyBeam : AbstractBeamColumnWallCross
    {
        /// <summary>
        /// Beam width in drawing units after ApplyScale; it is reread from the dialog by
        /// RefreshBeamPara before each preview frame and each committed segment.
        /// </summary>
        private double BeamWidth;
        /// <summary>
        /// Offset of the beam band from its axis, scaled like BeamWidth; it shifts both edges by
        /// the same amount, so 0 centres the beam on the axis.
        /// </summary>
        private double Eccent;
        /// <summary>
        /// Copied from the dialog in RefreshBeamPara together with the geometry values.
        /// </summary>
        private bool IsMainBeam;
        private bool IsSeriesBeam;
        private bool IsRealLine;
        /// <summary>
        /// Modeless dialog created in Execute; its values are the source for width, eccentricity
        /// and flags, and its abort event cancels the running command action.
        /// </summary>
        private BELSAZO.CAD.Gui.beam.BeamByAxisDlg addbeambyaxis;//梁对话框
        /// <summary>
        /// Axis curves of the committed segments in input order, lines and arcs mixed, one entry
        /// per segment.
        /// </summary>
        private System.Collections.ArrayList BeamAxis = new System.Collections.ArrayList();//temp  以中线保存数据
        /// <summary>
        /// Vertices of the chain as double[3] objects: the start point first, then the end of each
        /// committed segment. Its last element is where the next segment starts, and a count of 0
        /// makes Execute ask for a start point.
        /// </summary>
        private System.Collections.ArrayList listPoint = new System.Collections.ArrayList();
        /// <summary>
        /// Start of the segment being built, taken from the end of listPoint; reset to null at the
        /// top of each loop pass.
        /// </summary>
        private object LastPoint = new object();//上一点
        /// <summary>
        /// End of the segment just committed, or the start point on the first pass; the loop keeps
        /// running only while this is non-null or bPressU is set.
        /// </summary>
        private object CurrentPoint = new object();//当前点
        /// <summary>
        /// Holds the result of GetLine, whose meaning depends on the mode: the next vertex for
        /// lines, a point on the arc for Start_Mid_End, the arc end for Start_End_Mid, and the
        /// centre for the two centre modes.
        /// </summary>
        private object MidPoint = new object();//中间点
        /// <summary>
        /// Holds a picked end point in Start_Center_End, and the GetAngle result in
        /// Start_Center_Angle, where it is cast to double.
        /// </summary>
        private object endAnglePoint = new object();
        /// <summary>
        /// Line or Arc; starts as Line and is changed by keywords in InputDispose or by an empty
        /// first arc input in Execute.
        /// </summary>
        private int curFigure = 1;//当前状态
        /// <summary>
        /// ImmediateLine takes each picked point as a vertex; ReferencePoint, set by the f keyword,
        /// makes the next segment end at a separately asked anchor point and then switches back.
        /// </summary>
        private int LineMode = 3;//直线状态
        /// <summary>
        /// One of the four arc construction modes below; the default builds an arc from start, a
        /// point on the arc, and end.
        /// </summary>
        private int ArcMode = 5;//默认三点画圆弧
        /// <summary>
        /// Line and Arc are values of curFigure, 3 and 4 are LineMode values, and 5 to 8 are
        /// ArcMode values; each field is switched on separately.
        /// </summary>
        private const int Line = 1; // 画线模式
        private const int Arc = 2; // 画圆弧模式
        private const int ImmediateLine = 3; // 滚动画直线状态
        private const int ReferencePoint = 4; // 窗口选择第二点
        private const int Start_Mid_End = 5;//起点圆心终点模式
        private const int Start_End_Mid = 6;//起点终点圆心模式
        private const int Start_Center_End = 7;//起点开始点结束
        private const int Start_Center_Angle = 8;//起点开始角度结束
        /// <summary>
        /// Direction for the centre-based arc modes, set by the c and ac keywords; it is not reset
        /// between segments, so a choice stays in force for the rest of the command.
        /// </summary>
        private bool bIsClockWise = false;
        /// <summary>
        /// Part of the loop condition in Execute; reset to false at the top of each pass.
        /// </summary>
        private bool bPressU = false;
        /// <summary>
        /// Set by InputDispose when a number is typed at the end-angle prompt, telling Execute to
        /// use the GetAngle result as a sweep instead of a direction; reset each pass.
        /// </summary>
        private bool IsAngleByComLine = false;
        /// <summary>
        /// Reusable preview objects owned by the command: templine gets new end points every frame,
        /// while temparc is replaced by the arc built for each frame.
        /// </summary>
        private vdLine templine;
        private vdArc temparc;

        /// <summary>
        /// Only sets the inherited strID; the dialog and drawing objects are created in Execute.
        /// </summary>
        public CmdBeamAddPolyBeam()
        {
            strID = "HZHXL";
        }
        /// <summary>
        /// Converts the dialog's width and eccentricity into drawing units. It must run right after
        /// the raw dialog values are copied in, since running it twice on the same values would
        /// scale them twice.
        /// </summary>
        private void InitialScale()
        {
            BeamWidth = ApplyScale(BeamWidth);
            Eccent = ApplyScale(Eccent);
        }
        /// <summary>
        /// Pulls the current dialog settings before every preview frame and every committed
        /// segment, so edits in the modeless dialog apply to the next thing drawn; the values are
        /// copied first and scaled second.
        /// </summary>
        private void RefreshBeamPara()
        {
            BeamWidth = addbeambyaxis.BeamWidth;
            Eccent = addbeambyaxis.Eccent;
            IsMainBeam = addbeambyaxis.IsMainBeam;
            IsSeriesBeam = addbeambyaxis.IsSeriesBeam;
            IsRealLine = addbeambyaxis.IsRealLine;
            InitialScale();
        }
        /// <summary>
        /// Called for each cursor move; draws the pending segment from LastPoint to the cursor as
        /// two beam edges through the event's render, without creating entities.
        /// </summary>
        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {

            // nStep is 0 while the start point is asked for, as set by ConvertPrompt, so there is
            // no vertex yet to draw from.
            if (nStep < 1)
            {
                return;
            }
            switch (curFigure)
            {
                case Line:
                    // Only ImmediateLine is previewed; nothing is drawn while an anchor point is
                    // being asked in ReferencePoint mode.
                    if (LineMode == ImmediateLine)
                    {
                        RefreshBeamPara();
                        templine.StartPoint = LastPoint as Object;//第二点
                        double[] point2 = new double[3] { e.currentPoint.x, e.currentPoint.y, 0 };
                        templine.EndPoint = point2 as Object;//拖动的当前点
                        DrawBeamBySingleAxis(templine as vdFigure,BeamWidth,Eccent,e);//拖动直线

                    }
                    break;
                case Arc:
                    // Execute clears MidPoint each pass, so the arc preview starts only after the
                    // first arc input exists and the next point is being asked for.
                    if (MidPoint == null)
                        break;
                    switch (ArcMode)
                    {
                        // Arc through the start, the picked second point and the cursor as end.
                        // ThreePointArc returns null when no centre is found, and that frame then
                        // draws nothing.
                        case Start_Mid_End://起点，圆心，终点
                            double[] point3 = new double[3] { e.currentPoint.x, e.currentPoint.y, 0 };
                            temparc = ThreePointArc(LastPoint, MidPoint, point3);//Center第二点  CurrentPoint保存 中点或者圆心
                            if (temparc != null)
                            {
                                RefreshBeamPara();
                                DrawBeamBySingleAxis(temparc as vdFigure, BeamWidth, Eccent, e);//拖动直线
                            }
                            break;
                        // Here MidPoint holds the fixed end and the cursor is the point on the
                        // arc, matching the ThreePointArc(LastPoint, MidPoint, CurrentPoint) call
                        // that Execute makes after it moves the end into CurrentPoint.
                        case Start_End_Mid:
                            double[] point4 = new double[3] { e.currentPoint.x, e.currentPoint.y, 0 };
                            temparc = ThreePointArc(LastPoint, point4, MidPoint);//Center第二点  CurrentPoint保存 中点或者圆心
                            if (temparc != null)
                            {
                                RefreshBeamPara();
                                DrawBeamBySingleAxis(temparc as vdFigure, BeamWidth, Eccent, e);//拖动直线
                            }
                            break;
                        // MidPoint is the centre and the cursor gives only the end direction; the
                        // radius comes from LastPoint, and bIsClockWise picks which of the two
                        // arcs is shown. Start_Center_End has no preview case.
                        case Start_Center_Angle:
                            double[] point5 = new double[3] { e.currentPoint.x, e.currentPoint.y, 0 };
                            temparc = CenterPointArc(MidPoint, LastPoint, point5, bIsClockWise);
                            if (temparc != null)
                            {
                                RefreshBeamPara();
                                DrawBeamBySingleAxis(temparc as vdFigure, BeamWidth, Eccent, e);//拖动直线
                            }
                            break;
                    }
                    break;
            }

        }
        /// <summary>
        /// Draws the two long edges of a beam around an axis line or arc through the draw event's
        /// render; other figure types draw nothing. The result is true in every case.
        /// </summary>
        public bool DrawBeamBySingleAxis(vdFigure Axis, double BeamWidth, double Eccent, _DVdrawEvents_CommandActionDrawEvent e)
        {
            vdLine line = Axis as vdLine;
            vdArc arc = Axis as vdArc;
            double[] cp;
            if (line != null)
            {
                Point2D SP;
                Point2D EP;
                SP = new Point2D(((double[])line.StartPoint)[0], ((double[])line.StartPoint)[1]);
                EP = new Point2D(((double[])line.EndPoint)[0], ((double[])line.EndPoint)[1]);
                // LineOffset updates SP and EP in place through ref, so the second call offsets
                // from the first edge, not from the axis. With width 300 and eccentricity 50 the
                // edges sit at 150+50 = 200 and 200−300 = −100, a band 300 wide shifted by 50.
                GeometryEngine2D.LineOffset(ref SP, ref EP, BeamWidth / 2 + Eccent, BeamWidth / 2 + Eccent);
                double[] Sp1 = new double[3];
                double[] Ep1 = new double[3];
                Sp1[0] = SP.x;
                Sp1[1] = SP.y;
                Sp1[2] = 0;
                Ep1[0] = EP.x;
                Ep1[1] = EP.y;
                Ep1[2] = 0;
                // Drawline takes raw coordinates, so each edge's Point2D pair is copied into
                // arrays with z = 0 first.
                e.render.Drawline(Sp1[0], Sp1[1], Sp1[2], Ep1[0], Ep1[1], Ep1[2], 0);
                GeometryEngine2D.LineOffset(ref SP, ref EP, -BeamWidth, -BeamWidth);
                double[] Sp2 = new double[3];
                double[] Ep2 = new double[3];
                Sp2[0] = SP.x;
                Sp2[1] = SP.y;
                Sp2[2] = 0;
                Ep2[0] = EP.x;
                Ep2[1] = EP.y;
                Ep2[2] = 0;
                e.render.Drawline(Sp2[0], Sp2[1], Sp2[2], Ep2[0], Ep2[1], Ep2[2], 0);
            }
            else if (arc != null)
            {
                cp = new double[3];
                cp = (double[])arc.CenterPoint;
                // Arc edges are concentric with the axis and keep its angles. With radius 1000,
                // width 300 and eccentricity 50 the radii are 1000−150+50 = 900 and 1000+150+50 =
                // 1200, so a positive eccentricity moves the band outward.
                e.render.Drawarc(cp[0], cp[1], cp[2], arc.Radius - BeamWidth / 2 + Eccent, arc.StartAngle, arc.EndAngle);
                e.render.Drawarc(cp[0], cp[1], cp[2], arc.Radius + BeamWidth / 2 + Eccent, arc.StartAngle, arc.EndAngle);
            }
            return true;
        }
        /// <summary>
        /// Abort in the dialog cancels the command action in progress.
        /// </summary>
        void addbeambyaxis_eventAbort(object sender, EventArgs e)
        {
            axvdpro.CommandAction.Cancel();

        }
        /// <summary>
        /// Runs the whole input loop. It returns true when a pass leaves CurrentPoint null, and
        /// false as soon as AfterWaitInput reports true after any wait for input.
        /// </summary>
        public override bool Execute()
        {
            addbeambyaxis = new BeamByAxisDlg(AbstractCmd.stringParserService);
            addbeambyaxis.Owner = (Form)WorkbenchSingleton.Workbench;
            addbeambyaxis.InitializeLanguage("BeamByLine");
            addbeambyaxis.eventAbort += new BeamByAxisDlg.AbortEventHandler(addbeambyaxis_eventAbort);
            // The dialog is shown modeless so its values can be edited while points are picked;
            // its abort handler is attached before Show and detached in Initialize.
            addbeambyaxis.Show();
            vdLayer ly = axvdpro.ActiveDocument.ActiveLayer;
            // Makes the layer set up for LayerEnum.Beam the active one, so the beam entities
            // created below go onto it.
            BELSAZO.CAD.Property.Settings.Instance.InitializeLayer(LayerEnum.Beam, DrawArea);
            DrawArea.SetActiveLayer2("梁");
            // line and arc are working objects for committed segments; arc is replaced by the
            // object each arc builder returns.
            vdLine line = (vdLine)axvdpro.CreateInstance(VdConstObjectType.VD_OBJ_LINE);
            line.PenStyle = VdConstPen.VD_BYLAYER;
            vdArc arc = (vdArc)axvdpro.CreateInstance(VdConstObjectType.VD_OBJ_ARC);
            arc.PenStyle = VdConstPen.VD_BYLAYER;
            templine = (vdLine)axvdpro.CreateInstance(VdConstObjectType.VD_OBJ_LINE);
            templine.PenStyle = VdConstPen.VD_BYLAYER;
            temparc = (vdArc)axvdpro.CreateInstance(VdConstObjectType.VD_OBJ_ARC);
            temparc.PenStyle = VdConstPen.VD_BYLAYER;
            // Clearing here starts each run with no vertices, which sends the first pass to the
            // start-point prompt.
            listPoint.Clear();
            BeamAxis.Clear();
            LastPoint = null;
            do
            {
                // All per-pass state is cleared first, so a branch that sets nothing leaves
                // CurrentPoint null and ends the loop.
                LastPoint = null;
                CurrentPoint = null;
                MidPoint = null;
                bPressU = false;
                IsAngleByComLine = false;
                if (listPoint.Count == 0)
                {
                    //第一点输入
                    axvdpro.Prompt(("Start Point:"));
                    CurrentPoint = axvdpro.Utility.GetPoint();//用CurrentPoint暂时保存起点
                    // A true result here makes Execute return false at once, before the dialog is
                    // hidden at the end; Initialize hides it as well.
                    if (AfterWaitInput())
                        return false;
                    if (CurrentPoint != null)
                    {
                        listPoint.Add(CurrentPoint);
                        // nStep 1 turns on the preview in DrawDynamicDraft from this vertex.
                        nStep = 1;
                    }

                }
                else
                {
                    // These prompt strings are the same keys that ConvertPrompt matches to set
                    // nStep. A text changed here must change there too, or it falls to the default
                    // case and nStep keeps its old value.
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
                            }
                            break;
                    }
                    LastPoint = listPoint[listPoint.Count - 1];//最后一个值为上一个点
                    // GetLine rubber-bands from LastPoint; what its result in MidPoint stands for
                    // depends on curFigure and ArcMode.
                    MidPoint = axvdpro.Utility.GetLine(LastPoint);
                    if (AfterWaitInput())
                        return false;
                    // Collects the entities BeamOperate creates on this pass; it stays empty when
                    // no segment is committed.
                    ArrayList Entlist = new ArrayList();
                    if (curFigure == Line && MidPoint != null)
                    {
                        if (LineMode == ImmediateLine && !IsSamePoint(LastPoint, CurrentPoint))
                        {
                            // The picked point becomes the new vertex; the line's end points are
                            // set before it goes into BeamAxis and is drawn.
                            CurrentPoint = MidPoint;
                            line.StartPoint = LastPoint;
                            line.EndPoint = CurrentPoint;
                            if (curFigure == Line)//判断是直线还是圆弧
                            {
                                //开始绘梁，Draw In Step。
                                listPoint.Add(CurrentPoint);
                                BeamAxis.Add(line);
                                RefreshBeamPara();
                                // BeamOperate creates the real beam entities for this axis and
                                // fills Entlist; the local DrawBeamBySingleAxis above serves only
                                // the preview.
                                BeamOperate.DrawBeamBySingleAxis(axvdpro, line as vdFigure, BeamWidth, Eccent, ref Entlist);
                            }

                        }

                        else if (LineMode == ReferencePoint && !IsSamePoint(LastPoint, CurrentPoint))//从其它点开始画
                        {
                            // In ReferencePoint mode the GetLine result only has to be non-null;
                            // the segment runs from LastPoint to this anchor point instead, and an
                            // empty anchor leaves CurrentPoint null and ends the loop.
                            axvdpro.Prompt("Anchor point:");
                            CurrentPoint = axvdpro.Utility.GetPoint();
                            if (AfterWaitInput())
                                return false;
                            if (CurrentPoint != null)
                            {
                                line.StartPoint = LastPoint;
                                line.EndPoint = CurrentPoint;
                                if (curFigure == Line)//判断是直线还是圆弧
                                {
                                    //开始绘梁，Draw In Step。
                                    listPoint.Add(CurrentPoint);
                                    BeamAxis.Add(line);
                                    RefreshBeamPara();
                                    BeamOperate.DrawBeamBySingleAxis(axvdpro, line as vdFigure, BeamWidth, Eccent, ref Entlist);
                                }
                            }
                            // Reference mode lasts for one segment, whether or not an anchor point
                            // was given.
                            LineMode = ImmediateLine;
                        }
                        // Registers the new entities and then runs the inherited cross handling on
                        // the same list, even when the list is empty.
                        AddNewGraph(Entlist);
                        ExcuteBeamWallColumnCross(Entlist);
                    }
                    else if (curFigure == Arc && MidPoint != null)
                    {

                        //CurrentPoint为圆弧的终点,MidPoint为圆弧的中点
                        switch (ArcMode)
                        {
                            case Start_Mid_End:
                                // MidPoint is the second point; this third point is the arc end
                                // and becomes the next vertex.
                                axvdpro.Prompt("Third Point of Arc:");
                                CurrentPoint = axvdpro.Utility.GetPoint();
                                if (AfterWaitInput())
                                    return false;
                                arc = CurrentPoint != null ? ThreePointArc(LastPoint, MidPoint, CurrentPoint) : null;
                                // arc is null when no third point was given or ThreePointArc
                                // fails on this pass.
                                if (arc != null)
                                {
                                    listPoint.Add(CurrentPoint);
                                    BeamAxis.Add(arc);
                                    RefreshBeamPara();
                                    BeamOperate.DrawBeamBySingleAxis(axvdpro, arc as vdFigure, BeamWidth, Eccent, ref Entlist);
                                }
                                break;
                            case Start_End_Mid://起点终点圆心
                                // GetLine gave the arc end here. It is moved to CurrentPoint so
                                // MidPoint can take the point on the arc, and the vertex added is
                                // the end, not the mid point. If no mid point is given,
                                // CurrentPoint is still set and the loop continues without a
                                // segment.
                                CurrentPoint = MidPoint;
                                axvdpro.Prompt("Mid Point of Arc:");
                                MidPoint = axvdpro.Utility.GetPoint();
                                if (AfterWaitInput())
                                    return false;
                                arc = MidPoint != null ? ThreePointArc(LastPoint, MidPoint, CurrentPoint) : null;
                                if (arc != null)
                                {
                                    listPoint.Add(CurrentPoint);
                                    BeamAxis.Add(arc);
                                    RefreshBeamPara();
                                    BeamOperate.DrawBeamBySingleAxis(axvdpro, arc as vdFigure, BeamWidth, Eccent, ref Entlist);
                                }
                                break;
                            // MidPoint is the centre. The end point gives only a direction, and
                            // the radius comes from the distance to LastPoint, so the arc end can
                            // differ from the picked point.
                            case Start_Center_End:
                                axvdpro.Prompt("End point of Arc:");
                                endAnglePoint = axvdpro.Utility.GetPoint();
                                if (AfterWaitInput())
                                    return false;
                                if (endAnglePoint != null)
                                    arc = CenterPointArc(MidPoint, LastPoint, endAnglePoint);  //起点,Center第二点
                                if (arc != null)
                                {
                                    double[] tmp = (double[])arc.CenterPoint;
                                    // The vertex is recomputed on the arc from its end angle:
                                    // centre (0,0), radius 5 and end angle π/2 give (5·cos π/2,
                                    // 5·sin π/2) ≈ (0, 5).
                                    double[] End = new double[3] { tmp[0] + arc.Radius * Math.Cos(arc.EndAngle), tmp[1] + arc.Radius * Math.Sin(arc.EndAngle), 0 };
                                    CurrentPoint = End;
                                    listPoint.Add(CurrentPoint);
                                    BeamAxis.Add(arc);
                                    RefreshBeamPara();
                                    BeamOperate.DrawBeamBySingleAxis(axvdpro, arc as vdFigure, BeamWidth, Eccent, ref Entlist);
                                }
                                break;
                            case Start_Center_Angle:
                                axvdpro.Prompt("EndAngle of Arc or[Clock Anticlock]:");
                                // GetAngle measures from the centre held in MidPoint. A picked value
                                // gives the end direction, as in the preview. A typed value is
                                // used as a sweep added to or subtracted from the start angle.
                                endAnglePoint = axvdpro.Utility.GetAngle(MidPoint);
                                if (AfterWaitInput())
                                    return false;
                                // For a picked angle, a point one unit from the centre in that
                                // direction is built, because the four-argument CenterPointArc
                                // takes an end point, not an angle; a typed value goes to the
                                // sweep overload.
                                if (endAnglePoint != null)
                                    arc = IsAngleByComLine ? CenterPointArc(MidPoint, LastPoint, (double)endAnglePoint, bIsClockWise)
                                        : CenterPointArc(MidPoint, LastPoint, new double[3] { ((double[])MidPoint)[0] + Math.Cos((double)endAnglePoint), ((double[])MidPoint)[1] + Math.Sin((double)endAnglePoint), 0 }, bIsClockWise);  //起点,Center第二点
                                if (endAnglePoint != null && arc != null)
                                {
                                    double[] tmp = (double[])arc.CenterPoint;
                                    // Same end-angle-to-point conversion as in Start_Center_End,
                                    // so the next segment starts exactly on the arc.
                                    double[] End = new double[3] { tmp[0] + arc.Radius * Math.Cos(arc.EndAngle), tmp[1] + arc.Radius * Math.Sin(arc.EndAngle), 0 };
                                    CurrentPoint = End;
                                    listPoint.Add(CurrentPoint);
                                    BeamAxis.Add(arc);
                                    RefreshBeamPara();
                                    BeamOperate.DrawBeamBySingleAxis(axvdpro, arc as vdFigure, BeamWidth, Eccent, ref Entlist);
                                }
                                break;
                        }
                        AddNewGraph(Entlist);//加入撤销队列
                        ExcuteBeamWallColumnCross(Entlist);
                    }
                    else if (curFigure == Arc && MidPoint == null)//画圆弧的逆回溯
                    {
                        // An empty first arc input drops back to line mode, and restoring
                        // CurrentPoint to the last vertex keeps the loop alive instead of ending
                        // the command.
                        curFigure = Line;
                        CurrentPoint = listPoint[listPoint.Count - 1];
                    }
                }
            }

            while ((CurrentPoint != null) || bPressU);
            // The dialog is hidden here only on the normal exit.
            addbeambyaxis.Hide();
            return true;
        }



        /// <summary>
        /// Detaches the abort handler and hides the dialog before the base reset, using the dialog
        /// created by Execute. Removing with a new delegate works because delegates compare equal
        /// by target and method.
        /// </summary>
        public override void Initialize()
        {
            addbeambyaxis.eventAbort -= new BeamByAxisDlg.AbortEventHandler(addbeambyaxis_eventAbort);
            addbeambyaxis.Hide();
            base.Initialize();
        }
        /// <summary>
        /// Adds 2π to the end and second angles when they are below the start, so all three are
        /// compared going counterclockwise from the start. If the second point then lies past the
        /// end, start and end are swapped so the arc between them includes it; dSecondAng itself is
        /// never changed.
        /// </summary>
        private void JudgeStartAng(ref double dStartAng, ref double dSecondAng, ref double dEndAng)
        {
            double dalphEnd, dbetaSec;
            if (dEndAng < dStartAng)
                dalphEnd = dEndAng + 2 * Math.PI;
            else dalphEnd = dEndAng;
            if (dSecondAng < dStartAng)
                dbetaSec = dSecondAng + 2 * Math.PI;
            else
                dbetaSec = dSecondAng;
            // Example: start 0, second 3π/2, end π/2 give 3π/2 > π/2, so start becomes π/2 and end
            // becomes 0, and the span from π/2 round to 2π holds the second point.
            if (dbetaSec > dalphEnd)
            {
                double dTemp = dStartAng;
                dStartAng = dEndAng;
                dEndAng = dTemp;
            }

        }
        #region 绘弧线函数
        //当前点：Ｍｉｄｐｏｉｎｔ 起点point1 第二点point2 终点point3
        //第一种方法：三点画弧
        private vdArc ThreePointArc(object point1, object point2, object point3)
        {
            // Builds an arc that starts at point1, passes through point2 and ends at point3, using
            // x and y of each double[]. It returns null when CenterOfCircle finds no centre, and
            // the radius is measured from the centre to point1.
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Point2D p3 = new Point2D();
            double[] point = null;
            //起点
            point = (double[])point1;
            p1.x = point[0];
            p1.y = point[1];
            //圆弧上的点
            point = (double[])point2;
            p2.x = point[0];
            p2.y = point[1];
            //终点
            point = (double[])point3;
            p3.x = point[0];
            p3.y = point[1];

            Point2D center = new Point2D();
            //计算圆弧圆心
            if (!GeometryEngine2D.CenterOfCircle(p1, p2, p3, ref center))
                return null;

            double dradius, dalph, dbeta, dphai;
            //计算半径
            double[] point6 = new double[3];
            point6[0] = center.x;
            point6[1] = center.y;
            point6[2] = 0;
            dradius = GeometryEngine2D.Dist2P(p1, center);
            //计算角度值
            //第二点角度
            dbeta = GeometryEngine2D.Degree(center, p2) * Math.PI / 180;
            //起点角度
            dalph = GeometryEngine2D.Degree(center, p1) * Math.PI / 180;
            //终点角度
            dphai = GeometryEngine2D.Degree(center, p3) * Math.PI / 180;
            // This may swap start and end, so the returned arc's StartAngle is not always at
            // point1.
            JudgeStartAng(ref dalph, ref dbeta, ref dphai);
            vdArc arc = (vdArc)axvdpro.CreateInstance(VdConstObjectType.VD_OBJ_ARC);
            arc.CenterPoint = point6;
            arc.Radius = dradius;
            arc.StartAngle = dalph;
            arc.EndAngle = dphai;
            return arc;
        }


        //当前点：Ｍｉｄｐｏｉｎｔ 起点point1 圆心center 终点 point3
        private vdArc CenterPointArc(object Center, object StartPoint, object EndPoint)
        {
            // Centre-based arc that reads the field bIsClockWise. The radius is the
            // centre-to-start distance, and EndPoint contributes only its angle from the centre.
            // Swapping the two angles selects the other of the two arcs between the same ends.
            double[] CenterPoint = (double[])Center;

            double radius = axvdpro.Utility.geomDistance(Center, StartPoint);
            double startAngle = axvdpro.Utility.geomAngle(Center, StartPoint);
            double endAngle = axvdpro.Utility.geomAngle(Center, EndPoint);

            if (bIsClockWise)
            {
                double temp = startAngle;
                startAngle = endAngle;
                endAngle = temp;
            }
            vdArc arc = (vdArc)axvdpro.CreateInstance(VdConstObjectType.VD_OBJ_ARC);
            arc.CenterPoint = CenterPoint;
            arc.Radius = radius;
            arc.StartAngle = startAngle;
            arc.EndAngle = endAngle;
            return arc;

        }
        /// <summary>
        /// Same as the overload above, but the direction comes from the parameter, so
        /// DrawDynamicDraft and Execute pass bIsClockWise explicitly.
        /// </summary>
        private vdArc CenterPointArc(object Center, object StartPoint, object EndPoint, bool IsClockWise)
        {
            double[] CenterPoint = (double[])Center;

            double radius = axvdpro.Utility.geomDistance(Center, StartPoint);
            double startAngle = axvdpro.Utility.geomAngle(Center, StartPoint);
            double endAngle = axvdpro.Utility.geomAngle(Center, EndPoint);

            if (IsClockWise)
            {
                double temp = startAngle;
                startAngle = endAngle;
                endAngle = temp;
            }

            vdArc arc = (vdArc)axvdpro.CreateInstance(VdConstObjectType.VD_OBJ_ARC);
            arc.CenterPoint = CenterPoint;
            arc.Radius = radius;
            arc.StartAngle = startAngle;
            arc.EndAngle = endAngle;
            return arc;
        }
        /// <summary>
        /// Ends the arc a given sweep from the start angle instead of at a point: start π/4 with
        /// sweep π/2 gives end 3π/4, or −π/4 when clockwise. Unlike the other overloads, no angles
        /// are swapped.
        /// </summary>
        private vdArc CenterPointArc(object Center, object StartPoint, double SweepAngle, bool IsClockWise)
        {
            double[] CenterPoint = (double[])Center;

            double radius = axvdpro.Utility.geomDistance(Center, StartPoint);
            double startAngle = axvdpro.Utility.geomAngle(Center, StartPoint);
            double endAngle = IsClockWise == true ? startAngle - SweepAngle : startAngle + SweepAngle;

            vdArc arc = (vdArc)axvdpro.CreateInstance(VdConstObjectType.VD_OBJ_ARC);
            arc.CenterPoint = CenterPoint;
            arc.Radius = radius;
            arc.StartAngle = startAngle;
            arc.EndAngle = endAngle;
            return arc;
        }
        #endregion
        /// <summary>
        /// Maps each English prompt key to localized text from the string resources and records the
        /// active prompt in nStep (0 to 11). Unknown keys get the default text and leave nStep
        /// unchanged. InputDispose switches on this nStep, so the numbers here and the cases there
        /// must stay paired.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string strOut = string.Empty;
            switch (strPrompt)
            {
                case "Start Point:":
                    strOut = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Beam.First point}");
                    // 0 disables the preview in DrawDynamicDraft.
                    nStep = 0;
                    break;
                case "Command:":
                    strOut = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    nStep = 1;
                    break;
                case "Next Point or [Arc,reFpoint,Undo]:":
                    strOut = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Beam.Next point}");
                    nStep = 2;
                    break;
                case "Second Point of Arc or [Line,Center,End,Undo]:":
                    strOut = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Beam.Second point of arc or[Line,Center,End,Undo]}");
                    nStep = 3;
                    break;
                case "Third Point of Arc:":
                    strOut = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Arc.Third point}");
                    nStep = 4;
                    break;
                case "Anchor point:":
                    strOut = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Beam.Anchor point}");
                    nStep = 5;
                    break;
                case "Ref point:":
                    strOut = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Beam.Ref point}");
                    nStep = 6;
                    break;
                case "Arc Center point  or[Line Mid End Undo]:":
                    strOut = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Beam.Arc.Center point or[Line Mid End Undo]}");
                    nStep = 7;
                    break;
                case "Mid Point of Arc:":
                    strOut = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Beam.Arc Mid point}");
                    nStep = 8;
                    break;
                case "End point of Arc:":
                    strOut = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Arc.End point}");
                    nStep = 9;
                    break;
                case "EndAngle of Arc or[Clock Anticlock]:":
                    strOut = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Beam.EndAngle of Arc or[Clock Anticlock]}");
                    nStep = 10;
                    break;
                case "End point of Arc or[Line Center Mid Undo]:":
                    strOut = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Beam.Arc End point or[Line Center Mid Undo]}");
                    nStep = 11;
                    break;
                default:
                    strOut = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strOut;
        }

        /// <summary>
        /// Handles typed text for the active step, case-insensitively through ToLower. A mode
        /// keyword changes fields, prompts again, and returns without posting anything. Text that
        /// fails CheckRegEx gets an invalid-point message and returns. Anything else, and u turned
        /// into Undo, is posted to the drawing control as command input.
        /// </summary>
        public override void InputDispose(string strIn)
        {
            string strParam = "Position";
            int iResult;
            switch (nStep)
            {
                case 0:
                    strParam = "Position";
                    iResult = CheckRegEx(strIn, strParam);
                    // A CheckRegEx result below 1 means the text did not match the expected
                    // format, a position here.
                    if (iResult < 1)//非点情况
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }
                    break;
                case 1://选择
                    break;
                case 2:
                    // a or arc switch to the three-point arc mode, and f switches to
                    // reference-point mode; Execute reads the new curFigure, LineMode or ArcMode
                    // after its current input returns.
                    switch (strIn.ToLower())
                    {
                        case "a":
                            strIn = "Arc";
                            axvdpro.Prompt(("Second Point of Arc or [Line,Center,End,Undo]:"));
                            curFigure = Arc;
                            ArcMode = Start_Mid_End;
                            return;
                        case "arc":
                            strIn = "Arc";
                            axvdpro.Prompt(("Second Point of Arc or [Line,Center,End,Undo]:"));
                            curFigure = Arc;
                            ArcMode = Start_Mid_End;
                            return;
                        case "f":
                            axvdpro.Prompt(("Ref point:"));
                            LineMode = ReferencePoint;
                            return;
                        case "u":
                            strIn = "Undo";
                            goto End;
                        default:
                            strParam = "Position";
                            iResult = CheckRegEx(strIn, strParam);
                            if (iResult < 1)//非点情况
                            {
                                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                                return;
                            }
                            break;
                    }

                    break;
                case 3:
                    switch (strIn.ToLower())
                    {
                        case "l":
                            axvdpro.Prompt(("Next Point or [Arc,reFpoint,Undo]:"));
                            curFigure = Line;
                            LineMode = ImmediateLine;
                            return;
                        case "c":
                            curFigure = Arc;
                            // c selects Start_Center_Angle, so after the centre Execute asks for
                            // an end angle rather than an end point.
                            ArcMode = Start_Center_Angle;
                            axvdpro.Prompt("Arc Center point  or[Line Mid End Undo]:");
                            return;
                        case "e":
                            axvdpro.Prompt(("End point of Arc or[Line Center Mid Undo]:"));
                            curFigure = Arc;
                            ArcMode = Start_End_Mid;
                            // Like the other mode keywords, this one returns without posting.
                            return;
                        case "u":
                            strIn = "Undo";
                            goto End;
                        default:
                            strParam = "Position";
                            iResult = CheckRegEx(strIn, strParam);
                            if (iResult < 1)//非点情况
                            {
                                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                                return;
                            }
                            break;
                    }
                    break;
                case 4:
                    strParam = "Position";
                    iResult = CheckRegEx(strIn, strParam);
                    if (iResult < 1)//非点情况
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }
                    break;
                case 5:
                    strParam = "Position";
                    iResult = CheckRegEx(strIn, strParam);
                    if (iResult < 1)//非点情况
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }
                    break;
                case 6:
                    strParam = "Position";
                    iResult = CheckRegEx(strIn, strParam);
                    if (iResult < 1)//非点情况
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }
                    break;
                case 7:
                    switch (strIn.ToLower())
                    {
                        case "l":
                            axvdpro.Prompt(("Next Point or [Arc,reFpoint,Undo]:"));
                            curFigure = Line;
                            LineMode = ImmediateLine;
                            return;
                        case "m":
                            axvdpro.Prompt(("Second Point of Arc or [Line,Center,End,Undo]:"));
                            curFigure = Arc;
                            ArcMode = Start_Mid_End;
                            return;
                        case "e":
                            axvdpro.Prompt(("End point of Arc or[Line Center Mid Undo]:"));
                            curFigure = Arc;
                            ArcMode = Start_End_Mid;
                            return;
                        case "u":
                            strIn = "Undo";
                            goto End;
                        default:
                            strParam = "Position";
                            iResult = CheckRegEx(strIn, strParam);
                            if (iResult < 1)//非点情况
                            {
                                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                                return;
                            }
                            break;
                    }
                    break;
                case 8:
                    strParam = "Position";
                    iResult = CheckRegEx(strIn, strParam);
                    if (iResult < 1)//非点情况
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }
                    break;
                case 9:
                    // At the end-point prompt, a switches to the angle mode, while c and ac only
                    // set the direction for centre-based arcs.
                    switch (strIn.ToLower())
                    {
                        case "a":
                            axvdpro.Prompt(("EndAngle of Arc or[Clock Anticlock]:"));
                            curFigure = Arc;
                            ArcMode = Start_Center_Angle;
                            return;
                        case "c":
                            bIsClockWise = true;
                            return;
                        case "ac":
                            bIsClockWise = false;
                            return;
                        default:
                            strParam = "Position";
                            iResult = CheckRegEx(strIn, strParam);
                            if (iResult < 1)//非点情况
                            {
                                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                                return;
                            }
                            break;
                    }
                    break;
                case 10:
                    switch (strIn.ToLower())
                    {
                        // c and ac set the direction without posting anything; any other text must
                        // pass the Double check to count as a typed angle.
                        case "c":
                            bIsClockWise = true;
                            return;
                        case "ac":
                            bIsClockWise = false;
                            return;
                        default:
                            strParam = "Double";
                            iResult = CheckRegEx(strIn, strParam);
                            if (iResult < 1)//非点情况
                            {
                                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                                return;
                            }
                            break;//double
                    }
                    // Reached only by text that passed the Double check; Execute then uses the
                    // sweep overload of CenterPointArc with the GetAngle result.
                    IsAngleByComLine = true;
                    break;
                case 11:
                    switch (strIn.ToLower())
                    {
                        case "l":
                            axvdpro.Prompt(("Next Point or [Arc,reFpoint,Undo]:"));
                            curFigure = Line;
                            LineMode = ImmediateLine;
                            return;
                        case "c":
                            axvdpro.Prompt(("Arc Center point  or[Line Mid End Undo]:"));
                            curFigure = Arc;
                            ArcMode = Start_Center_Angle;
                            return;
                        case "m":
                            axvdpro.Prompt(("Second Point of Arc or [Line,Center,End,Undo]:"));
                            curFigure = Arc;
                            ArcMode = Start_Mid_End;
                            return;
                        case "u":
                            strIn = "Undo";
                            goto End;
                        default:
                            strParam = "Position";
                            iResult = CheckRegEx(strIn, strParam);
                            if (iResult < 1)//非点情况
                            {
                                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                                return;
                            }
                            break;
                    }
                    break;
            }
            // Only point text, typed angles and Undo reach this line, and they are posted to the
            // drawing control as command input.
            End:
            axvdpro.PostCommandString(strIn);
        }

    }

}
