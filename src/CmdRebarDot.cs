/*
 * Places filled circles as rebar dots in the drawing, either one per picked point or as a row
 * spread along a span, a line or an arc. Execute runs a pick loop that keeps a modeless dialog
 * open and re-reads its settings through GetData before and after each pick. The preview handler
 * DrawDynamicDraft reads the same dialog while the cursor moves, and cancels the pending pick when
 * the single/multi mode changes so the loop restarts in the new mode. The fields figState,
 * inputState, refFigure, startPoint and endPoint carry the pick progress between Execute and the
 * preview. The CreateDotRebar*, DivideSeg and DivideArc helpers turn picks into point lists and
 * then into circles.
 */
using System;
using System.Collections;
using System.Windows.Forms;


using BELSAZO.MAF.AbstractGUI;
using VDrawI5;

using BELSAZO.Common.Geometry2D;
using AxVDrawLib5;
using BELSAZO.CAD.Gui.Rebar;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// A rebar-drawing command whose entities are filled circles of diameter dDotDiameter rather
    /// than lines.
    /// </summary>
    class CmdRebarDot : CmdRebarDraw
    {
        /// <summary>
        /// Assigns the inherited strID for this command.
        /// </summary>
        public CmdRebarDot()
        {
            strID = "HDGJ";
        }

        /// <summary>
        /// Preview callback invoked while the cursor moves; it builds the same circles Execute
        /// would add, using the cursor point in place of whichever pick is still pending, and
        /// renders them without adding them to the document.
        /// </summary>
        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            Point2D curP = new Point2D(e.currentPoint.x, e.currentPoint.y);
            // Re-reading the dialog here lets a mode switch made while a pick is pending be
            // noticed, because Execute is blocked in GetPoint at that moment.
            GetData();
            // Cancelling the pending pick makes GetPoint return null; Execute then sees
            // isMultiDraw differ from isMultiDrawOld and restarts its loop in the new mode instead
            // of returning false.
            if (isMultiDraw != isMultiDrawOld)
                axvdpro.CommandAction.Cancel();
            if (isMultiDraw)
            {
                // With no reference entity the row runs straight from startPoint to the cursor and
                // has no side offset.
                if (figState == MultiDotFigState.noneFigure)
                {
                    if (inputState == MultiDotInputState.waitSecondPoint)
                    {
                        vdCircle[] circles;
                        if (isByNumber)
                            circles = CreateDotRebarBySeg(startPoint, curP, dotNumber);
                        else
                            circles = CreateDotRebarBySeg(startPoint, curP, segDistance);
                        // A null result means the division was rejected (too short a span, too few
                        // dots, or a spacing larger than the span), so nothing is previewed.
                        if (circles == null)
                            return;
                        foreach (var item in circles)
                            e.render.DrawEntity((vdFigure)item);
                        return;
                    }
                }
                else if (figState == MultiDotFigState.line)
                {
                    // While the second point is pending, the cursor serves both as the end of the
                    // span and as the side point that picks the offset direction.
                    if (inputState == MultiDotInputState.waitSecondPoint)
                    {
                        vdCircle[] circles;
                        if (isByNumber)
                            circles = CreateDotRebarBySeg(refFigure, startPoint, curP, dotNumber, curP);
                        else
                            circles = CreateDotRebarBySeg(refFigure, startPoint, curP, segDistance, curP);
                        if (circles == null)
                            return;
                        foreach (var item in circles)
                            e.render.DrawEntity((vdFigure)item);
                        return;
                    }
                    else if (inputState == MultiDotInputState.waitSidePoint)
                    {
                        vdCircle[] circles;
                        if (isByNumber)
                            circles = CreateDotRebarBySeg(refFigure, startPoint, endPoint, dotNumber, curP);
                        else
                            circles = CreateDotRebarBySeg(refFigure, startPoint, endPoint, segDistance, curP);
                        if (circles == null)
                            return;
                        foreach (var item in circles)
                            e.render.DrawEntity((vdFigure)item);
                        return;
                    }
                }
                else if (figState == MultiDotFigState.arc)
                {
                    // Arc previews pass isCcw, which Execute sets to true before the second pick,
                    // so the span always runs counterclockwise from startPoint.
                    if (inputState == MultiDotInputState.waitSecondPoint)
                    {
                        vdCircle[] circles;
                        if (isByNumber)
                            circles = CreateDotRebarByArc(refFigure, startPoint, curP, isCcw, dotNumber, curP);
                        else
                            circles = CreateDotRebarByArc(refFigure, startPoint, curP, isCcw, segDistance, curP);
                        if (circles == null)
                            return;
                        foreach (var item in circles)
                            e.render.DrawEntity((vdFigure)item);
                        return;
                    }
                    else if (inputState == MultiDotInputState.waitSidePoint)
                    {
                        vdCircle[] circles;
                        if (isByNumber)
                            circles = CreateDotRebarByArc(refFigure, startPoint, endPoint, isCcw, dotNumber, curP);
                        else
                            circles = CreateDotRebarByArc(refFigure, startPoint, endPoint, isCcw, segDistance, curP);
                        if (circles == null)
                            return;
                        foreach (var item in circles)
                            e.render.DrawEntity((vdFigure)item);
                        return;
                    }
                }
            }
            else
            {
                // Single mode shows one dot following the cursor.
                vdCircle circle = CreateDotRebar(curP);
                e.render.DrawEntity((vdFigure)circle);
            }
        }
        /// <summary>
        /// Runs the interactive loop until a multi-dot row is finished (inputState reaches End,
        /// returning true) or a pick is cancelled without a mode change (returning false). Single
        /// mode never reaches End, so it keeps adding one dot per pick until the user cancels.
        /// </summary>
        public override bool Execute()
        {
            figState = MultiDotFigState.noneFigure;
            inputState = MultiDotInputState.waitFirstPoint;
            // The dialog is modeless (Show, not ShowDialog), so its settings can change during
            // picking; GetData reads them on each pass.
            dotRebarDlg1 = new DotRebarDlg(stringParserService);
            dotRebarDlg1.Owner = (Form)WorkbenchSingleton.Workbench;
            dotRebarDlg1.Show();
            // Every circle added by this command goes to the layer made active here.
            DrawArea.SetActiveLayer2("钢筋线");
            while (inputState != MultiDotInputState.End)
            {
                if (!GetData())
                    return false;
                // Records the mode this pass started in; every null-pick check below compares
                // against it to tell a mode-switch cancel from a user cancel.
                isMultiDrawOld = isMultiDraw;
                axvdpro.Redraw();
                if (!isMultiDraw)
                {
                    axvdpro.Prompt("拾取钢筋点");
                    double[] pt1 = axvdpro.Utility.GetPoint() as double[];
                    // A null pick with an unchanged mode is a user cancel and ends the command;
                    // with a changed mode the loop simply runs again.
                    if (pt1 == null)
                    {
                        if (isMultiDrawOld == isMultiDraw)
                            return false;
                    }
                    else
                    {
                        // Reread after the pick so a mode switched during the pick is honoured
                        // before anything is added.
                        if (!GetData())
                            return false;
                        if (!isMultiDraw)
                        {
                            vdCircle circle = CreateDotRebar((Point2D)pt1);
                            if (axvdpro.ActiveDocument.Entities.AddItem((vdFigure)circle))
                                axvdpro.ActiveDocument.Entities.Last.Invalidate();
                        }
                    }
                }
                else
                {
                    // Each multi pass starts over at the first pick, which is what the preview
                    // reads.
                    inputState = MultiDotInputState.waitFirstPoint;
                    axvdpro.Prompt("拾取钢筋点");
                    double[] pt1 = axvdpro.Utility.GetPoint() as double[];
                    if (pt1 == null)
                    {
                        if (isMultiDrawOld == isMultiDraw)
                            return false;
                    }
                    else
                    {
                        // The first pick is both the start of the row and the probe for a
                        // reference entity under the cursor.
                        startPoint = (Point2D)pt1;
                        if (!GetData())
                            return false;
                        if (isMultiDraw)
                        {
                            // The entity at the first pick decides the layout: lines give a row
                            // beside the line, arcs and circles a row beside the arc, and anything
                            // else, or nothing, a free straight row.
                            refFigure = axvdpro.ActiveDocument.GetEntityFromPOINT(pt1) as vdFigure;
                            if (refFigure == null)
                                figState = MultiDotFigState.noneFigure;
                            else
                                switch (refFigure.Type)
                                {
                                    case "VDLINE":
                                        figState = MultiDotFigState.line;
                                        break;
                                    case "VDARC":
                                        figState = MultiDotFigState.arc;
                                        break;
                                    case "VDCIRCLE":
                                        figState = MultiDotFigState.arc;//circle处理方法同圆弧                                        
                                        break;
                                    case "VDPOLYLINE":
                                        figState = MultiDotFigState.polyline;
                                        break;
                                    default:
                                        figState = MultiDotFigState.noneFigure;
                                        break;
                                }
                            // Free straight row: two picks, no side pick, and the dots lie exactly
                            // on the span.
                            if (figState == MultiDotFigState.noneFigure)
                            {
                                dotNumber = 5;
                                segDistance = 500;
                                isByNumber = true;

                                // Setting waitSecondPoint before GetPoint makes the preview draw
                                // the row from startPoint to the cursor.
                                inputState = MultiDotInputState.waitSecondPoint;
                                axvdpro.Prompt("拾取下一点");
                                double[] pt2 = axvdpro.Utility.GetPoint() as double[];
                                if (pt2 == null)
                                {
                                    if (isMultiDrawOld == isMultiDraw)
                                        return false;
                                }
                                else
                                {
                                    endPoint = (Point2D)pt2;
                                    // End is set before the dialog is reread, so the loop finishes
                                    // after this pick whatever mode GetData then reports.
                                    inputState = MultiDotInputState.End;
                                    if (!GetData())
                                        return false;
                                    if (isMultiDraw)
                                    {
                                        vdCircle[] circles;
                                        if (isByNumber)
                                            circles = CreateDotRebarBySeg(startPoint, endPoint, dotNumber);
                                        else
                                            circles = CreateDotRebarBySeg(startPoint, endPoint, segDistance);
                                        if (circles != null)
                                        {
                                            foreach (var item in circles)
                                            {
                                                if (axvdpro.ActiveDocument.Entities.AddItem((vdFigure)item))
                                                    axvdpro.ActiveDocument.Entities.Last.Invalidate();
                                            }
                                            isMultiDraw = true;
                                        }
                                    }                                    
                                }
                            }
                            else if (figState == MultiDotFigState.line)
                            {
                                // A row beside a line needs three picks: start, end, and a side
                                // point choosing which side of the line the dots sit on.
                                inputState = MultiDotInputState.waitSecondPoint;
                                axvdpro.Prompt("拾取下一点");
                                double[] pt2 = axvdpro.Utility.GetPoint() as double[];
                                if (pt2 == null)
                                {
                                    if (isMultiDrawOld == isMultiDraw)
                                        return false;
                                }
                                else
                                {
                                    endPoint = (Point2D)pt2;
                                    if (!GetData())
                                        return false;
                                    if (isMultiDraw)
                                    {
                                        // Only in this state does the preview treat the cursor as
                                        // the side point with the end fixed.
                                        inputState = MultiDotInputState.waitSidePoint;
                                        axvdpro.Prompt("拾取钢筋方向点");
                                        double[] sidePoint = axvdpro.Utility.GetPoint() as double[];
                                        if (sidePoint == null)
                                        {
                                            if (isMultiDrawOld == isMultiDraw)
                                                return false;
                                        }
                                        else
                                        {
                                            // Setting End before adding the circles makes the loop
                                            // exit after this row.
                                            inputState = MultiDotInputState.End;
                                            vdCircle[] circles;
                                            if (isByNumber)
                                                circles = CreateDotRebarBySeg(refFigure, startPoint, endPoint, dotNumber, (Point2D)sidePoint);
                                            else
                                                circles = CreateDotRebarBySeg(refFigure, startPoint, endPoint, segDistance, (Point2D)sidePoint);
                                            if (circles != null)
                                            {
                                                foreach (var item in circles)
                                                {
                                                    if (axvdpro.ActiveDocument.Entities.AddItem((vdFigure)item))
                                                        axvdpro.ActiveDocument.Entities.Last.Invalidate();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (figState == MultiDotFigState.arc)
                            {
                                // Arc spans always run counterclockwise from the first to the
                                // second pick, e.g. picks at 350° and 10° give a 20° span, not
                                // 340°.
                                isCcw = true;
                                inputState = MultiDotInputState.waitSecondPoint;
                                axvdpro.Prompt("拾取下一点");
                                double[] pt2 = axvdpro.Utility.GetPoint() as double[];
                                if (pt2 == null)
                                {
                                    if (isMultiDrawOld == isMultiDraw)
                                        return false;
                                }
                                else
                                {
                                    endPoint = (Point2D)pt2;
                                    if (!GetData())
                                        return false;
                                    // Unlike the line branch, the side pick follows without
                                    // checking whether the mode is still multi.
                                    inputState = MultiDotInputState.waitSidePoint;
                                    axvdpro.Prompt("拾取钢筋方向点");
                                    double[] sidePoint = axvdpro.Utility.GetPoint() as double[];
                                    if (sidePoint == null)
                                    {
                                        if (isMultiDrawOld == isMultiDraw)
                                            return false;
                                    }
                                    else
                                    {
                                        inputState = MultiDotInputState.End;
                                        vdCircle[] circles;
                                        if (isByNumber)
                                            circles = CreateDotRebarByArc(refFigure, startPoint, endPoint, isCcw, dotNumber, (Point2D)sidePoint);
                                        else
                                            circles = CreateDotRebarByArc(refFigure, startPoint, endPoint, isCcw, segDistance, (Point2D)sidePoint);
                                        if (circles != null)
                                        {
                                            foreach (var item in circles)
                                            {
                                                if (axvdpro.ActiveDocument.Entities.AddItem((vdFigure)item))
                                                    axvdpro.ActiveDocument.Entities.Last.Invalidate();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Closes the dialog opened by Execute before the base class resets its own state, so the
        /// dialog does not outlive the command.
        /// </summary>
        public override void Initialize()
        {
            dotRebarDlg1.Close();
            base.Initialize();
        }
        /// <summary>
        /// Copies the dialog settings into fields; it returns false only when the dialog has not
        /// been created, which callers treat as an abort.
        /// </summary>
        private bool GetData()
        {
            if (dotRebarDlg1 == null)
                return false;
            isMultiDraw = dotRebarDlg1.IsMulti;
            isByNumber = dotRebarDlg1.IsCountMode;
            dotNumber = dotRebarDlg1.DotCount;
            // The dialog spacing goes through ApplyScale, whereas the dot count is used as
            // entered.
            segDistance = ApplyScale(dotRebarDlg1.DotDis);
            return true;
        }
        /// <summary>
        /// Straight row between two free points with a fixed number of dots, both ends included;
        /// null when the span cannot be divided.
        /// </summary>
        private vdCircle[] CreateDotRebarBySeg(Point2D startt, Point2D endPt, int Num)
        {
            Point2D[] pts = DivideSeg(startt, endPt, Num);
            if (pts == null)
                return null;
            return CreateDotRebar(pts);
        }
        /// <summary>
        /// Straight row between two free points stepped by a fixed spacing from startPt; null when
        /// the span cannot be divided.
        /// </summary>
        private vdCircle[] CreateDotRebarBySeg(Point2D startPt, Point2D endPt, double dis)
        {
            Point2D[] pts = DivideSeg(startPt, endPt, dis);
            if (pts == null)
                return null;
            return CreateDotRebar(pts);
        }
        /// <summary>
        /// Row of Num dots along a picked line, offset to one side so the dots sit next to the
        /// drawn stroke; null when the figure is not a vdLine or the span cannot be divided.
        /// </summary>
        private vdCircle[] CreateDotRebarBySeg(vdFigure f, Point2D startPt, Point2D endPt, int Num, Point2D sidePt)
        {
            vdLine line = f as vdLine;
            if (line == null)
                return null;
            Point2D p1, p2;
            p1 = (Point2D)(double[])line.StartPoint;
            p2 = (Point2D)(double[])line.EndPoint;
            Line2D line2d = new Line2D(p1, p2);
            // Both picks are mapped onto the infinite line through the entity with Point2Line, so
            // the row follows the line even when the picks miss it slightly.
            startPt = GeometryEngine2D.Point2Line(startPt, line2d);
            endPt = GeometryEngine2D.Point2Line(endPt, line2d);
            Point2D[] pts = DivideSeg(startPt, endPt, Num);
            if (pts == null)
                return null;
            // Offset equals dot radius plus half the line's pen width, e.g. dot diameter 20 and
            // pen width 4 give 10 + 2 = 12, so the circle's edge meets the edge of the stroke.
            double dis = dDotDiameter / 2 + line.PenWidth / 2;
            // The side point picks the sign: left of p1→p2 keeps the offset positive, otherwise it
            // is negated, and every dot is moved by that signed amount through MovePointByLineV.
            if (!GeometryEngine2D.IsLeftToLine(sidePt, p1, p2))
                dis = -dis;
            for (int i = 0; i < pts.Length; i++)
                pts[i] = GeometryEngine2D.MovePointByLineV(pts[i], line2d, dis);
            return CreateDotRebar(pts);
        }
        /// <summary>
        /// Same as the count version above, but the row is stepped by spacing dis, and pointypedis
        /// holds the side offset.
        /// </summary>
        private vdCircle[] CreateDotRebarBySeg(vdFigure f, Point2D startPt, Point2D endPt, double dis, Point2D sidePt)
        {
            vdLine line = f as vdLine;
            if (line == null)
                return null;
            Point2D p1, p2;
            p1 = (Point2D)(double[])line.StartPoint;
            p2 = (Point2D)(double[])line.EndPoint;
            Line2D line2d = new Line2D(p1, p2);
            startPt = GeometryEngine2D.Point2Line(startPt, line2d);
            endPt = GeometryEngine2D.Point2Line(endPt, line2d);
            Point2D[] pts = DivideSeg(startPt, endPt, dis);
            if (pts == null)
                return null;
            double pointypedis = dDotDiameter / 2 + line.PenWidth / 2;
            if (!GeometryEngine2D.IsLeftToLine(sidePt, p1, p2))
                pointypedis = -pointypedis;
            for (int i = 0; i < pts.Length; i++)
                pts[i] = GeometryEngine2D.MovePointByLineV(pts[i], line2d, pointypedis);
            return CreateDotRebar(pts);
        }
        /// <summary>
        /// Row of Num dots along an arc or a circle, offset toward or away from the centre; null
        /// for any other figure or when the sweep cannot be divided.
        /// </summary>
        private vdCircle[] CreateDotRebarByArc(vdFigure f, Point2D startPt, Point2D endPt, bool isCcw, int Num, Point2D sidePt)
        {
            vdArc arc = f as vdArc;
            vdCircle circle = f as vdCircle;
            Arc2D arc2d;
            if (arc != null)
            {
                Point2D center = (Point2D)(double[])arc.CenterPoint;
                double r = arc.Radius;
                // The span starts at the angle of startPt seen from the centre and ends at the
                // angle of endPt; the picks only set angles, and the entity's own radius is used.
                double ang1 = new Vector2D(center, startPt).GetRad2PI;
                double ang2 = new Vector2D(center, endPt).GetRad2PI;
                // The raw difference is wrapped into a positive sweep in the chosen direction.
                // Example: ang1 = 350°, ang2 = 10°; counterclockwise gives 10 − 350 = −340, then
                // +360 = 20°; clockwise gives 350 − 10 = 340°, then negated to −340 so Arc2D runs
                // clockwise.
                double sweepAng = ang2 - ang1;
                if (!isCcw)
                    sweepAng = ang1 - ang2;
                if (sweepAng < 0)
                    sweepAng += Math.PI * 2;
                double sweepAng1 = sweepAng;
                if (!isCcw)
                    sweepAng1 = -sweepAng;
                arc2d = new Arc2D(center, r, ang1, sweepAng1);
            }
            else if (circle != null)
            {
                Point2D center = (Point2D)(double[])circle.CenterPoint;
                double r = circle.Radius;
                double ang1 = new Vector2D(center, startPt).GetRad2PI;
                double ang2 = new Vector2D(center, endPt).GetRad2PI;
                double sweepAng = ang2 - ang1;
                if (!isCcw)
                    sweepAng = ang1 - ang2;
                if (sweepAng < 0)
                    sweepAng += Math.PI * 2;
                double sweepAng1 = sweepAng;
                if (!isCcw)
                    sweepAng1 = -sweepAng;
                arc2d = new Arc2D(center, r, ang1, sweepAng1);
            }
            else
                return null;
            // Points come out in sweep order from the start angle, with both ends included.
            Point2D[] pts = DivideArc(arc2d, Num);
            if (pts == null)
                return null;
            // Offset equals dot radius plus half the figure's pen width, as for lines.
            double dis = dDotDiameter / 2 + f.PenWidth / 2;
            // A side point farther from the centre than the radius flips the offset negative, so
            // subtracting it below pushes dots outward; a side point inside pulls them inward.
            // Example: radius 100, offset 10, side inside gives dots at radius 90, side outside
            // gives radius 110.
            if (GeometryEngine2D.Dist2P(arc2d.Center, sidePt) > arc2d.Radius)
                dis = -dis;
            for (int i = 0; i < pts.Length; i++)
            {
                Vector2D v = new Vector2D(arc2d.Center, pts[i]);
                // A point at the centre has no direction to normalise, so it is left where it is.
                if (v.AbsoluteValue < m_dTolerance)
                    continue;
                pts[i] = pts[i] - v.Normalize() * dis;
            }
            return CreateDotRebar(pts);
        }
        /// <summary>
        /// Same as the count version above, but dots are stepped along the arc by spacing dis
        /// instead of by a fixed count.
        /// </summary>
        private vdCircle[] CreateDotRebarByArc(vdFigure f, Point2D startPt, Point2D endPt, bool isCcw, double dis,Point2D sidePt)
        {
            vdArc arc = f as vdArc;
            vdCircle circle = f as vdCircle;
            Arc2D arc2d;
            if (arc != null)
            {
                Point2D center = (Point2D)(double[])arc.CenterPoint;
                double r = arc.Radius;
                double ang1 = new Vector2D(center, startPt).GetRad2PI;
                double ang2 = new Vector2D(center, endPt).GetRad2PI;
                double sweepAng = ang2 - ang1;
                if (!isCcw)
                    sweepAng = ang1 - ang2;
                if (sweepAng < 0)
                    sweepAng += Math.PI * 2;
                double sweepAng1 = sweepAng;
                if (!isCcw)
                    sweepAng1 = -sweepAng;
                arc2d = new Arc2D(center, r, ang1, sweepAng1);
            }
            else if (circle != null)
            {
                Point2D center = (Point2D)(double[])circle.CenterPoint;
                double r = circle.Radius;
                double ang1 = new Vector2D(center, startPt).GetRad2PI;
                double ang2 = new Vector2D(center, endPt).GetRad2PI;
                double sweepAng = ang2 - ang1;
                if (!isCcw)
                    sweepAng = ang1 - ang2;
                if (sweepAng < 0)
                    sweepAng += Math.PI * 2;
                double sweepAng1 = sweepAng;
                if (!isCcw)
                    sweepAng1 = -sweepAng;
                arc2d = new Arc2D(center, r, ang1, sweepAng1);
            }
            else
                return null;
            Point2D[] pts = DivideArc(arc2d, dis);
            if (pts == null)
                return null;
            double pointypedis = dDotDiameter / 2 + f.PenWidth / 2;
            if (GeometryEngine2D.Dist2P(arc2d.Center, sidePt) > arc2d.Radius)
                pointypedis = -pointypedis;
            for (int i = 0; i < pts.Length; i++)
            {
                Vector2D v = new Vector2D(arc2d.Center, pts[i]);
                if (v.AbsoluteValue < m_dTolerance)
                    continue;
                pts[i] = pts[i] - v.Normalize() * pointypedis;
            }
            return CreateDotRebar(pts);
        }

        /// <summary>
        /// Creates one filled circle of diameter dDotDiameter centred on the point, but does not
        /// add it to the document; callers either render it as a preview or add it to Entities.
        /// </summary>
        public vdCircle CreateDotRebar(Point2D point)
        {
            vdCircle circle = axvdpro.CreateInstance(VdConstObjectType.VD_OBJ_CIRCLE) as vdCircle;
            circle.CenterPoint = (double[])point;
            circle.Radius = dDotDiameter / 2;
            circle.FillMode = VdConstFill.VD_FILL_REGULAR;
            return circle;     
        }
        /// <summary>
        /// Maps each point to a circle in the same order; null or empty input gives null, which
        /// every caller treats as nothing to draw.
        /// </summary>
        public vdCircle[] CreateDotRebar(Point2D[] pts)
        {
            if (pts == null || pts.Length <= 0)
                return null;
            vdCircle[] circles = new vdCircle[pts.Length];
            for (int i = 0; i < pts.Length; i++)
                circles[i] = CreateDotRebar(pts[i]);
            return circles;
        }

        /// <summary>
        /// Returns Num points evenly spaced from startPt to endPt inclusive. Example: (0,0) to
        /// (100,0) with Num = 5 gives spacing 100 / 4 = 25 and points at x = 0, 25, 50, 75, 100.
        /// </summary>
        public Point2D[] DivideSeg(Point2D startPt, Point2D endPt, int Num)
        {
            // At least two points are needed because the spacing divides by Num − 1.
            if (Num <= 1)
                return null;
            Point2D[] pts = new Point2D[Num];
            Vector2D v = new Vector2D(startPt, endPt);
            // A span shorter than the tolerance has no usable direction to normalise.
            if (v.AbsoluteValue < m_dTolerance)
                return null;
            double l = v.AbsoluteValue;
            v = v.Normalize();
            double dis = l / (Num - 1);
            if (dis < m_dTolerance)
                return null;
            for (int i = 0; i < Num; i++)
                pts[i] = startPt + i * dis * v;
            return pts;
        }

        /// <summary>
        /// Steps from startPt toward endPt by dis while the travelled distance is still below the
        /// length, so endPt itself is never included. Example: length 100 and dis 30 give x = 0,
        /// 30, 60, 90; dis 25 gives 0, 25, 50, 75.
        /// </summary>
        public Point2D[] DivideSeg(Point2D startPt, Point2D endPt, double dis)
        {            
            Vector2D v = new Vector2D(startPt, endPt);
            if (v.AbsoluteValue < m_dTolerance)
                return null;
            double l = v.AbsoluteValue;
            // A spacing longer than the span, or below the tolerance (which would loop almost
            // without end), is rejected.
            if (l < dis || dis < m_dTolerance)
                return null;
            v = v.Normalize();
            ArrayList list = new ArrayList();
            int i = 0;
            for (double added = 0; added < l; added += dis)
            {
                Point2D pt = startPt + added * v;                
                list.Add(pt);
                i++;
            }
            // A single dot is not treated as a row, so one point also yields null.
            if (list.Count <= 1)
                return null;
            Point2D[] pts = list.ToArray(typeof(Point2D)) as Point2D[];
            return pts;
        }

        /// <summary>
        /// Returns Num points on the arc at equal angular steps, both ends included. Example: start
        /// 0, sweep π/2, Num = 3 gives angles 0, π/4 and π/2.
        /// </summary>
        public Point2D[] DivideArc(Arc2D arc, int Num)
        {
            if (Num <= 1)
                return null;
            Point2D[] pts = new Point2D[Num];
            double sweepAng = arc.SweepAng;
            double perAng = sweepAng / (Num - 1);
            // The check is on the arc length of one step (angle times radius), so a tiny sweep or
            // radius is rejected. A negative sweep gives negative steps, so the points follow the
            // clockwise direction.
            if (Math.Abs(perAng * arc.Radius) < m_dTolerance)
                return null;
            for (int i = 0; i < Num; i++)
            {
                double ang = arc.StartAng + i * perAng;
                Vector2D v = Vector2D.GetVector(ang);
                pts[i] = arc.Center + v.Normalize() * arc.Radius;
            }
            return pts;
        }

        /// <summary>
        /// Walks the arc from its start angle in steps of dis measured along the arc, stopping
        /// before the full sweep, so the end point is excluded. Example: radius 100 and dis 50 give
        /// a step of 0.5 rad; on a π/2 (≈1.571) sweep that places points at 0, 0.5, 1.0 and 1.5
        /// rad.
        /// </summary>
        public Point2D[] DivideArc(Arc2D arc, double dis)
        {
            // A spacing longer than the whole arc cannot give two points.
            if (arc.Length < Math.Abs(dis))
                return null;
            if (arc.Radius < m_dTolerance || Math.Abs(dis) < m_dTolerance)
                return null;
            // Step angle equals arc length over radius; it takes the sign of the sweep so the walk
            // goes the same way as the arc.
            double perAng = Math.Abs(dis) / arc.Radius;
            if (arc.SweepAng < 0)
                perAng = -perAng;
            ArrayList list = new ArrayList();
            double total = 0;
            // The loop compares magnitudes so it ends correctly for clockwise arcs, where total
            // grows negative.
            while (Math.Abs(total) < Math.Abs(arc.SweepAng))
            {
                double ang = arc.StartAng + total;
                Vector2D v = Vector2D.GetVector(ang);
                Point2D pt = arc.Center + v.Normalize() * arc.Radius;
                list.Add(pt);
                total += perAng;
            }
            // Fewer than two points is not a row and yields null.
            if (list.Count <= 1)
                return null;
            Point2D[] pts = list.ToArray(typeof(Point2D)) as Point2D[];
            return pts;
        }

        /// <summary>
        /// Created by Execute and closed by Initialize; GetData reads it.
        /// </summary>
        DotRebarDlg dotRebarDlg1;
        /// <summary>
        /// Mode at the start of the current Execute pass; a difference from isMultiDraw after a
        /// null pick means the mode was switched, not that the pick was cancelled.
        /// </summary>
        bool isMultiDrawOld;
        /// <summary>
        /// True for row placement, false for one dot per pick; taken from the dialog on every
        /// GetData.
        /// </summary>
        bool isMultiDraw;
        /// <summary>
        /// Chooses between a fixed dot count (dotNumber) and a fixed spacing (segDistance) for
        /// rows.
        /// </summary>
        bool isByNumber;
        /// <summary>
        /// Direction of arc spans; Execute sets it to true before the arc picks.
        /// </summary>
        bool isCcw;
        bool isWholePline;
        /// <summary>
        /// Entity found under the first multi pick; the line and arc builders return null unless it
        /// has the matching type.
        /// </summary>
        vdFigure refFigure;
        /// <summary>
        /// First multi pick, kept for the preview while later picks are pending.
        /// </summary>
        Point2D startPoint;
        /// <summary>
        /// Second multi pick; the side-point preview uses it as the fixed end of the span.
        /// </summary>
        Point2D endPoint;

        int dotNumber;
        /// <summary>
        /// Spacing after ApplyScale.
        /// </summary>
        double segDistance;

        /// <summary>
        /// Layout chosen from the type of refFigure; Execute sets it after the first multi pick and
        /// the preview reads it.
        /// </summary>
        enum MultiDotFigState
        {
            noneFigure,
            line,
            arc,
            polyline,
            segPolyline
        }
        MultiDotFigState figState;

        /// <summary>
        /// Which pick Execute is waiting for; the preview reads it to decide what the cursor stands
        /// for, and End stops the Execute loop.
        /// </summary>
        enum MultiDotInputState
        {
            waitFirstPoint,
            waitSecondPoint,
            waitSidePoint,
            End
        }
        MultiDotInputState inputState;
    }
}
