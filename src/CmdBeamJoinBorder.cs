/*
 * Interactive command that joins two beam border entities, lines or arcs, by trimming or extending
 * each to a shared point. Execute asks for two picks and keeps the picked figures in f1 and f2
 * together with their pick points. It hands them to JoinFigFig, which dispatches on the entity
 * types to the line–line, arc–arc or line–arc routine. Each routine intersects the extended
 * entities and moves one end of each entity to that point, using the pick point to decide which
 * side stays; arcs on a common circle are merged instead. AfterExecute clears the highlight and
 * redraws, and Initialize resets the fields so that a new run prompts again.
 */
using System;
using VDrawI5;
using BELSAZO.Common.Geometry2D;
using BELSAZO.CAD.Command;
using BELSAZO.CAD.Gui;
namespace BELSAZO.CAD.Command
{
    class CmdBeamJoinBorder: AbstractParameterDesignCmd
    {
    

        /// <summary>
        /// First picked border; it stays highlighted during the second pick and is set back to
        /// normal in AfterExecute. Execute only prompts while this is null, so Initialize must
        /// clear it before each run.
        /// </summary>
        vdFigure f1 = null;
        /// <summary>
        /// Second picked border; it is not highlighted when selected, but AfterExecute still sets
        /// its highlight back to normal.
        /// </summary>
        vdFigure f2 = null;

        public CmdBeamJoinBorder()
        {
            this.strID = "LJLX";
        }

        /// <summary>
        /// Clears both selections before the base initialization; without this, Execute would skip
        /// both prompts and reuse the previous run's figures.
        /// </summary>
        public override void Initialize()
        {           
            f1 = null;
            f2 = null;
            base.Initialize();
        }

        #region 命令交互
        public override bool Execute()
        {
            // Receives the pick point from GetEntity; it is later cast to double[] and passed to
            // JoinFigFig as the point marking which part of the first border stays.
            object sel1 = null;
            while(f1 == null)
            {
                axvdpro.Prompt("select first beam border");
                f1 = axvdpro.Utility.GetEntity(ref sel1);
                // Checked right after the pick: when AfterWaitInput reports true, the command ends
                // with false before the picked figure is examined.
                if(this.AfterWaitInput())
                    return false;
                // A null figure ends the command instead of prompting again.
                if (f1 == null)
                {                   
                    return false;
                }
                f1.HighLight = VdConstHighLight.VdhlHighlight;
                f1.Invalidate();
                // Only entities accepted by one of the two border tests are kept; others are
                // unhighlighted and cleared so the loop prompts again.
                if (!IsBeamBorderArc(f1) && !this.IsBeamBorderLine(f1))
                {
                    f1.HighLight = VdConstHighLight.VdhlNormal;
                    f1.Invalidate();
                    f1 = null;
                    this.Notice("invalid entity,re-select");
                }
            }

            object sel2 = null;
            while(f2 == null)
            {
                axvdpro.Prompt("select second beam border");
                f2 = axvdpro.Utility.GetEntity(ref sel2);
                if (this.AfterWaitInput())
                    return false;
                if (f2 == null)
                {
                    return false;
                }
                // The second pick is rejected only when it fails both border tests and also lies
                // on a different layer than the first; a pick on the first border's layer is
                // accepted even if neither test passes.
                if (!IsBeamBorderArc(f2) && !this.IsBeamBorderLine(f2) && (f2.LayerName != f1.LayerName))
                {
                    f2 = null;
                    this.Notice("invalid entity,re-select");
                }
            }            
            // The pick points travel with the figures; the join routines use them to choose the
            // intersection and to decide which end of each entity moves.
            bool ok = this.JoinFigFig(f1, (double[])sel1, f2, (double[])sel2);
            return ok;            
        }

        /// <summary>
        /// Undoes the selection highlight on whichever figures were picked and redraws so the
        /// trimmed or extended entities show.
        /// </summary>
        public override void AfterExecute()
        {
            if(f1 != null)
                f1.HighLight = VdConstHighLight.VdhlNormal;
            if (f2 != null)
                f2.HighLight = VdConstHighLight.VdhlNormal;
            axvdpro.Redraw();
            base.AfterExecute();
        }

        /// <summary>
        /// Shows a message in the history output after translating it through ConvertPrompt; a text
        /// it does not know would print an empty line.
        /// </summary>
        private void Notice(string str)
        {
            str = this.ConvertPrompt(str);
            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(str + "\n");
        }
        #endregion

