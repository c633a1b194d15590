/*
 * Finds walls in a drawing by pairing parallel wall-layer lines or concentric wall-layer arcs, and
 * offsets or draws wall borders. FindAllWall first asks SearchWallWidth for the spacings that
 * occur most often. For each width in that order it calls FindOptimalOtherWallBorder on each
 * remaining border, which scores candidates with RelationOfParallels, itself built on Distance and
 * MidPoint. Each pair becomes a DoubleLine, and paired borders are removed from the caller's list.
 * OffsetBoder and DrawWallBySingleAxis edit or add entities in the document directly, and three
 * small commands at the end forward view actions to the drawing control.
 */
using System;
using System.Collections.Generic;
using VDrawI5;
using System.Collections;
using BELSAZO.Common.Geometry2D;

namespace BELSAZO.CAD.Command
{
    public class WallOperate
    {
        private enum RelationOfWall
        {
            Unattached = 0x0,
            ParallelAttach = 0x2,
            JoinOnLine = 0x3,
            IntersectMidMid = 0x5,
            IntersectMidEnd = 0x6,
            IntersectEndMid = 0xA,
            IntersectEndEnd = 0xE,
        }

        public WallOperate()
        {
        }

        /// <summary>
        /// Mutates WallBorder: every border that ends up in a returned DoubleLine is removed from
        /// it, so afterwards it holds only unpaired borders. When SearchWallWidth finds no widths,
        /// the result is an empty list.
        /// </summary>
        public static ArrayList FindAllWall(ArrayList WallBorder)
        {
            ArrayList retWallLine = new ArrayList();
            // Widths come back most frequent first, so the commonest wall thickness gets first
            // claim on each border.
            ArrayList WallWids = WallOperate.SearchWallWidth(WallBorder);
            int i = 0;
            // Stops early once every border has been paired.
            while ((i < WallWids.Count) && (WallBorder.Count > 0))
            {
                int j = 0;
                vdFigure OtherBorder;
                // delLst holds borders already used as the first side in this width pass; they
                // stay in WallBorder until the pass ends rather than being removed while j indexes
                // the list.
                ArrayList delLst = new ArrayList();
                while (j < WallBorder.Count)
                {
                    // Candidates are rebuilt at each step from the current list minus the first
                    // sides already paired, so a border can join at most one pair.
                    ArrayList candidates = new ArrayList(WallBorder);
                    foreach (object paired in delLst)
                    {
                        candidates.Remove(paired);
                    }
                    OtherBorder = WallOperate.FindOptimalOtherWallBorder((vdFigure)WallBorder[j], (double)WallWids[i], candidates);
                    if (OtherBorder != null)
                    {
                        DoubleLine WallLine = new DoubleLine((vdFigure)WallBorder[j], OtherBorder);
                        retWallLine.Add(WallLine);
                        delLst.Add(WallBorder[j]);
                        // The partner leaves the list at once, so later steps cannot pick it again
                        // or visit it as a first side.
                        WallBorder.Remove(OtherBorder);
                    }
                    j++;
                }
                // First sides are removed only after the inner loop, before the next width is
                // tried.
                foreach (vdFigure delborder in delLst)
                {
                    WallBorder.Remove(delborder);
                }
                i++;
            }
            return retWallLine;
        }

