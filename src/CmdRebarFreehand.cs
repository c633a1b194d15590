/*
 * Lets the user draw a reinforcing bar as a polyline of straight and arc segments, and shows a
 * live rubber-band preview with hooks while each point is picked. Execute runs the input loop: it
 * reads the bar and hook settings from a modeless dialog, then collects points in a line mode and
 * an arc mode. The arc mode offers three ways to define an arc: end point plus a point on the arc,
 * centre plus end angle, or second point plus end point. Each point request goes through one of
 * the Get* helpers, which put a step code in nStep and the preview data in shared fields.
 * DrawDynamicDraft reads those fields to draw the preview, and InputDispose reads the shared
 * prompt to turn typed text into options or the default. When input ends, hooks are added to the
 * polyline and the result is added to the active document.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BELSAZO.CAD;
using BELSAZO.Common.Geometry2D;
using BELSAZO.Common.Types;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.CAD.Gui;
using BELSAZO.CAD.Gui.Rebar;
using BELSAZO.CAD.Property;
namespace BELSAZO.CAD.Command
{
    //手绘钢筋
    class CmdRebarFreehand : CmdRebarDraw
    {
        /// <summary>
        /// States of the point-input loop in Execute. The outer loop keeps running while the state
        /// is WaitLinePoint, the arc loop keeps running while it is WaitArcThirdPoint_NoMidPoint,
        /// and FinishedInput ends both loops.
        /// </summary>
        enum CmdRebarFreehandState
        {
            preStart,

            WaitFirstPoint,

            WaitLinePoint,

            WaitArcMidPoint_NoThirdPoint,

            WaitArcMidPoint_WithThirdPoint,

            WaitArcThirdPoint_WithMidPoint,

            WaitArcThirdPoint_NoMidPoint,

            WaitArcCenter,

            WaitArcEndAngle_Ccw,

            WaitArcEndAngle_Cw,

            FinishedInput,

            Over
        }

        /// <summary>
        /// Step codes placed in nStep while a rubber-band prompt waits for a point;
        /// DrawDynamicDraft and InputDispose branch on them. They differ from step 1, which Execute
        /// uses to preview the committed polyline.
        /// </summary>
        private const int StepRubberRebarLine = 10000;
        private const int StepArcEndAngle = 10001;
        private const int StepArcEndAngle2 = 10002;
        private const int StepArcMidPoint = 10003;
        private const int StepArcThirdPoint = 10004;

        /// <summary>
        /// Created and shown in Execute, read by GetRebarPar and closed in Initialize.
        /// </summary>
        private FreehandRebarDlg freehandRebarDlg1;

        /// <summary>
        /// Bar being built. Each vertex carries a bulge that shapes the segment leaving it toward
        /// the next vertex, so an arc's bulge is stored on its start vertex.
        /// </summary>
        Polyline2D rebarLine1;
        HookType startHook1;
        HookDir startHookDir1;

        HookType endHook1;
        HookDir endHookDir1;

        /// <summary>
        /// Copied from the dialog by GetRebarPar, together with rebarWidth, startMargin and
        /// endMargin.
        /// </summary>
        double offsetDistance;

        double rebarWidth;

        double startMargin;

        double endMargin;
        /// <summary>
        /// Decides which of Execute's loops keeps asking for points.
        /// </summary>
        CmdRebarFreehandState cmdState = CmdRebarFreehandState.preStart;

        /// <summary>
        /// Prompt that is currently waiting. InputDispose sets its default flag or selection, and
        /// the Get* helpers hand it back to their caller.
        /// </summary>
        RebarCmdOption promptGetUserPar;
        /// <summary>
        /// Fixed end of the straight rubber-band segment; the cursor supplies the other end in
        /// DrawDynamicDraft.
        /// </summary>
        double[] rubberRebarRefPoint;

        /// <summary>
        /// Hook settings used only by the preview; each Get* helper refreshes them before it waits.
        /// </summary>
        HookType rubberRebarStartHookType = HookType.None;
        HookDir rubberRebarStartHookDir;
        HookType rubberRebarEndHookType = HookType.None;
        HookDir rubberRebarEndHookDir;
        /// <summary>
        /// Circle data for the centre-and-angle preview, set by GetArcEndAngle and GetArcEndAngle2.
        /// </summary>
        double[] rubberRebarArcCenter;
        double rubberRebarArcRadius;
        double rubberRebarArcStartAngle;

        /// <summary>
        /// Arc points for the three-point previews: first and end point for StepArcMidPoint, first
        /// and mid point for StepArcThirdPoint.
        /// </summary>
        double[] rubberArcFirstPoint;
        double[] rubberArcMidPoint;
        double[] rubberArcEndPoint;

        /// <summary>
        /// The dialog stays null until Execute creates it.
        /// </summary>
        public CmdRebarFreehand()
            : base()
        {
            strID = "TSHHJ";
            freehandRebarDlg1 = null;
        }

        /// <summary>
        /// Copies the dialog's values into fields and turns its integer hook choices into the enums
        /// used for both bar ends. Returns false only when no dialog exists. In that case Execute
        /// stops before asking for any point.
        /// </summary>
        private bool GetRebarPar()
        {

            if (null == freehandRebarDlg1)
                return false;

            //冒头钢筋伸长度
            offsetDistance = freehandRebarDlg1.OffsetDistance;

            //钢筋直径
            rebarWidth = freehandRebarDlg1.RebarWidth;

            //起始端放头
            startMargin = freehandRebarDlg1.StartMargin;

            //钢筋末段放头
            endMargin = freehandRebarDlg1.EndMargin;

            // Both ends always get the same hook type. For example, 2 gives Arc at both ends,
            // while 7 or a negative value falls to the default and gives None.
            switch (freehandRebarDlg1.HookType)
            {
                case 0:
                    startHook1 = HookType.None;
                    endHook1 = HookType.None;
                    break;
                case 1:
                    startHook1 = HookType.Prep;
                    endHook1 = HookType.Prep;
                    break;
                case 2:
                    startHook1 = HookType.Arc;
                    endHook1 = HookType.Arc;
                    break;
                case 3:
                    startHook1 = HookType.Diag;
                    endHook1 = HookType.Diag;
                    break;
                default:
                    startHook1 = HookType.None;
                    endHook1 = HookType.None;
                    break;
            }

            // 1 gives DownRight at both ends; 0 and every other value give UpLeft.
            switch (freehandRebarDlg1.HookDir)
            {
                case 0:
                    startHookDir1 = HookDir.UpLeft;
                    endHookDir1 = HookDir.UpLeft;
                    break;
                case 1:
                    startHookDir1 = HookDir.DownRight;
                    endHookDir1 = HookDir.DownRight;
                    break;
                default:
                    startHookDir1 = HookDir.UpLeft;
                    endHookDir1 = HookDir.UpLeft;
                    break;
            }
            return true;
        }

        /// <summary>
        /// Drives the whole drawing. It asks for a first point, then loops: in line mode each
        /// picked point adds a straight vertex, and in arc mode each completed arc sets the bulge
        /// on the current end vertex before the arc's end point is added. Enter, an unmatched
        /// option or a missing arc point ends input, after which hooks are added and the polyline
        /// goes into the document. An AfterWaitInput result of true at any prompt returns false at
        /// once, before anything is added.
        /// </summary>
        public override bool Execute()
        {
            cmdState = CmdRebarFreehandState.WaitFirstPoint;

            // The dialog is modeless and owned by the workbench window, so it stays open beside
            // the drawing while points are picked.
            this.freehandRebarDlg1 = new FreehandRebarDlg(stringParserService);
            this.freehandRebarDlg1.Owner = (Form)WorkbenchSingleton.Workbench;
            this.freehandRebarDlg1.Show();

            // Parameters are read once here, right after the dialog is shown; the hook settings
            // stay fixed for the rest of this run.
            if (!GetRebarPar())
                return false;

            // With step 1, DrawDynamicDraft draws the committed polyline once it has two vertices.
            nStep = 1;

            axvdpro.Prompt("first point");
            // The "as" cast gives null for any result that is not a double array, and the null
            // check below then ends the command.
            double[] FirstPoint = axvdpro.Utility.GetPoint() as double[];
            if (AfterWaitInput())
                return false;
            if (null == FirstPoint)
                return false;

            rebarLine1 = new Polyline2D();
            rebarLine1.AddVertex((Point2D)FirstPoint);

            cmdState = CmdRebarFreehandState.WaitLinePoint;
            // secondPoint always holds the current end of the bar. It is the fixed end of the next
            // rubber band and the start of the next arc.
            double[] secondPoint = FirstPoint;
            // Mirrors the polyline's vertices as raw arrays, so an undo can restore secondPoint
            // from the vertex that is now last.
            List<double[]> committedPoints = new List<double[]>();
            committedPoints.Add(FirstPoint);

            // Line mode: each pass asks for the next point or for option A (arc) or U (undo).
            // Enter selects the default, which ends input.
            while (cmdState == CmdRebarFreehandState.WaitLinePoint)
            {
                RebarCmdOption prompt11 = new RebarCmdOption();

                prompt11.PrePrompt = "指定下一点或";
                prompt11.Options
                = new string[] { "圆弧", "回退" };
                prompt11.OptionKeys
                = new string[] { "A", "U" };
                prompt11.DefaultValue = "结束";


                double[] thirdPoint = GetRubberRebarLine(ref prompt11, secondPoint, startHook1, startHookDir1, endHook1, endHookDir1);
                if (AfterWaitInput())
                    return false;
                //若有第二个点交互
                if (thirdPoint != null)
                {
                    // A picked point adds a straight segment (bulge 0) and becomes the new
                    // reference end.
                    rebarLine1.AddVertex((Point2D)thirdPoint);//插入第二个点
                    committedPoints.Add(thirdPoint);
                    secondPoint = thirdPoint;
                    continue;
                }
                else//若未进行第3个点的交互
                {
                    //回车
                    if (prompt11.IsDefaultValve)
                    {
                        // Enter with no point (IsDefaultValve set by InputDispose) finishes the
                        // bar with the segments entered so far.
                        cmdState = CmdRebarFreehandState.FinishedInput;
                        break; 
                    }

                    //圆弧
                    if (prompt11.SelectedIndex == 0)
                    {
                        // Arc mode. This loop keeps running until an option changes the state, so
                        // several arcs can follow one another from the same end point.
                        cmdState = CmdRebarFreehandState.WaitArcThirdPoint_NoMidPoint;
                        while (cmdState == CmdRebarFreehandState.WaitArcThirdPoint_NoMidPoint)
                        {
                            RebarCmdOption prompt12 = new RebarCmdOption();

                            // Options by index: 0 back to line, 1 centre, 2 second point, 3 undo.
                            // A plain pick is taken as the arc's end point.
                            prompt12.PrePrompt = "指定圆弧终点或";
                            prompt12.Options
                            = new string[] { "直线",
                          "圆心",
                          "第二点",
                          "回退" };
                            prompt12.OptionKeys
                            = new string[] { "L", "C", "S", "U" };
                            prompt12.DefaultValue = "结束";

                            //圆弧终点
                            double[] arcEndPoint = GetRubberRebarLine(ref prompt12, secondPoint, startHook1, startHookDir1, endHook1, endHookDir1);
                            if (AfterWaitInput())
                                return false;
                            //有第三个点交互
                            if (arcEndPoint != null)
                            {

                                #region 找圆弧的控制点
                                #region  第二点交互（参考点）

                                //The second point of the arc

                                RebarCmdOption prompt121 = new RebarCmdOption();
                                prompt121.PrePrompt = "指定圆弧上一点";

                                // Asks for a point on the arc while the preview bends an arc
                                // through the start, the cursor and the picked end point.
                                double[] arcMidPoint = GetArcMidPoint(ref prompt121, secondPoint, arcEndPoint, startHook1, startHookDir1, endHook1, endHookDir1);

                                if (AfterWaitInput())
                                    return false;



                                #endregion
                                #endregion

                                #region 有中间点交互（参考点）
                                if (arcMidPoint != null)//有中间点交互
                                {
                                    #region 算弧高
                                    // The arc passes through start, middle and end. Its bulge is
                                    // set on the current last vertex before the end vertex is
                                    // added, so it shapes the segment that leads to that vertex.
                                    Arc2D arc2d = new Arc2D((Point2D)secondPoint, (Point2D)arcMidPoint, (Point2D)arcEndPoint);

                                    //add the first arc and the second point of the arc
                                    rebarLine1.SetBulge(rebarLine1.VertexCount - 1, arc2d.Bulge);

                                    #endregion

                                    rebarLine1.AddVertex((Point2D)arcEndPoint);
                                    committedPoints.Add(arcEndPoint);

                                    // The state is unchanged, so the loop asks for another arc end
                                    // starting from here.
                                    secondPoint = arcEndPoint;
                                }
                                #endregion

                                #region 无中间点交互（参考点）
                                else//无中间点交互
                                {
                                    // With no middle point, the picked end point is dropped and
                                    // input finishes.
                                    cmdState = CmdRebarFreehandState.FinishedInput;
                                    break;
                                }
                                #endregion
                            }
                            else
                            {
                                if (prompt12.IsDefaultValve)
                                {
                                    cmdState = CmdRebarFreehandState.FinishedInput;
                                    break; 
                                }

                                //直线
                                if (prompt12.SelectedIndex == 0)
                                {
                                    // The arc loop ends because the state changed, and the outer
                                    // loop resumes line mode from the same end point.
                                    cmdState = CmdRebarFreehandState.WaitLinePoint;
                                }

                                else  //圆心
                                    if (prompt12.SelectedIndex == 1)
                                    {
                                        // Centre mode: pick a centre, then an end direction. The
                                        // radius and start angle come from the current end point.
                                        cmdState = CmdRebarFreehandState.WaitArcCenter;
                                        RebarCmdOption prompt13 = new RebarCmdOption();

                                        prompt13.PrePrompt = "指定圆弧圆心";

                                        double[] arcCenter = GetRubberRebarLine(ref prompt13, secondPoint, startHook1, startHookDir1, endHook1, endHookDir1);
                                        if (AfterWaitInput())
                                            return false;
                                        //有交互圆心
                                        if (arcCenter != null)
                                        {
                                            // For example, with end point (10,0) and centre (0,0),
                                            // the radius is 10 and the start angle is the
                                            // direction from the centre to (10,0).
                                            double arcRadius = axvdpro.Utility.geomDistance(secondPoint, arcCenter);

                                            double arcStartAngle = axvdpro.Utility.geomAngle(arcCenter, secondPoint);

                                            RebarCmdOption prompt14 = new RebarCmdOption();

                                            prompt14.PrePrompt = "指定圆弧的终点";
                                            prompt14.DefaultValue = "顺时针";

                                            // Returns the angle from the centre to the picked
                                            // point as a boxed double, or null when no point was
                                            // picked. In that case the arc is skipped and arc mode
                                            // continues.
                                            object arcEndAngle = GetArcEndAngle(ref prompt14, arcCenter, arcRadius, arcStartAngle, startHook1, startHookDir1, endHook1, endHookDir1);
                                            if (AfterWaitInput())
                                                return false;
                                            if (arcEndAngle != null)
                                            {
                                                // The end point is put back on the circle so the arc
                                                // keeps the radius from the start point. For
                                                // example, with centre (0,0), radius 10 and an end
                                                // angle of π/2, it becomes (10·cos, 10·sin) =
                                                // (0,10).
                                                double endAngle = (double)arcEndAngle;
                                                // Cloning keeps any entries beyond x and y from the
                                                // centre array; only the first two are replaced.
                                                double[] arcEndOnCircle = (double[])arcCenter.Clone();
                                                arcEndOnCircle[0] = arcCenter[0] + arcRadius * Math.Cos(endAngle);
                                                arcEndOnCircle[1] = arcCenter[1] + arcRadius * Math.Sin(endAngle);
                                                // The last argument (true) is the same flag the
                                                // StepArcEndAngle preview passes, so the committed
                                                // arc matches the arc shown while picking.
                                                Arc2D arcByCenter = new Arc2D((Point2D)secondPoint, (Point2D)arcEndOnCircle, (Point2D)arcCenter, true);
                                                rebarLine1.SetBulge(rebarLine1.VertexCount - 1, arcByCenter.Bulge);
                                                rebarLine1.AddVertex((Point2D)arcEndOnCircle);
                                                committedPoints.Add(arcEndOnCircle);
                                                secondPoint = arcEndOnCircle;
                                            }
                                        }
                                        // Whether or not an arc was added, the state returns to
                                        // arc mode.
                                        cmdState = CmdRebarFreehandState.WaitArcThirdPoint_NoMidPoint;
                                    }
                                    else
                                    if (prompt12.SelectedIndex == 2)//第二点
                                    {
                                        // Second-point mode: pick a point on the arc, then its end
                                        // point while the preview follows the cursor.
                                        cmdState = CmdRebarFreehandState.WaitArcMidPoint_NoThirdPoint;
                                        RebarCmdOption prompt15 = new RebarCmdOption();
                                        prompt15.PrePrompt = "指定圆弧上一点";
                                        double[] arcSecondPoint = GetRubberRebarLine(ref prompt15, secondPoint, startHook1, startHookDir1, endHook1, endHookDir1);
                                        if (AfterWaitInput())
                                            return false;
                                        if (arcSecondPoint != null)
                                        {
                                            RebarCmdOption prompt16 = new RebarCmdOption();
                                            prompt16.PrePrompt = "指定圆弧的终点";
                                            double[] arcThirdPoint = GetArcThirdPoint(ref prompt16, secondPoint, arcSecondPoint, startHook1, startHookDir1, endHook1, endHookDir1);
                                            if (AfterWaitInput())
                                                return false;
                                            if (arcThirdPoint != null)
                                            {
                                                // Arc through the current end, the picked point and
                                                // the end point. The bulge goes on the current last
                                                // vertex, as with the other arc forms.
                                                Arc2D arcBySecond = new Arc2D((Point2D)secondPoint, (Point2D)arcSecondPoint, (Point2D)arcThirdPoint);
                                                rebarLine1.SetBulge(rebarLine1.VertexCount - 1, arcBySecond.Bulge);
                                                rebarLine1.AddVertex((Point2D)arcThirdPoint);
                                                committedPoints.Add(arcThirdPoint);
                                                secondPoint = arcThirdPoint;
                                            }
                                        }
                                        // A missing point on either prompt adds nothing and leaves
                                        // arc mode running.
                                        cmdState = CmdRebarFreehandState.WaitArcThirdPoint_NoMidPoint;
                                    }
                                    else
                                    if (prompt12.SelectedIndex == 3)//回退
                                    {
                                        // Undo removes the last vertex and its mirror entry, but
                                        // never the first point. With one vertex left, nothing is
                                        // removed.
                                        if (rebarLine1.VertexCount >= 2)
                                        {
                                            rebarLine1.RemoveVertex(rebarLine1.LastIndex);
                                            committedPoints.RemoveAt(committedPoints.Count - 1);
                                        }
                                        // The vertex that is now last may hold an arc bulge toward
                                        // the removed point, so it is cleared to keep the next
                                        // segment straight.
                                        rebarLine1.SetBulge(rebarLine1.VertexCount - 1, 0.0);
                                        // The reference end moves back to the vertex that is now
                                        // last. Undo in arc mode also returns to line mode.
                                        secondPoint = committedPoints[committedPoints.Count - 1];

                                        cmdState = CmdRebarFreehandState.WaitLinePoint;
                                    }
                                    else//已输入
                                    {
                                        // Any other selection index ends input.
                                        cmdState = CmdRebarFreehandState.FinishedInput;
                                        break;
                                    }
                            }
                        }
                    }

                    else //回退
                        if (prompt11.SelectedIndex == 1)
                        {
                            // Same undo as in arc mode: at least the first vertex is kept, and its
                            // outgoing bulge is cleared.
                            if (rebarLine1.VertexCount >= 2)
                            {
                                rebarLine1.RemoveVertex(rebarLine1.LastIndex);
                                committedPoints.RemoveAt(committedPoints.Count - 1);
                            }
                            rebarLine1.SetBulge(rebarLine1.VertexCount - 1, 0.0);
                            secondPoint = committedPoints[committedPoints.Count - 1];

                            cmdState = CmdRebarFreehandState.WaitLinePoint;
                        }

                        else//结束
                        {
                            // A selection that is neither arc nor undo ends input.
                            cmdState = CmdRebarFreehandState.FinishedInput;
                            break;
                        }
                }
            }
           

            // Hooks are applied to the finished polyline using the base class hook length and half
            // the hook diameter, with the same settings the previews used.
            rebarLine1 = RebarDraw.GetSlabRebarLine(rebarLine1, dArcHookLength, dArcHookDiameter / 2, startHook1, startHookDir1, endHook1, endHookDir1);
            axvdpro.ActiveDocument.Entities.AddItem(RebarDraw.CreatePolyine(axvdpro, rebarLine1));
            return false;
        }

 

        /// <summary>
        /// Draws the preview that matches nStep. Step 1 shows the committed bar. Each rubber-band
        /// step builds a temporary polyline from the shared fields and the cursor position, adds
        /// hooks to it and renders it. It returns early when the fields for that step are not set
        /// yet.
        /// </summary>
        protected override void DrawDynamicDraft(AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
        {
            Point2D currentPoint = new Point2D(e.currentPoint.x, e.currentPoint.y);

            if (nStep == 1)
            {
                if (rebarLine1 != null && rebarLine1.VertexCount > 1)
                {
                    VDrawI5.vdPolyline cl = BELSAZO.CAD.Command.RebarDraw.CreatePolyine(axvdpro, rebarLine1);
                    e.render.DrawEntity((VDrawI5.vdFigure)cl);
                }
            }

            else
            if (nStep == StepRubberRebarLine)
            {
                // A straight segment from the fixed end to the cursor, with hooks at both ends.
                if (rubberRebarRefPoint != null && rubberRebarRefPoint.Length >= 2)
                {
                    Point2D refPoint = (Point2D)rubberRebarRefPoint;
                    Point2D_List pointList = new Point2D_List();
                    pointList.Add(refPoint);
                    pointList.Add(currentPoint);

                    Polyline2D line2d = BELSAZO.CAD.Command.RebarDraw.GetSlabRebarLine(pointList, dArcHookLength, dArcHookDiameter / 2.0, rubberRebarStartHookType, rubberRebarStartHookDir, rubberRebarEndHookType, rubberRebarEndHookDir);


                    VDrawI5.vdPolyline cl = BELSAZO.CAD.Command.RebarDraw.CreatePolyine(axvdpro, line2d);
                    e.render.DrawEntity((VDrawI5.vdFigure)cl);
                }
            }
            else
            if (nStep == StepArcEndAngle)
            {
                // Centre-and-angle preview. The start stays at the fixed start angle, and the end
                // follows the cursor's direction from the centre, both projected onto the radius.
                if (null == rubberRebarArcCenter)
                    return;

                Point2D arcCenter = (Point2D)rubberRebarArcCenter;
                double arcRadius = rubberRebarArcRadius;
                double arcStartAngle = rubberRebarArcStartAngle;

                Vector2D v_sa = Vector2D.GetVector(arcStartAngle);
                Vector2D v_ea = new Vector2D(arcCenter, currentPoint);

                // The cursor only sets the direction of the end point. Its distance from the
                // centre is ignored, so the arc keeps one radius.
                Point2D arcFirstPoint = arcCenter + v_sa.Normalize() * arcRadius;
                Point2D arcEndPoint = arcCenter + v_ea.Normalize() * arcRadius;
                Arc2D arc2d = new Arc2D(arcFirstPoint, arcEndPoint, arcCenter, true);


                Polyline2D arcRebarLine = new Polyline2D();
                arcRebarLine.AddVertex(arc2d.SttPoint, arc2d.Bulge);
                arcRebarLine.AddVertex(arc2d.EndPoint);

                // The hook is added at the start (true) and then at the end (false) of the
                // two-vertex arc.
                arcRebarLine = BELSAZO.CAD.Command.RebarDraw.AddHook(arcRebarLine, this.dArcHookLength, this.dArcHookDiameter / 2, rubberRebarStartHookType,
                             rubberRebarStartHookDir, true);
                arcRebarLine = BELSAZO.CAD.Command.RebarDraw.AddHook(arcRebarLine, this.dArcHookLength, this.dArcHookDiameter / 2, rubberRebarEndHookType,
                                 rubberRebarEndHookDir, false);

                VDrawI5.vdPolyline pl = BELSAZO.CAD.Command.RebarDraw.CreatePolyine(axvdpro, arcRebarLine);
                e.render.DrawEntity((VDrawI5.vdFigure)pl);
            }
            else
            if (nStep == StepArcEndAngle2)
            {
                if (null == rubberRebarArcCenter)
                    return;

                Point2D arcCenter = (Point2D)rubberRebarArcCenter;
                double arcRadius = rubberRebarArcRadius;
                double arcStartAngle = rubberRebarArcStartAngle;

                Vector2D v_sa = Vector2D.GetVector(arcStartAngle);
                Vector2D v_ea = new Vector2D(arcCenter, currentPoint);

                Point2D arcFirstPoint = arcCenter + v_sa.Normalize() * arcRadius;
                Point2D arcEndPoint = arcCenter + v_ea.Normalize() * arcRadius;
                // Same as StepArcEndAngle except for the false flag passed to Arc2D.
                Arc2D arc2d = new Arc2D(arcFirstPoint, arcEndPoint, arcCenter, false);


                Polyline2D arcRebarLine = new Polyline2D();
                arcRebarLine.AddVertex(arc2d.SttPoint, arc2d.Bulge);
                arcRebarLine.AddVertex(arc2d.EndPoint);

                arcRebarLine = BELSAZO.CAD.Command.RebarDraw.AddHook(arcRebarLine, this.dArcHookLength, this.dArcHookDiameter / 2, rubberRebarStartHookType,
                             rubberRebarStartHookDir, true);
                arcRebarLine = BELSAZO.CAD.Command.RebarDraw.AddHook(arcRebarLine, this.dArcHookLength, this.dArcHookDiameter / 2, rubberRebarEndHookType,
                                 rubberRebarEndHookDir, false);

                VDrawI5.vdPolyline pl = BELSAZO.CAD.Command.RebarDraw.CreatePolyine(axvdpro, arcRebarLine);
                e.render.DrawEntity((VDrawI5.vdFigure)pl);
            }
            else
            if (nStep == StepArcMidPoint)
            {
                // The cursor is the arc's middle point between the fixed start and end.
                if (null == rubberArcFirstPoint || null == rubberArcEndPoint)
                    return;

                Point2D p1 = (Point2D)rubberArcFirstPoint;
                Point2D p2 = (Point2D)rubberArcEndPoint;
                Arc2D arc2d = new Arc2D(p1, currentPoint, p2);

                Polyline2D arcRebarLine = new Polyline2D();
                arcRebarLine.AddVertex(arc2d.SttPoint, arc2d.Bulge);
                arcRebarLine.AddVertex(arc2d.EndPoint);

                arcRebarLine = BELSAZO.CAD.Command.RebarDraw.AddHook(arcRebarLine, this.dArcHookLength, this.dArcHookDiameter / 2, rubberRebarStartHookType,
                             rubberRebarStartHookDir, true);
                arcRebarLine = BELSAZO.CAD.Command.RebarDraw.AddHook(arcRebarLine, this.dArcHookLength, this.dArcHookDiameter / 2, rubberRebarEndHookType,
                                 rubberRebarEndHookDir, false);


                VDrawI5.vdPolyline cs = BELSAZO.CAD.Command.RebarDraw.CreatePolyine(axvdpro, arcRebarLine);
                e.render.DrawEntity((VDrawI5.vdFigure)cs);
            }
            else
            if (nStep == StepArcThirdPoint)
            {
                // The cursor is the arc's end point after the fixed start and middle point.
                if (null == rubberArcFirstPoint || null == rubberArcMidPoint)
                    return;

                Point2D p1 = (Point2D)rubberArcFirstPoint;
                Point2D p2 = (Point2D)rubberArcMidPoint;
                Arc2D arc2d = new Arc2D(p1, p2, currentPoint);

                Polyline2D arcRebarLine = new Polyline2D();
                arcRebarLine.AddVertex(arc2d.SttPoint, arc2d.Bulge);
                arcRebarLine.AddVertex(arc2d.EndPoint);

                arcRebarLine = BELSAZO.CAD.Command.RebarDraw.AddHook(arcRebarLine, this.dArcHookLength, this.dArcHookDiameter / 2, rubberRebarStartHookType,
                             rubberRebarStartHookDir, true);
                arcRebarLine = BELSAZO.CAD.Command.RebarDraw.AddHook(arcRebarLine, this.dArcHookLength, this.dArcHookDiameter / 2, rubberRebarEndHookType,
                                 rubberRebarEndHookDir, false);


                VDrawI5.vdPolyline cs = BELSAZO.CAD.Command.RebarDraw.CreatePolyine(axvdpro, arcRebarLine);
                e.render.DrawEntity((VDrawI5.vdFigure)cs);
            }
        }
 

        /// <summary>
        /// Closes the dialog opened by Execute before the base reset.
        /// </summary>
        public override void Initialize()
        {
            freehandRebarDlg1.Close();
            base.Initialize();
        }

        #region 绘制钢筋时的动态输入
        /// <summary>
        /// Asks for one point while DrawDynamicDraft shows a straight rubber band from refPoint. It
        /// saves nStep, switches to StepRubberRebarLine, and publishes the prompt and preview data
        /// in the shared fields. After the wait it hands the prompt back and restores the old step.
        /// It returns null when AfterWaitInput reports true or no point is picked. The caller then
        /// reads the prompt to see whether Enter or an option was given.
        /// </summary>
        public double[] GetRubberRebarLine(ref RebarCmdOption refPromt, double[] refPoint, HookType type1, HookDir dir1, HookType type2, HookDir dir2)
        {
            int nStepBefor = nStep;

            nStep = StepRubberRebarLine;

            // The prompt is shared so InputDispose can mark Enter or a typed option on it while
            // GetPoint waits.
            promptGetUserPar = refPromt;

            rubberRebarRefPoint = refPoint;
            rubberRebarStartHookType = type1;
            rubberRebarStartHookDir = dir1;
            rubberRebarEndHookType = type2;
            rubberRebarEndHookDir = dir2;

            // The prompt text (from the prompt's ToString) goes out through this class's Prompt,
            // which raises the prompt-change message.
            this.Prompt(refPromt.ToString());

            double[] val = axvdpro.Utility.GetPoint() as double[];
            if (AfterWaitInput())
                return null;

            // Hands back the shared prompt so the caller sees the default flag or selection set
            // during the wait.
            refPromt = promptGetUserPar;

            nStep = nStepBefor;
            return val;
        }

        /// <summary>
        /// Asks for the end direction of an arc around a fixed centre while the StepArcEndAngle
        /// preview runs. It returns the angle from the centre to the picked point as a boxed
        /// double, or null on no pick or when AfterWaitInput reports true.
        /// </summary>
        public object GetArcEndAngle(ref RebarCmdOption refPromt, double[] arcCenter, double radius, double startAngle, HookType type1, HookDir dir1, HookType type2, HookDir dir2)
        {
            int nStepBefor = nStep;

            nStep = StepArcEndAngle;

            promptGetUserPar = refPromt;

            rubberRebarArcCenter = arcCenter;
            rubberRebarArcRadius = radius;
            rubberRebarArcStartAngle = startAngle;
            rubberRebarStartHookType = type1;
            rubberRebarStartHookDir = dir1;
            rubberRebarEndHookType = type2;
            rubberRebarEndHookDir = dir2;

            this.Prompt(refPromt.ToString());

            double[] val = axvdpro.Utility.GetPoint() as double[];

            if (AfterWaitInput())
                return null;

            if (null == val)
                return null;
            // Only the direction of the pick counts here. The caller puts the end point back on
            // the circle using the known radius.
            double dArcEndAngle = axvdpro.Utility.geomAngle(arcCenter, val);

            refPromt = promptGetUserPar;

            nStep = nStepBefor;
            return dArcEndAngle;
        }

        /// <summary>
        /// Identical to GetArcEndAngle except that it sets StepArcEndAngle2, so the preview passes
        /// false to Arc2D instead of true.
        /// </summary>
        public object GetArcEndAngle2(ref RebarCmdOption refPromt, double[] arcCenter, double radius, double startAngle, HookType type1, HookDir dir1, HookType type2, HookDir dir2)
        {
            int nStepBefor = nStep;

            nStep = StepArcEndAngle2;

            promptGetUserPar = refPromt;

            rubberRebarArcCenter = arcCenter;
            rubberRebarArcRadius = radius;
            rubberRebarArcStartAngle = startAngle;
            rubberRebarStartHookType = type1;
            rubberRebarStartHookDir = dir1;
            rubberRebarEndHookType = type2;
            rubberRebarEndHookDir = dir2;

            this.Prompt(refPromt.ToString());

            double[] val = axvdpro.Utility.GetPoint() as double[];

            if (AfterWaitInput())
                return null;

            if (null == val)
                return null;
            double dArcEndAngle = axvdpro.Utility.geomAngle(arcCenter, val);

            refPromt = promptGetUserPar;

            nStep = nStepBefor;
            return dArcEndAngle;
        }

        /// <summary>
        /// Asks for a point on an arc whose start and end are already fixed, with the cursor
        /// previewed as the middle point. The picked point is returned as is, and AfterWaitInput is
        /// checked by the caller.
        /// </summary>
        public double[] GetArcMidPoint(ref RebarCmdOption refPromt, double[] FirstPoint, double[] thirdPoint, HookType type1, HookDir dir1, HookType type2, HookDir dir2)
        {
            int nStepBefor = nStep;

            nStep = StepArcMidPoint;

            promptGetUserPar = refPromt;

            rubberArcFirstPoint = FirstPoint;
            rubberArcEndPoint = thirdPoint;
            rubberRebarStartHookType = type1;
            rubberRebarStartHookDir = dir1;
            rubberRebarEndHookType = type2;
            rubberRebarEndHookDir = dir2;

            this.Prompt(refPromt.ToString());
            double[] val = axvdpro.Utility.GetPoint() as double[];
            
            refPromt = promptGetUserPar;

            nStep = nStepBefor;
            return val;
        }




        /// <summary>
        /// Asks for the end of an arc whose start and one point on it are fixed, with the cursor
        /// previewed as the end point. It returns null when AfterWaitInput reports true.
        /// </summary>
        public double[] GetArcThirdPoint(ref RebarCmdOption refPromt, double[] FirstPoint, double[] secondPoint, HookType type1, HookDir dir1, HookType type2, HookDir dir2)
        {
            int nStepBefor = nStep;

            nStep = StepArcThirdPoint;

            promptGetUserPar = refPromt;

            rubberArcFirstPoint = FirstPoint;
            rubberArcMidPoint = secondPoint;
            rubberRebarStartHookType = type1;
            rubberRebarStartHookDir = dir1;
            rubberRebarEndHookType = type2;
            rubberRebarEndHookDir = dir2;

            this.Prompt(refPromt.ToString());
            double[] val = axvdpro.Utility.GetPoint() as double[];
            if (AfterWaitInput())
                return null;
            refPromt = promptGetUserPar;

            nStep = nStepBefor;
            return val;
        }

        /// <summary>
        /// Shows text on the command prompt through the prompt-change message.
        /// </summary>
        public void Prompt(string str)
        {
            Msg.msgPromptChange.OnPromptChange(str);
        }


        #endregion

        /// <summary>
        /// Handles text typed while a point is awaited. During a rubber-band step with a prompt
        /// that has options or a default, Enter marks the default and a matching option is stored
        /// on the prompt. Either case issues the Esc default command so that the waiting GetPoint
        /// returns without a point and the caller reads the prompt. Any other input is posted to
        /// the drawing control as command text.
        /// </summary>
        public override void InputDispose(string strIn)
        {


            if ((nStep == StepRubberRebarLine)
                 || (nStep == StepArcEndAngle)
                   || (nStep == StepArcEndAngle2)
                     || (nStep == StepArcMidPoint)
                       || (nStep == StepArcThirdPoint)
                )
            {
                // Only prompts that offer options or a default react; other typed text goes on to
                // the point wait.
                if (promptGetUserPar.OptionsCount > 0 || null != promptGetUserPar.DefaultValue)
                {

                    // An empty input is Enter, which selects the prompt's default action, such as
                    // finishing the bar.
                    if (strIn == string.Empty)
                    {
                        promptGetUserPar.IsDefaultValve = true;
                        CmdMgr.Instance.DefaultVDrawCmd("Esc"); //复位到默认命令状态
                        return;
                    }
                    //将输入文本传到RefPromt 进行响应
                    else if (promptGetUserPar.SetSelect(strIn))
                    {
                        // The option index now sits on the shared prompt; the Esc reset ends the
                        // point wait.
                        CmdMgr.Instance.DefaultVDrawCmd("Esc"); //复位到默认命令状态
                        return;
                    }
                }
            }
            // Coordinates and any text no prompt matched go to the drawing control as a command
            // string.
            axvdpro.PostCommandString(strIn);
        }

       
        
    }
}