        /// <summary>
        /// Maps the three fixed English prompt keys to resource strings through the string parser;
        /// any other input yields an empty string.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string strConvertedMsg = string.Empty;

            switch (strPrompt)
            {
                case "select first beam border":
                    strConvertedMsg = stringParserService.Parse("${res:CMD.Prompt.CmdBeamJoinBorder.select first beam border}");
                    break;
                case "select second beam border":
                    strConvertedMsg = stringParserService.Parse("${res:CMD.Prompt.CmdBeamJoinBorder.select second beam border}");
                    break;
                case "invalid entity,re-select":
                    strConvertedMsg = stringParserService.Parse("${res:CMD.Prompt.CmdBeamJoinBorder.invalid entity,re-select}");
                    break;
            }

            return strConvertedMsg;
        }

        #region 核心功能
        /// <summary>
        /// 倒角梁边线
        /// </summary>
        public bool JoinFigFig(vdFigure f1, double[] remainPt1, vdFigure f2, double[] remainPt2)
        {            
            // Both casts return null for entity types other than vdLine and vdArc, and such
            // combinations fall through to the final false.
            vdLine lin1 = f1 as vdLine;
            vdArc arc1 = f1 as vdArc;

            vdLine lin2 = f2 as vdLine;
            vdArc arc2 = f2 as vdArc;

            if ((lin1 != null) && (lin2 != null))
            {
                return JoinLineLine(lin1, remainPt1, lin2, remainPt2);                
            }

            if ((arc1 != null) && (arc2 != null))
            {
                return JoinArcArc(arc1, remainPt1, arc2, remainPt2);
            }

            if ((lin1 != null) && (arc2 != null))
            {
                return JoinLineArc(lin1, remainPt1, arc2, remainPt2);
            }

            // The arc-then-line case reuses JoinLineArc by swapping the figures and their pick
            // points so the line comes first.
            if ((arc1 != null) && (lin2 != null))
            {
                return JoinLineArc(lin2, remainPt2, arc1, remainPt1);                
            }

            return false;
        }