        /// <summary>
        /// Returns distinct spacings ordered by how many borders have them as their nearest
        /// parallel partner, most frequent first; ties keep first-seen order.
        /// </summary>
        public static ArrayList SearchWallWidth(ArrayList WallBorders)
        {
            ArrayList WallWid = new ArrayList();
            // Index-aligned with WallWid: WallWid_Weight[k] counts how often WallWid[k] was seen,
            // and the two lists are always swapped together.
            ArrayList WallWid_Weight = new ArrayList();
            int i = 0;
            while (i < WallBorders.Count)
            {
                // 1E+100 marks that no partner has been found; a border whose pairs all give a
                // non-positive spacing or overlap contributes no width.
                double MinWid = 1E+100;
                // j starts at i, so each pair is seen only from its earlier border, and a border
                // with no later partner adds nothing.
                int j = i;
                while (j < WallBorders.Count)
                {
                    double[] sizes = WallOperate.RelationOfParallels((vdFigure)WallBorders[i], (vdFigure)WallBorders[j]);
                    if (((sizes[0] > 0.0) && (sizes[1] > 0.0)) && (sizes[0] < MinWid))
                    {
                        MinWid = sizes[0];
                    }
                    j++;
                }
                if (MinWid < 1E+100)
                {
                    if (WallWid.Count != 0)
                    {
                        bool isFind = false;
                        int n = 0;
                        while ((!isFind) && (n < WallWid.Count))
                        {
                            // Widths are matched by exact double equality, so spacings that differ
                            // only by rounding are counted as separate widths.
                            if (MinWid == ((double)WallWid[n]))
                            {
                                isFind = true;
                            }
                            n++;
                        }
                        if (isFind)
                        {
                            // The search loop advanced n one past the match, so step back to it.
                            n--;
                            WallWid_Weight[n] = ((int)WallWid_Weight[n]) + 1;
                            int x = n;
                            // Bubbles the incremented entry toward the front while its count is
                            // strictly higher than its predecessor's, keeping both lists sorted by
                            // descending count. Example: spacings 120, 240, 240 in that order
                            // first give [120, 240] with counts [1, 1]; then 240 rises to 2 and
                            // swaps ahead, so the result is [240, 120].
                            while (x > 0)
                            {
                                if (((int)WallWid_Weight[x]) > ((int)WallWid_Weight[x - 1]))
                                {
                                    double a = (double)WallWid[x - 1];
                                    int b = (int)WallWid_Weight[x - 1];
                                    WallWid[x - 1] = WallWid[x];
                                    WallWid_Weight[x - 1] = WallWid_Weight[x];
                                    WallWid[x] = a;
                                    WallWid_Weight[x] = b;
                                }
                                x--;
                            }
                        }
                        else if (!isFind)
                        {
                            WallWid.Add(MinWid);
                            WallWid_Weight.Add(1);
                        }
                    }
                    else
                    {
                        WallWid.Add(MinWid);
                        WallWid_Weight.Add(1);
                    }
                }
                i++;
            }
            return WallWid;
        }

        //新增OffsetBoder
        public static bool OffsetBoder(vdFigure Border1, double distance)
        {


            // Moves the given line or arc in place; figures that are neither are left alone, and
            // the method returns true in every case.
            vdLine borderLine = Border1 as vdLine;
            vdArc borderArc = Border1 as vdArc;
            if (borderLine != null)
            {
                Point2D point1 = new Point2D(((double[])borderLine.StartPoint)[0], ((double[])borderLine.StartPoint)[1]);
                Point2D point2 = new Point2D(((double[])borderLine.EndPoint)[0], ((double[])borderLine.EndPoint)[1]);

                // LineOffset receives distance for both end points and hands the moved ends back
                // through the ref arguments.
                GeometryEngine2D.LineOffset(ref point1, ref point2, distance, distance);

                // The new ends are written with Z = 0, so any elevation the line had is dropped.
                double[] dpoint1 = new double[3] { point1.x, point1.y, 0.0 };
                double[] dpoint2 = new double[3] { point2.x, point2.y, 0.0 };
                borderLine.StartPoint = dpoint1;
                borderLine.EndPoint = dpoint2;
                borderLine.Invalidate();
            }
            else if (borderArc != null)
            {
                // Both angle orders shrink the radius by distance; when start and end angles are
                // equal, neither branch runs and the radius is unchanged.
                if (borderArc.EndAngle > borderArc.StartAngle)
                {
                    borderArc.Radius -= distance;
                }
                else if (borderArc.EndAngle < borderArc.StartAngle)
                    borderArc.Radius -= distance;
                borderArc.Invalidate();
            }
            return true;
        }