        /// <summary>
        /// Trims or extends two lines so they meet at the intersection of their infinite
        /// extensions. Only the first intersection row is used; when IntersectWith gives no
        /// double[,], nothing changes and false is returned.
        /// </summary>
        public bool JoinLineLine(vdLine lin1, double[] remainPt1, vdLine lin2, double[] remainPt2)
        {
            double[,] fpts = lin1.IntersectWith(lin2, VdConstInters.VdIntersAppExt) as double[,];
            if (fpts != null)
            {
                Point2D interPot = new Point2D(fpts[0, 0], fpts[0, 1]);
                Point2D p1line1 = (Point2D)(double[])lin1.StartPoint;
                Point2D p2line1 = (Point2D)(double[])lin1.EndPoint;
                // The pick point is projected onto the line so the side tests below still work
                // when the pick lies slightly off the segment.
                Point2D pRemainLine1 = GeometryEngine2D.Point2Line((Point2D)remainPt1, new Line2D(p1line1, p2line1));                
                // Intersection inside the segment means trimming: the part holding the projected
                // pick stays and the other end moves. Example: line (0,0)-(10,0), intersection
                // (6,0), pick projected to (2,0) lies between start and intersection, so EndPoint
                // becomes (6,0) and 0..6 remains.
                if (GeometryEngine2D.IsOnSeg(interPot, p1line1, p2line1, m_dTolerance))
                {
                    if (GeometryEngine2D.IsOnSeg(pRemainLine1, p1line1, interPot, m_dTolerance))
                    {
                        lin1.EndPoint = (double[])interPot;
                    }
                    else if (GeometryEngine2D.IsOnSeg(pRemainLine1, interPot, p2line1, m_dTolerance))
                    {
                        lin1.StartPoint = (double[])interPot;
                    }
                    else
                    {
                        // The projection fell in neither half within tolerance: the half whose
                        // endpoint it is nearer stays, so being nearer the end point moves the
                        // start.
                        double dist1 = GeometryEngine2D.Dist2P(pRemainLine1, p1line1);
                        double dist2 = GeometryEngine2D.Dist2P(pRemainLine1, p2line1);
                        if (dist1 > dist2)
                            lin1.StartPoint = (double[])interPot;
                        else
                            lin1.EndPoint = (double[])interPot;
                    }
                }
                else
                {
                    // Intersection outside the segment means extending: the endpoint nearer the
                    // intersection moves to it. Example: (0,0)-(10,0) with intersection (15,0)
                    // gives dist1 15 and dist2 5, so EndPoint becomes (15,0).
                    double dist1 = GeometryEngine2D.Dist2P(interPot, p1line1);
                    double dist2 = GeometryEngine2D.Dist2P(interPot, p2line1);
                    if (dist1 > dist2)
                        lin1.EndPoint = (double[])interPot;
                    else
                        lin1.StartPoint = (double[])interPot;
                }
                // Update follows the endpoint change; the same steps then repeat for the second
                // line, reusing the variables with lin2's endpoints and remainPt2.
                lin1.Update();
                p1line1 = (Point2D)(double[])lin2.StartPoint;
                p2line1 = (Point2D)(double[])lin2.EndPoint;
                pRemainLine1 = GeometryEngine2D.Point2Line((Point2D)remainPt2, new Line2D(p1line1, p2line1));                
                if (GeometryEngine2D.IsOnSeg(interPot, p1line1, p2line1, m_dTolerance))
                {
                    if (GeometryEngine2D.IsOnSeg(pRemainLine1, p1line1, interPot, m_dTolerance))
                    {
                        lin2.EndPoint = (double[])interPot;
                    }
                    else if (GeometryEngine2D.IsOnSeg(pRemainLine1, interPot, p2line1, m_dTolerance))
                    {
                        lin2.StartPoint = (double[])interPot;
                    }
                    else
                    {
                        double dist1 = GeometryEngine2D.Dist2P(pRemainLine1, p1line1);
                        double dist2 = GeometryEngine2D.Dist2P(pRemainLine1, p2line1);
                        if (dist1 > dist2)
                            lin2.StartPoint = (double[])interPot;
                        else
                            lin2.EndPoint = (double[])interPot;
                    }
                }
                else
                {
                    double dist1 = GeometryEngine2D.Dist2P(interPot, p1line1);
                    double dist2 = GeometryEngine2D.Dist2P(interPot, p2line1);
                    if (dist1 > dist2)
                        lin2.EndPoint = (double[])interPot;
                    else
                        lin2.StartPoint = (double[])interPot;
                }
                lin2.Update();
                return true;
            }
            return false;
        }
   