        //重载OffsetBoder添加变量DeleOld  主要用于判断是否偏置原线
        public static bool OffsetBoder(AxVDrawLib5.AxVDraw axvdpro,vdFigure Border1, double distance,bool DeleOld)
        {


            // With DeleOld true, Border1 is edited in place as in the other overload; with false,
            // Border1 is left untouched and the offset copy is added to the active document.
            vdLine borderLine = Border1 as vdLine;
            vdArc borderArc = Border1 as vdArc;
            if (borderLine != null)
            {
                Point2D point1 = new Point2D(((double[])borderLine.StartPoint)[0], ((double[])borderLine.StartPoint)[1]);
                Point2D point2 = new Point2D(((double[])borderLine.EndPoint)[0], ((double[])borderLine.EndPoint)[1]);

                GeometryEngine2D.LineOffset(ref point1, ref point2, distance, distance);

                double[] dpoint1 = new double[3] { point1.x, point1.y, 0.0 };
                double[] dpoint2 = new double[3] { point2.x, point2.y, 0.0 };
                if (DeleOld == true)
                {
                    borderLine.StartPoint = dpoint1;
                    borderLine.EndPoint = dpoint2;
                    borderLine.Invalidate();
                }
                else
                {
                    vdLine NewBorderLine = axvdpro.ActiveDocument.Entities.AddLine(dpoint1, dpoint2) as vdLine;
                    NewBorderLine.Invalidate();
                }
            }
            else if (borderArc != null)
            {
                double NewRadius=0;
                // Unlike the other overload, equal start and end angles take the else branch, so
                // the radius always shrinks by distance.
                if (borderArc.EndAngle > borderArc.StartAngle)
                {
                    NewRadius = borderArc.Radius - distance;
                }
                else
                {
                    NewRadius = borderArc.Radius - distance;
                }
                if (DeleOld == true)
                {
                    borderArc.Radius = NewRadius;
                    borderArc.Invalidate();
                }
                else
                {
                    // The copy keeps the source arc's centre and angles; only the radius differs.
                    vdArc NewborderArc = axvdpro.ActiveDocument.Entities.AddArc(borderArc.CenterPoint, NewRadius, borderArc.StartAngle, borderArc.EndAngle) as vdArc;
                    NewborderArc.Invalidate();
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the best partner for Border1 in WallBorder for the target spacing WallWidth.
        /// Returns null when Border1 is not a wall-layer line or arc, or when no candidate
        /// qualifies.
        /// </summary>
        public static vdFigure FindOptimalOtherWallBorder(vdFigure Border1, double WallWidth, ArrayList WallBorder)
        {
            vdFigure retOtherWallBorder = null;
            // The sign is ignored, so -240 and 240 give the same search.
            WallWidth = Math.Abs(WallWidth);
            // HitChecked and HitLine are index-aligned: HitLine[k] holds the [spacing, overlap]
            // pair for HitChecked[k].
            ArrayList HitChecked = new ArrayList();
            ArrayList HitLine = new ArrayList();

            // The lowest score wins; 1e+100 means nothing has been picked yet, and ties keep the
            // earlier candidate.
            double MinMatchScale = 1e+100;

            if ((WallOperate.IsWallBorderArc(Border1) || WallOperate.IsWallBorderLine(Border1)))
            {

                vdLine borderLine = Border1 as vdLine;
                vdArc borderArc = Border1 as vdArc;
                for (int i = 0; i < WallBorder.Count; i++)
                {
                    // Only line-with-line and arc-with-arc pairs are compared, so a line and an
                    // arc never match.
                    vdLine chkBorderLine = WallBorder[i] as vdLine;
                    vdArc chkBorderArc = WallBorder[i] as vdArc;
                    // 记录平行线
                    if ((borderLine != null && chkBorderLine != null) && borderLine.IntersectWith(chkBorderLine, VdConstInters.vdInterInt) == null)
                    {
                        // A candidate is kept only if RelationOfParallels reports both a positive
                        // spacing and a positive overlap.
                        double[] relationPara = WallOperate.RelationOfParallels(borderLine, chkBorderLine);
                        if (relationPara[0] > 0.0 && relationPara[1] > 0.0)
                        {
                            HitChecked.Add(chkBorderLine);
                            HitLine.Add(relationPara);
                        }
                        continue;
                    }
                    // Arcs skip the intersection test, and RelationOfParallels itself returns
                    // zeros unless the centres coincide exactly.
                    if ((borderArc != null && chkBorderArc != null))
                    {
                        double[] relationPara = WallOperate.RelationOfParallels(borderArc, chkBorderArc);
                        if (relationPara[0] > 0.0 && relationPara[1] > 0.0)
                        {
                            HitChecked.Add(chkBorderArc);
                            HitLine.Add(relationPara);
                        }
                    }

                }
                for (int i = 0; i < HitChecked.Count; i++)
                {
                    vdLine chkBorderLine = HitChecked[i] as vdLine;
                    vdArc chkBorderArc = HitChecked[i] as vdArc;
                    // With a nonzero width, the score combines the relative width error and the
                    // share of the candidate left uncovered: sqrt(((spacing-W)/W)^2 +
                    // ((len-overlap)/len)^2). Example with W = 240: spacing 240, length 3000 and
                    // overlap 2400 score 0.2. Spacing 200, length 2400 and overlap 2400 score
                    // about 0.167 and win.
                    if (WallWidth != 0.0)
                    {
                        // Zero-length candidates are skipped because their length is the divisor.
                        if (borderLine != null && chkBorderLine != null && chkBorderLine.Length != 0.0)
                        {
                            double dif1 = Math.Abs((((double[])HitLine[i])[0] - WallWidth) / WallWidth);
                            double diflen = Math.Abs((chkBorderLine.Length - ((double[])HitLine[i])[1]) / chkBorderLine.Length);
                            double NewMatchScale = Math.Sqrt((dif1 * dif1) + (diflen * diflen));
                            if (NewMatchScale < MinMatchScale)
                            {
                                MinMatchScale = NewMatchScale;
                                retOtherWallBorder = chkBorderLine;
                            }
                            continue;
                        }
                        if ((borderArc != null && chkBorderArc != null) && borderArc.EndAngle != borderArc.StartAngle)
                        {
                            // For arcs, the uncovered share is measured against Border1's own
                            // sweep angle, not the candidate's.
                            double borderAngle = Math.Abs(borderArc.EndAngle - borderArc.StartAngle);
                            double dif1 = Math.Abs((((double[])HitLine[i])[0] - WallWidth) / WallWidth);
                            double diflen = Math.Abs((borderAngle - ((double[])HitLine[i])[1]) / borderAngle);
                            double NewMatchScale = Math.Sqrt((dif1 * dif1) + (diflen * diflen));
                            if (NewMatchScale < MinMatchScale)
                            {
                                MinMatchScale = NewMatchScale;
                                retOtherWallBorder = chkBorderArc;
                            }
                            continue;
                        }
                        continue;
                    }
                    // With width 0, the raw spacing replaces the relative width error, so closer
                    // candidates score lower.
                    if (borderLine != null && chkBorderLine != null && chkBorderLine.Length != 0.0)
                    {
                        double dif1 = Math.Abs(((double[])HitLine[i])[0]);
                        double diflen = Math.Abs((chkBorderLine.Length - ((double[])HitLine[i])[1]) / chkBorderLine.Length);
                        double NewMatchScale = Math.Sqrt((dif1 * dif1) + (diflen * diflen));
                        if (NewMatchScale < MinMatchScale)
                        {
                            MinMatchScale = NewMatchScale;
                            retOtherWallBorder = chkBorderLine;
                        }
                        continue;
                    }
                    if ((borderArc != null && chkBorderArc != null) && borderArc.EndAngle != borderArc.StartAngle)
                    {
                        double borderAngle = Math.Abs(borderArc.EndAngle - borderArc.StartAngle);
                        double dif1 = Math.Abs(((double[])HitLine[i])[0]);
                        double diflen = Math.Abs((borderAngle - ((double[])HitLine[i])[1]) / borderAngle);
                        double NewMatchScale = Math.Sqrt((dif1 * dif1) + (diflen * diflen));
                        if (NewMatchScale < MinMatchScale)
                        {
                            MinMatchScale = NewMatchScale;
                            retOtherWallBorder = chkBorderArc;
                        }
                        continue;
                    }
                }
            }
            return retOtherWallBorder;
        }

        /// <summary>
        /// Tries each width in list order and returns the first non-null match, or null when the
        /// list is empty or no width yields one.
        /// </summary>
        public static vdFigure FindOptimalOtherWallBorder(vdFigure Border1, ArrayList WallWidths, ArrayList WallBorder)
        {
            vdFigure retOtherWallBorder = null;
            // The iteration clause does the work: it searches with WallWidths[i] and then
            // increments i, and the condition ends the loop as soon as a result exists.
            for (int i = 0; ((retOtherWallBorder == null) && (i < WallWidths.Count)); retOtherWallBorder = WallOperate.FindOptimalOtherWallBorder(Border1, (double)WallWidths[i], WallBorder), i++)
            {

            }
            return retOtherWallBorder;
        }

        public static vdFigure FindOptimalOtherWallBorder(vdFigure Border1, ArrayList WallBorder)
        {
            vdFigure retOtherWallBorder = null;
            return retOtherWallBorder;
        }

        /// <summary>
        /// Returns [spacing, overlap] for two lines that do not intersect, or for two arcs with
        /// exactly the same centre; any other pair, including a line with an arc, gives [0, 0]. For
        /// arcs, the overlap is in angle units.
        /// </summary>
        public static double[] RelationOfParallels(vdFigure Border1, vdFigure Border2)
        {
            double[] retspace = new double[2];
            retspace[0] = 0.0;
            retspace[1] = 0.0;

            vdLine borderLine1 = Border1 as vdLine;
            vdArc borderArc1 = Border1 as vdArc;
            vdLine borderLine2 = Border2 as vdLine;
            vdArc borderArc2 = Border2 as vdArc;
            if (borderLine1 != null && borderLine2 != null && borderLine1.IntersectWith(borderLine2, VdConstInters.vdInterInt) == null)
            {
                // A copy of Border1 turned 90 degrees about its midpoint serves as a perpendicular
                // probe, so hitpoint1 is Border1's midpoint and Border1 itself is not rotated.
                vdLine line = (vdLine)borderLine1.Copy();
                object tmp = WallOperate.MidPoint(line.StartPoint, line.EndPoint);
                line.Rotate(tmp, Math.PI/2.0);
                object hitpoint1 = borderLine1.IntersectWith(line, VdConstInters.vdInterInt);
                object hitpoint2 = borderLine2.IntersectWith(line, VdConstInters.vdInterInt);
                // If either intersection comes back null, Distance returns 0, so the spacing is 0
                // and callers treat the pair as unrelated.
                double len_width = WallOperate.Distance(hitpoint1, hitpoint2);
                retspace[0] = len_width;
                object midpoint = WallOperate.MidPoint(borderLine2.StartPoint, borderLine2.EndPoint);
                // len_half_dif is how far the probe's foot on Border2 sits from Border2's
                // midpoint.
                double len_half_dif = WallOperate.Distance(midpoint, hitpoint2);
                // Overlap of the two segments along Border2: Border1's half-lengths are laid out
                // on both sides of the probe foot and clipped to Border2's half-length. Example:
                // lengths 2000 and 2000 with len_half_dif 500 give min(500,1000) + min(1500,1000)
                // = 1500. When Border1 covers all of Border2, the result is Border2's length, and
                // a gap gives a negative value.
                retspace[1] = (Math.Min((borderLine1.Length / 2.0) - len_half_dif, borderLine2.Length / 2.0) + Math.Min((borderLine1.Length / 2.0) + len_half_dif, borderLine2.Length / 2.0));
            }
            else if (((borderArc1 != null && borderArc2 != null) && (((double[])borderArc1.CenterPoint)[0] == ((double[])borderArc2.CenterPoint)[0])) && (((double[])borderArc1.CenterPoint)[1] == ((double[])borderArc2.CenterPoint)[1]))
            {
                // For concentric arcs, the spacing is the radius difference, and the overlap uses
                // the line formula with sweep angles in place of lengths and mid-angles in place
                // of midpoints.
                retspace[0] = Math.Abs(borderArc1.Radius - borderArc2.Radius);
                double hitPoint1 = (borderArc1.StartAngle + borderArc1.EndAngle) / 2.0;
                double hitPoint2 = (borderArc2.StartAngle + borderArc2.EndAngle) / 2.0;
                double borderAngle1 = Math.Abs(borderArc1.EndAngle - borderArc1.StartAngle);
                double borderAngle2 = Math.Abs(borderArc2.EndAngle - borderArc2.StartAngle);
                double len_half_dif = Math.Abs(hitPoint2 - hitPoint1);
                retspace[1] = (Math.Min(borderAngle1 / 2.0 - len_half_dif, borderAngle2 / 2.0) + Math.Min((borderAngle1 / 2.0) + len_half_dif, borderAngle2 / 2.0));
            }
            return retspace;
        }

        /// <summary>
        /// Builds two wall borders from an axis, each WallWidth/2 from it and both shifted by
        /// Eccent, and adds them to the active document. The method always returns true.
        /// </summary>
        public static bool DrawWallBySingleAxis(AxVDrawLib5.AxVDraw axvdpro, vdFigure Axis, double WallWidth, double Eccent, ref ArrayList listLine)
        {
            vdLine axisLine = Axis as vdLine;
            vdArc axisArc = Axis as vdArc;
            if (axisLine != null)
            {
                Point2D point1 = new Point2D(((double[])axisLine.StartPoint)[0], ((double[])axisLine.StartPoint)[1]);
                Point2D point2 = new Point2D(((double[])axisLine.EndPoint)[0], ((double[])axisLine.EndPoint)[1]);

                GeometryEngine2D.LineOffset(ref point1, ref point2, WallWidth / 2.0 + Eccent, WallWidth / 2.0 + Eccent);

                double[] dpoint1 = new double[3] { point1.x, point1.y, 0.0 };
                double[] dpoint2 = new double[3] { point2.x, point2.y, 0.0 };
                vdLine newLine = axvdpro.ActiveDocument.Entities.AddLine(dpoint1, dpoint2) as vdLine;
                newLine.Invalidate();
                listLine.Add(newLine);

                // Moves the first border back by the full width, so the two lines are WallWidth
                // apart. Example: W 240 and Eccent 30 place them at 150 and -90 from the axis.
                GeometryEngine2D.LineOffset(ref point1, ref point2, -WallWidth, -WallWidth);
                dpoint1[0] = point1.x; dpoint1[1] = point1.y; dpoint1[2] = 0.0;
                dpoint2[0] = point2.x; dpoint2[1] = point2.y; dpoint2[2] = 0.0;
                newLine = axvdpro.ActiveDocument.Entities.AddLine(dpoint1, dpoint2) as vdLine;
                newLine.Invalidate();
                listLine.Add(newLine);
            }
            else if (axisArc != null)
            {
                // Arc borders are added to the document only; listLine receives entities from the
                // line branch alone.
                vdArc newArc = axvdpro.ActiveDocument.Entities.AddArc(axisArc.CenterPoint, axisArc.Radius - WallWidth / 2.0 + Eccent, axisArc.StartAngle, axisArc.EndAngle) as vdArc;
                newArc.Invalidate();
                newArc = axvdpro.ActiveDocument.Entities.AddArc(axisArc.CenterPoint, axisArc.Radius + WallWidth / 2.0 + Eccent, axisArc.StartAngle, axisArc.EndAngle) as vdArc;
                newArc.Invalidate();
            }
            return true;
        }

        public static bool IsWallBorder(vdFigure figure)
        {
            return ((WallOperate.IsWallBorderLine(figure) || WallOperate.IsWallBorderArc(figure)) ? true : false);
        }

        public static bool IsWallBorderLine(vdFigure figure)
        {
            // A wall border is a plain line or arc on the layer named by the literal compared
            // here; other types or layers are ignored by the pairing code.
            return ((figure is vdLine) && (figure.LayerName == "墙"));
        }

        public static bool IsWallBorderArc(vdFigure figure)
        {
            return ((figure is vdArc) && (figure.LayerName == "墙"));
        }

        /// <summary>
        /// Lines count as equal when both end points match, either as given or reversed. Arcs
        /// must match exactly in centre, radius and both angles.
        /// </summary>
        public static bool IsFigureEquals(vdFigure fig1, vdFigure fig2)
        {
            vdLine fig1_line = fig1 as vdLine ;
            vdArc fig1_arc = fig1 as vdArc ;
            vdLine fig2_line = fig2 as vdLine;
            vdArc fig2_arc = fig2 as vdArc;
            // Only X and Y are compared, with exact equality; Z is ignored, and a line never
            // equals an arc.
            if (fig1_line != null && fig2_line != null && (((double[])fig1_line.StartPoint)[0] == ((double[])fig2_line.StartPoint)[0]) && (((double[])fig1_line.StartPoint)[1] == ((double[])fig2_line.StartPoint)[1])
                && (((double[])fig1_line.EndPoint)[0] == ((double[])fig2_line.EndPoint)[0]) && (((double[])fig1_line.EndPoint)[1] == ((double[])fig2_line.EndPoint)[1]))
            {
                return true;
            }
            if (fig1_line != null && fig2_line != null && (((double[])fig1_line.StartPoint)[0] == ((double[])fig2_line.EndPoint)[0]) && (((double[])fig1_line.StartPoint)[1] == ((double[])fig2_line.EndPoint)[1])
                && (((double[])fig1_line.EndPoint)[0] == ((double[])fig2_line.StartPoint)[0]) && (((double[])fig1_line.EndPoint)[1] == ((double[])fig2_line.StartPoint)[1]))
            {
                return true;
            }
            if ((((fig1_arc != null && fig2_arc != null) && (((double[])fig1_arc.CenterPoint)[0] == ((double[])fig2_arc.CenterPoint)[0])) && (((double[])fig1_arc.CenterPoint)[1] == ((double[])fig2_arc.CenterPoint)[1])) && ((fig1_arc.Radius == fig2_arc.Radius) && (fig1_arc.StartAngle == fig2_arc.StartAngle)) && (fig1_arc.EndAngle == fig2_arc.EndAngle))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts each point as a double[] or as a two-dimensional double array, which is read row
        /// by row into three slots. If either argument is null, the result is 0.
        /// </summary>
        public static double Distance(object Point1, object Point2)
        {
            // -1 is returned when the point sizes differ or are neither 2 nor 3.
            double retDis = -1.0;
            if ((Point1 == null) || (Point2 == null))
            {
                return 0.0;
            }
            double[] p1;
            if (((p1 = (Point1 as double[])) == null))
            {
                // A converted point always has length 3, so it pairs only with a three-element
                // double[] below.
                p1 = new double[3];
                double[,] dtemp = Point1 as double[,];
                int i = 0;
                int upper0 = dtemp.GetUpperBound(0);
                int upper1 = dtemp.GetUpperBound(1);
                for (int n = dtemp.GetLowerBound(0); (n <= upper0) && (i <= 3); n++)
                {
                    for (int m = dtemp.GetLowerBound(1); (m <= upper1) && (i <= 3); m++)
                    {
                        double dval = dtemp[n, m];
                        p1[i] = dval;
                        i++;
                    }
                }
            }
            double[] p2;
            if (((p2 = (Point2 as double[])) == null))
            {
                p2 = new double[3];
                double[,] dtemp = Point2 as double[,];
                int i = 0;
                int upper0 = dtemp.GetUpperBound(0);
                int upper1 = dtemp.GetUpperBound(1);
                for (int n = dtemp.GetLowerBound(0); (n <= upper0) && (i <= 3); n++)
                {
                    for (int m = dtemp.GetLowerBound(1); (m <= upper1) && (i <= 3); m++)
                    {
                        double dval = dtemp[n, m];
                        p2[i] = dval;
                        i++;
                    }
                }
            }
            int len = p1.Length;
            if ((len == 2) && (p2.Length == 2))
            {
                // Example: (0,0) and (3,4) give 5.
                retDis = Math.Sqrt(((p2[0] - p1[0]) * (p2[0] - p1[0])) + ((p2[1] - p1[1]) * (p2[1] - p1[1])));
            }
            else
            {
                if ((p1.Length == 3) && (p2.Length == 3))
                {
                    retDis = Math.Sqrt(((p2[0] - p1[0]) * (p2[0] - p1[0])) + ((p2[1] - p1[1]) * (p2[1] - p1[1])) + ((p2[2] - p1[2]) * (p2[2] - p1[2])));
                }
            }
            return retDis;
        }

        /// <summary>
        /// Uses the same point conversion as Distance. The result always has three entries: Z is 0
        /// for two-element inputs, and all entries are 0 when the sizes differ.
        /// </summary>
        public static double[] MidPoint(object Point1, object Point2)
        {
            double[] retDis = new double[3];
            double[] p1;
            if (((p1 = (Point1 as double[])) == null))
            {
                p1 = new double[3];
                double[,] dtemp = Point1 as double[,];
                int i = 0;
                int upper0 = dtemp.GetUpperBound(0);
                int upper1 = dtemp.GetUpperBound(1);
                for (int n = dtemp.GetLowerBound(0); (n <= upper0) && (i <= 3); n++)
                {
                    for (int m = dtemp.GetLowerBound(1); (m <= upper1) && (i <= 3); m++)
                    {
                        double dval = dtemp[n, m];
                        p1[i] = dval;
                        i++;
                    }
                }
            }
            double[] p2;
            if (((p2 = (Point2 as double[])) == null))
            {
                p2 = new double[3];
                double[,] dtemp = Point2 as double[,];
                int i = 0;
                int upper0 = dtemp.GetUpperBound(0);
                int upper1 = dtemp.GetUpperBound(1);
                for (int n = dtemp.GetLowerBound(0); (n <= upper0) && (i <= 3); n++)
                {
                    for (int m = dtemp.GetLowerBound(1); (m <= upper1) && (i <= 3); m++)
                    {
                        double dval = dtemp[n, m];
                        p2[i] = dval;
                        i++;
                    }
                }
            }
            int len = p1.Length;
            if ((len == 2) && (p2.Length == 2))
            {
                retDis[0] = (p2[0] + p1[0]) / 2;
                retDis[1] =(p2[1] + p1[1]) / 2;
                retDis[2] = 0.0;
            }
            else
            {
                if ((p1.Length == 3) && (p2.Length == 3))
                {
                    retDis[0] = (p2[0] + p1[0]) / 2;
                    retDis[1] = (p2[1] + p1[1]) / 2;
                    retDis[2] = (p2[2] + p1[2]) / 2;
                }
            }
            return retDis;
        }
    }

    //隐藏
    public class CmdViewHide : AbstractDrawCmd
    {
        public CmdViewHide()
        {
            strID = "Hide";
        }
        /// <summary>
        /// Forwards the "hide" action to the drawing control's View3D through the axvdpro inherited
        /// from AbstractDrawCmd, and always reports success.
        /// </summary>
        public override bool Execute()
        {
            axvdpro.CommandAction.View3D("hide");
            return true;
        }
    }

    public class CmdViewRot : AbstractDrawCmd
    {
        public CmdViewRot()
        {
            strID = "ViewROT";
        }
        public override bool Execute()
        {
            // Follows the same pattern with the "VROT" action.
            axvdpro.CommandAction.View3D("VROT");
            return true;
        }
    }

    public class CmdOption : AbstractDrawCmd
    {
        public CmdOption()
        {
            strID = "Option";
        }
        /// <summary>
        /// Reports success without acting on the drawing.
        /// </summary>
        public override bool Execute()
        {
            return true;
        }
    }
}