        public bool JoinArcArc(vdArc arc1, double[] remainPt1, vdArc arc2, double[] remainPt2)
        {
            // Arcs on the same circle have no single joint, so they are merged into one arc
            // instead: the longer arc is kept and takes over the shorter arc's span.
            double dist = GeometryEngine2D.Dist2P((Point2D)(double[])arc1.CenterPoint, (Point2D)(double[])arc2.CenterPoint);
            // Same circle means the centers and the radii agree within m_dTolerance.
            if ((dist < m_dTolerance) && (Math.Abs(arc1.Radius - arc2.Radius) < m_dTolerance))
            {
                // Spans are measured counterclockwise from start to end and wrapped once into
                // positive range; for example, start 3π/2 and end π/2 give -π, which becomes π.
                double arc1Ang = arc1.EndAngle - arc1.StartAngle;
                if (arc1Ang < 0)
                    arc1Ang += Math.PI * 2.0;
                double arc2Ang = arc2.EndAngle - arc2.StartAngle;
                if (arc2Ang < 0)
                    arc2Ang += Math.PI * 2.0;

                vdArc arcPrimary, arcSave;
                // The longer arc becomes primary; on equal spans arc2 is primary.
                if (arc1Ang > arc2Ang)
                {
                    arcPrimary = arc1;
                    arcSave = arc2;
                }
                else
                {
                    arcPrimary = arc2;
                    arcSave = arc1;
                }
                arc1Ang = Math.Max(arc1Ang, arc2Ang);
                arc2Ang = Math.Min(arc1Ang, arc2Ang);
                // The overlap is classified by whether the shorter arc's endpoints fall inside the
                // primary span, using IsInAngle's 0.1 radian tolerance at the ends.
                if (IsInAngle(arcSave.StartAngle, arcPrimary.StartAngle, arcPrimary.EndAngle, true))
                {
                    // Both ends inside: the primary stays unchanged, and the shorter arc is erased
                    // unless the primary's start angle falls inside the shorter arc's span.
                    if (IsInAngle(arcSave.EndAngle, arcPrimary.StartAngle, arcPrimary.EndAngle, true))
                    {
                        //插入角度在内
                        if (!IsInAngle(arcPrimary.StartAngle, arcSave.StartAngle, arcSave.EndAngle, true) || !this.IsInAngle(arcSave.EndAngle, arcSave.StartAngle, arcSave.EndAngle, true))
                            arcSave.Erase();

                        return true;
                    }
                    else
                    {
                        // Only the start overlaps: the primary's end is carried to the shorter
                        // arc's end, so the merged arc covers both.
                        arcPrimary.EndAngle = arcSave.EndAngle;
                        arcPrimary.Update();
                        arcSave.Erase();
                        return true;
                    }
                }
                else
                {
                    if (IsInAngle(arcSave.EndAngle, arcPrimary.StartAngle, arcPrimary.EndAngle, true))
                    {
                        // Only the end overlaps: the primary's start is carried back to the
                        // shorter arc's start.
                        arcPrimary.StartAngle = arcSave.StartAngle;
                        arcPrimary.Update();
                        arcSave.Erase();
                        return true;
                    }
                    else
                    {
                        // Neither end overlaps, so the arcs are disjoint on one circle: arc1 is
                        // stretched across the gap to take in arc2's span, and arc2 is erased
                        // whichever arc was primary; the pick on arc2 sets the direction.
                        Vector2D vec = new Vector2D((Point2D)(double[])arc2.CenterPoint, (Point2D)remainPt2);
                        // angle1 and angle2 are the pick's counterclockwise offsets from arc2's
                        // start and end, folded into [0, π); for example, an offset of 3π/2
                        // becomes π/2.
                        double angle1 = vec.GetRad2PI - arc2.StartAngle;                        
                        if (angle1 < 0)
                            angle1 += Math.PI * 2;
                        if (angle1 >= Math.PI)
                            angle1 -= Math.PI;

                        double angle2 = vec.GetRad2PI - arc2.EndAngle;                        
                        if (angle2 < 0)
                            angle2 += Math.PI * 2;
                        if (angle2 >= Math.PI)
                            angle2 -= Math.PI;
                        // A smaller offset from arc2's start moves arc1's end to arc2's end;
                        // otherwise arc1's start moves to arc2's start.
                        if (angle1 < angle2)
                        {
                            arc1.EndAngle = arc2.EndAngle;
                            arc1.Update();
                            arc2.Erase();
                        }
                        else
                        {
                            arc1.StartAngle = arc2.StartAngle;
                            arc1.Update();
                            arc2.Erase();
                        }
                        return true;
                    }
                }
            }

            // Different circles: the extended arcs are intersected, expecting one touching point
            // or two crossings; any other count returns false with nothing changed.
            double[,] fpts = arc1.IntersectWith(arc2, VdConstInters.VdIntersAppExt) as double[,];
            if (fpts != null)
            {
                if ((fpts.GetLength(0) == 1) || (fpts.GetLength(0) == 2))
                {
                    double[] pt = { fpts[0, 0], fpts[0, 1] };
                    double[] realJoinPt = pt;
                    // With two candidates, the one with the smaller summed distance to both picks
                    // wins, and ties go to the first. Example: picks (0,0) and (2,0) with
                    // candidates (1,0) and (1,5) give sums 2 and about 10.2, so (1,0) is used.
                    if (fpts.GetLength(0) == 2)
                    {
                        double[] pt1 = { fpts[0, 0], fpts[0, 1] };
                        double[] pt2= { fpts[1, 0], fpts[1, 1] };
                        double dist3 = GeometryEngine2D.Dist2P((Point2D)remainPt1, (Point2D)pt1) + GeometryEngine2D.Dist2P((Point2D)remainPt2, (Point2D)pt1);
                        double dist4 = GeometryEngine2D.Dist2P((Point2D)remainPt1, (Point2D)pt2) + GeometryEngine2D.Dist2P((Point2D)remainPt2, (Point2D)pt2);
                        realJoinPt = dist3 > dist4 ? pt2 : pt1;                       
                    }

                    // The join point's and the pick's angles about arc1's center are made relative
                    // to its start angle and wrapped into positive range, so they compare directly
                    // with the span arccot.
                    Vector2D jointVec = new Vector2D((Point2D)(double[])arc1.CenterPoint, (Point2D)realJoinPt);
                    double angleJoin = jointVec.GetRad2PI;                    
                    Vector2D remainVec = new Vector2D((Point2D)(double[])arc1.CenterPoint, (Point2D)remainPt1);
                    double angleRemain = remainVec.GetRad2PI;                    
                    angleJoin = angleJoin - arc1.StartAngle;
                    if (angleJoin < 0)
                        angleJoin += Math.PI * 2;
                    angleRemain = angleRemain - arc1.StartAngle;
                    if (angleRemain < 0)
                        angleRemain += Math.PI * 2;
                    double arccot = arc1.EndAngle - arc1.StartAngle;
                    if (arccot < 0)
                        arccot += Math.PI * 2;
                    // angleD and dAngleDtemp fold the pick's offset from the start and from the
                    // end into [0, π); they pick the side when the plain range tests fail.
                    // Example: angleRemain 3π/2 gives angleD π/2.
                    double angleD = angleRemain;
                    if (angleD >= Math.PI)
                        angleD -= Math.PI;
                    double dAngleDtemp = Math.Abs(angleRemain - arccot);
                    if (dAngleDtemp >= Math.PI)
                        dAngleDtemp -= Math.PI;
                    // Join point inside arc1's span means trimming, keeping the part that holds
                    // the pick. Example: start 0, end π/2, join at π/3, pick at π/6; angleRemain
                    // π/6 is below angleJoin π/3, so EndAngle becomes π/3 and 0..π/3 remains.
                    if ((angleJoin >= 0) && (angleJoin <= arccot))
                    {
                        if ((angleRemain >= 0) && (angleRemain < angleJoin))
                        {
                            // Relative angles turn back into absolute ones by adding the current
                            // start angle before they are assigned.
                            arc1.EndAngle = angleJoin + arc1.StartAngle;
                            arc1.Update();
                        }
                        else if ((angleRemain >= angleJoin) && (angleRemain <= arccot))
                        {
                            arc1.StartAngle = angleJoin + arc1.StartAngle;
                            arc1.Update();
                        }
                        else
                            if (angleD < dAngleDtemp)
                            {
                                // Reached when the pick lies outside the span and angleD is
                                // smaller than dAngleDtemp: the start side stays and the end
                                // moves.
                                arc1.EndAngle = angleJoin + arc1.StartAngle;
                                arc1.Update();
                            }
                            else
                            {
                                arc1.StartAngle = angleJoin + arc1.StartAngle;
                                arc1.Update();
                            }
                    }
                    else
                    {
                        // Join point beyond arc1's span means extending: when angleD is smaller
                        // than dAngleDtemp the start angle moves to the join point, otherwise the
                        // end angle does.
                        if (angleD < dAngleDtemp)
                        {
                            arc1.StartAngle = (angleJoin + arc1.StartAngle);
                            arc1.Update();
                        }
                        else
                        {
                            arc1.EndAngle = angleJoin + arc1.StartAngle;
                            arc1.Update();
                        }
                    }
                    // The same procedure runs for arc2 about its own center with remainPt2;
                    // realJoinPt is shared, so both arcs end at the same point.
                    jointVec = new Vector2D((Point2D)(double[])arc2.CenterPoint, (Point2D)realJoinPt);
                    angleJoin = jointVec.GetRad2PI;
                    remainVec = new Vector2D((Point2D)(double[])arc2.CenterPoint, (Point2D)remainPt2);
                    angleRemain = remainVec.GetRad2PI;                  
                    angleJoin = angleJoin - arc2.StartAngle;
                    if (angleJoin < 0)
                        angleJoin += Math.PI * 2.0;
                    angleRemain = angleRemain - arc2.StartAngle;
                    if (angleRemain < 0)
                        angleRemain += Math.PI * 2.0;
                    arccot = arc2.EndAngle - arc2.StartAngle;
                    if (arccot < 0)
                        arccot += Math.PI * 2.0;
                    angleD = angleRemain;
                    if (angleD >= Math.PI)
                        angleD -= Math.PI;
                    dAngleDtemp = Math.Abs(angleRemain - arccot);
                    if (dAngleDtemp >= Math.PI)
                        dAngleDtemp -= Math.PI;
                    if ((angleJoin >= 0) && (angleJoin <= arccot))
                    {
                        if ((angleRemain >= 0) && (angleRemain < angleJoin))
                        {
                            arc2.EndAngle = angleJoin + arc2.StartAngle;
                            arc2.Update();
                        }
                        else if ((angleRemain >= angleJoin) && (angleRemain <= arccot))
                        {
                            arc2.StartAngle = angleJoin + arc2.StartAngle;
                            arc2.Update();
                        }
                        else
                        {
                            if (angleD < dAngleDtemp)
                            {
                                arc2.EndAngle = angleJoin + arc2.StartAngle;
                                arc2.Update();
                            }
                            else
                            {
                                arc2.StartAngle = angleJoin + arc2.StartAngle;
                                arc2.Update();
                            }
                        }
                    }
                    else
                        if (angleD < dAngleDtemp)
                        {
                            arc2.StartAngle = angleJoin + arc2.StartAngle;
                            arc2.Update();
                        }
                        else
                        {
                            arc2.EndAngle = angleJoin + arc2.StartAngle;
                            arc2.Update();
                        }
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Tests whether angle lies on the span running counterclockwise from startAngle to
        /// endAngle, or the reverse when isCcw is false. All three are first normalized into [0,
        /// 2π), and an angle within 0.1 radian of either end counts as inside. Example: angle 6.2,
        /// start 6.0, end 0.5 shift to 0.2 and about 0.78, so true.
        /// </summary>
        private bool IsInAngle(double angle, double startAngle, double endAngle, bool isCcw)
        {
            double minAngle = 0.1;
            while (angle < 0.0)
            {
                angle += Math.PI * 2;
            }
            while (angle >= Math.PI * 2)
            {
                angle -= Math.PI * 2;
            }
            while (startAngle < 0.0)
            {
                startAngle += Math.PI * 2.0;
            }
            while (startAngle >= Math.PI * 2.0)
            {
                startAngle -= Math.PI * 2.0;
            }
            while (endAngle < 0.0)
            {
                endAngle += Math.PI * 2;
            }
            while (endAngle >= Math.PI * 2)
            {
                endAngle -= Math.PI * 2;
            }
            if (Math.Abs(startAngle - angle) < minAngle || Math.Abs(endAngle - angle) < minAngle)
                return true;
            // A clockwise test swaps start and end so the same counterclockwise check applies.
            if (!isCcw)
            {
                double temp = endAngle;
                endAngle = startAngle;
                startAngle = temp;
            }
            endAngle -= startAngle;
            if (endAngle < 0.0)
            {
                endAngle += Math.PI * 2.0;
            }
            angle -= startAngle;
            if (angle < 0.0)
            {
                angle += Math.PI * 2.0;
            }
            if (angle >= 0.0 && angle <= endAngle)
                return true;
            return false;
        }
        /// <summary>
        /// Angle swept counterclockwise from the center-to-startPt direction to the center-to-endPt
        /// direction, folded into [0, π) by subtracting π; directions 0 and 3π/2 give π/2.
        /// </summary>
        private double IncludeAngle(double[] center, double[] startPt, double[] endPt)
        {
            Vector2D vec = new Vector2D((Point2D)center, (Point2D)startPt);
            Vector2D vec2 = new Vector2D((Point2D)center, (Point2D)endPt);
            double angle = vec2.GetRad2PI - vec.GetRad2PI;
            if (angle < 0)
                angle += Math.PI * 2.0;
            if (angle >= Math.PI)
                angle -= Math.PI;
            return angle;
        }
        /// <summary>
        /// Joins a line and an arc at one intersection of their extensions: the point is chosen as
        /// in JoinArcArc, the line is trimmed or extended as in JoinLineLine using remainPt1, and
        /// the arc as in JoinArcArc using remainPt2.
        /// </summary>
        public bool JoinLineArc(vdLine line, double[] remainPt1, vdArc arc, double[] remainPt2)
        {
            // A null result returns false before either entity is touched.
            double[,] fpts = line.IntersectWith(arc, VdConstInters.VdIntersAppExt) as double[,]; 
            if (fpts == null)
                return false;
            if ((fpts.GetLength(0) == 1) || (fpts.GetLength(0) == 2))
            {
                Point2D interPot = new Point2D(fpts[0, 0], fpts[0, 1]);

                if (fpts.GetLength(0) == 2)
                {
                    Point2D interPot1 = new Point2D(fpts[0, 0], fpts[0, 1]);
                    Point2D interPot2 = new Point2D(fpts[1, 0], fpts[1, 1]);
                    double dist3 = GeometryEngine2D.Dist2P((Point2D)remainPt1, interPot1) + GeometryEngine2D.Dist2P((Point2D)remainPt2, interPot1);
                    double dist4 = GeometryEngine2D.Dist2P((Point2D)remainPt1, interPot2) + GeometryEngine2D.Dist2P((Point2D)remainPt2, interPot2);
                    interPot = dist3 > dist4 ? interPot2 : interPot1;
                }

                Point2D p1line = (Point2D)(double[])line.StartPoint;
                Point2D p2line = (Point2D)(double[])line.EndPoint;
                Point2D pRemainLine = GeometryEngine2D.Point2Line((Point2D)remainPt1, new Line2D(p1line, p2line));
                if (GeometryEngine2D.IsOnSeg(interPot, p1line, p2line, m_dTolerance))
                {
                    if (GeometryEngine2D.IsOnSeg(pRemainLine, p1line, interPot, m_dTolerance))
                    {
                        line.EndPoint = (double[])interPot;
                    }
                    else if (GeometryEngine2D.IsOnSeg(pRemainLine, interPot, p2line, m_dTolerance))
                    {
                        line.StartPoint = (double[])interPot;
                    }
                    else
                    {
                        double dist1 = GeometryEngine2D.Dist2P(pRemainLine, p1line);
                        double dist2 = GeometryEngine2D.Dist2P(pRemainLine, p2line);
                        if (dist1 > dist2)
                            line.StartPoint = (double[])interPot;
                        else
                            line.EndPoint = (double[])interPot;
                    }
                }
                else
                {
                    double dist1 = GeometryEngine2D.Dist2P(interPot, p1line);
                    double dist2 = GeometryEngine2D.Dist2P(interPot, p2line);
                    if (dist1 > dist2)
                        line.EndPoint = (double[])interPot;
                    else
                        line.StartPoint = (double[])interPot;
                }
                // The line is updated before the arc is examined; the arc steps reuse interPot,
                // the same point the line now ends at.
                line.Update();
                Vector2D jointVec = new Vector2D((Point2D)(double[])arc.CenterPoint, interPot);
                double angleJoin = jointVec.GetRad2PI;             
                Vector2D remainVec = new Vector2D((Point2D)(double[])arc.CenterPoint, (Point2D)remainPt2);
                double angleRemain = remainVec.GetRad2PI;
                angleJoin = angleJoin - arc.StartAngle;
                if (angleJoin < 0)
                    angleJoin += Math.PI * 2.0;
                angleRemain = angleRemain - arc.StartAngle;
                if (angleRemain < 0)
                    angleRemain += Math.PI * 2.0;
                double arccot = arc.EndAngle - arc.StartAngle;
                if (arccot < 0)
                    arccot += Math.PI * 2.0;
                double angleD = angleRemain;
                if (angleD >= Math.PI)
                    angleD -= Math.PI;
                double dAngleDtemp = Math.Abs(angleRemain - arccot);
                if (dAngleDtemp >= Math.PI)
                    dAngleDtemp -= Math.PI;
                // The same trim-or-extend rules as for arc1 in JoinArcArc, applied to this arc's
                // start-relative angles.
                if ((angleJoin >= 0) && (angleJoin <= arccot))
                {
                    if ((angleRemain >= 0) && (angleRemain < angleJoin))
                    {
                        arc.EndAngle = angleJoin+ arc.StartAngle;
                        arc.Update();
                    }
                    else if ((angleRemain >= angleJoin) && (angleRemain <= arccot))
                    {
                        arc.StartAngle = angleJoin + arc.StartAngle;
                        arc.Update();
                    }
                    else
                        if (angleD < dAngleDtemp)
                        {
                            arc.EndAngle = angleJoin + arc.StartAngle;
                            arc.Update();
                        }
                        else
                        {
                            arc.StartAngle = angleJoin + arc.StartAngle;
                            arc.Update();
                        }
                }
                else
                    if (angleD < dAngleDtemp)
                    {
                        arc.StartAngle = angleJoin + arc.StartAngle;
                        arc.Update();
                    }
                    else
                    {
                        arc.EndAngle = angleJoin + arc.StartAngle;
                        arc.Update();
                    }
                return true;
            }
            return false;
        }
        #endregion
        
    }
}
