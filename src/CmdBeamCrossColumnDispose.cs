/*
 * Implements a drafting command that asks for two corner points, gathers beam, wall and column
 * entities inside that box by layer and entity type, and passes them to
 * DisposeCrossing.ExcuteCross. The same class also contains helpers for BeamColumnCross. These
 * split a beam line or arc at every intersection with column outlines (circles or polylines) and
 * collect the pieces whose midpoint falls inside a column, so the caller can erase them. Before
 * the repeated breaks, the cut points are sorted along the beam: by direction for lines, by angle
 * from the start point for arcs. ToPolyline2D converts a drawing polyline into a Polyline2D so the
 * containment test can run on it.
 */
using System;
using System.Collections;
using System.Linq;
using VDrawI5;
using BELSAZO.Common.Geometry2D;
using BELSAZO.Common.Types;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 根据框选区域 区分梁与柱交叉： 交叉在框选区域外视为交叉， 完全包含或界面相交区域内部视为连接
    /// </summary>
    class CmdBeamCrossColumnDispose : AbstractParameterDesignCmd
    {
        /// <summary>
        /// Only assigns the command's identifier string in strID; all other state comes from the
        /// base command class.
        /// </summary>
        public CmdBeamCrossColumnDispose()
        {
            strID = "JXCHL";
        }

        #region AbstractParameterDesignCmd成员

        /// <summary>
        /// Runs the command in a fixed order: two corner picks, three filtered selections, the
        /// crossing step, then removal of the named selections. Returns false on cancel, on an
        /// abort after any selection, or when beams or columns are missing.
        /// </summary>
        public override bool Execute()
        {
            // These prompt keys match the cases in ConvertPrompt, which turns them into localized
            // text.
            axvdpro.Prompt("first point of corner");
            object P1 = axvdpro.Utility.GetPoint();
            // A null point ends the command before anything is selected or changed.
            if (P1 == null) return false;

            axvdpro.Prompt("other point of corner");
            object P2 = axvdpro.Utility.GetCorner(P1);
            if (P2 == null) return false;

            // Beams and walls share the line and arc entity types and are told apart only by
            // layer. Columns are limited to circles and polylines, the two closed shapes the break
            // helpers test against.
            string[] beamLayers = new string[] { "梁", "梁_虚线", "次梁", "次梁_虚线" };
            string[] beamTypes = new string[] { "VDLINE", "VDARC" };
            string[] wallLayers = new string[] { "墙", "墙_虚线" };
            string[] wallTypes = new string[] { "VDLINE", "VDARC" };
            string[] columnLayers = new string[] { "柱" };
            string[] columnTypes = new string[] { "VDCIRCLE", "VDPOLYLINE" };

            // Each filter pairs a list of entity type names with a list of layer names and is
            // applied after the box selection below.
            vdFilterObject beamFilter = axvdpro.ActiveDocument.Selections.CreateFilter(beamTypes,beamLayers);
            vdFilterObject wallFilter = axvdpro.ActiveDocument.Selections.CreateFilter(wallTypes, wallLayers);
            vdFilterObject columnFilter = axvdpro.ActiveDocument.Selections.CreateFilter(columnTypes, columnLayers);

            // The selection is fetched by name, so RemoveAll clears any entities left in a
            // selection of the same name before new ones are added.
            vdSelection beamSel = axvdpro.ActiveDocument.Selections.Add("beamSel");
            beamSel.RemoveAll();
            // Selects with mode "C" between the two corners, then narrows the result to the beam
            // layers and types.
            beamSel.Select("C", P1, P2);
            beamSel.ApplyFilter(beamFilter);
            // When AfterWaitInput reports true the command stops with false, and none of the later
            // selections are made.
            if (AfterWaitInput()) return false;

            vdSelection columnSel = axvdpro.ActiveDocument.Selections.Add("columnSel");
            columnSel.RemoveAll();
            columnSel.Select("C", P1, P2);
            columnSel.ApplyFilter(columnFilter);
            if (AfterWaitInput()) return false;

            vdSelection wallSel = axvdpro.ActiveDocument.Selections.Add("wallSel");
            wallSel.RemoveAll();
            wallSel.Select("C", P1, P2);
            wallSel.ApplyFilter(wallFilter);
            if (AfterWaitInput()) return false;

            // Walls may be absent, but at least one beam and one column are needed before anything
            // is processed.
            if (beamSel.Count < 1 || columnSel.Count < 1) return false;

            // The selections are copied into plain ArrayLists, which is the form ExcuteCross
            // takes.
            ArrayList beamArray = new ArrayList();
            foreach (vdFigure f in beamSel)
                beamArray.Add(f);

            ArrayList columArray = new ArrayList();
            foreach (vdFigure f in columnSel)
                columArray.Add(f);

            ArrayList wallArray = new ArrayList();
            foreach (vdFigure f in wallSel)
                wallArray.Add(f);

            // All geometric work for the command happens inside ExcuteCross; this method only
            // gathers its inputs.
            DisposeCrossing.ExcuteCross(axvdpro, beamArray,wallArray, columArray);

            // The three named selections are removed once the crossing step is done, so they do
            // not stay in the document's selection collection.
            axvdpro.ActiveDocument.Selections.RemoveItem(beamSel);
            axvdpro.ActiveDocument.Selections.RemoveItem(columnSel);
            axvdpro.ActiveDocument.Selections.RemoveItem(wallSel);

            return true;
        }

        /// <summary>
        /// Maps the two internal prompt keys used by Execute to resource strings through
        /// stringParserService.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string strValue = string.Empty;
            switch (strPrompt)
            {
                case "first point of corner":
                    strValue = stringParserService.Parse(
                        "${res:CMD.Prompt.CmdBeamCrossColumnDispose.first point of corner}");
                    break;
                case "other point of corner":
                    strValue = stringParserService.Parse(
                        "${res:CMD.Prompt.CmdBeamCrossColumnDispose.other point of corner}");
                    break;
            }
            // Any prompt other than the two corner prompts gives string.Empty.
            return strValue;
        }

        /// <summary>
        /// Breaks one beam line or arc at its crossings with the given column outlines and erases
        /// every resulting piece whose midpoint lies inside a column. It returns false only when
        /// the beam is neither a vdLine nor a vdArc.
        /// </summary>
        public bool BeamColumnCross(vdFigure beamBorder, vdFigure[] columnBorder)
        {
            vdLine beamLine = beamBorder as vdLine;
            vdArc beamArc = beamBorder as vdArc;
            vdArc[] innerArcs = null;
            vdLine[] innerLines = null;

            // Collects the columns that GraphSuperpose reports as overlapping the beam. The break
            // call below still receives the full columnBorder array.
            ArrayList superposeArray = new ArrayList();
            foreach (vdFigure column in columnBorder)
                if (DisposeCrossing.GraphSuperpose(beamBorder, column)) superposeArray.Add(column);

            vdFigure[] superposeFigs = superposeArray.ToArray(typeof(vdFigure)) as vdFigure[];
            if (superposeFigs == null) return false;

            // Because columnBorder is a vdFigure[], these calls bind to the vdFigure[] overloads,
            // which filter to circles and polylines themselves.
            if (beamArc != null)
                BreakVdArc(beamArc, columnBorder, out innerArcs);
            else if (beamLine != null)
                BreakVdline(beamLine, columnBorder, out innerLines);
            else
                return false;

            // innerArcs and innerLines stay null when the chosen break helper returns early, so
            // nothing is erased in that case and the method still returns true.
            if (innerArcs != null)
            {
                foreach (vdArc arc in innerArcs)
                    axvdpro.CommandAction.CmdErase(arc);
            }
            if (innerLines != null)
            {
                foreach (vdLine line in innerLines)
                    axvdpro.CommandAction.CmdErase(line);
            }
            return true;
        }

        /// <summary>
        /// 将参考面与被修改面的交点依次沿参考面算点排序
        /// </summary>
        /// <returns></returns>
        bool BreakVdArc(vdArc f, vdFigure[] closeFigs, out vdArc[] inner)
        {
            // Setting inner to null first means every early false return leaves the caller with
            // null rather than an unassigned array.
            inner = null;

            // Only polylines and circles take part in the intersection pass; any other figure in
            // closeFigs is ignored.
            ArrayList closeFigArray = new ArrayList();
            foreach (vdFigure f1 in closeFigs)
                if (f1 is vdPolyline || f1 is vdCircle) closeFigArray.Add(f1);

            vdFigure[] FilterclosedFigs = closeFigArray.ToArray(typeof(vdFigure)) as vdFigure[];
            // With no circle or polyline to cut against, the arc is left whole and false is
            // returned.
            if (FilterclosedFigs == null || FilterclosedFigs.Length < 1) return false;

            //创建断点列表
            Point2D_List Points = new Point2D_List();

            foreach (vdFigure Fig in FilterclosedFigs)
            {
                // Intersections with all columns are pooled into one list. Each row of the
                // double[,] result is one point, and only its x and y are kept, so any z value is
                // dropped.
                object result = f.IntersectWith(Fig, VdConstInters.VdInterExt);
                if (result != null && (result is double[,]))
                {
                    double[,] vs_Point3D = (double[,])result;
                    if (vs_Point3D.GetLength(0) > 0)
                    {
                        for (int j = 0; j < vs_Point3D.GetLength(0); j++)
                        {
                            double[] point = new double[] { vs_Point3D[j, 0], vs_Point3D[j, 1] };
                            Points.Add(point);
                        }
                    }
                }
            }
            // When the arc touches no column, it is not broken and inner stays null.
            if (Points.Count < 1) return false;

            //沿起始点与中心点连线方向（逆时针）对交点进行排序
            Point2D Center = (Point2D)(double[])f.CenterPoint;
            // startPt is the point on the arc at its StartAngle. Sorting by angle from this
            // direction anticlockwise, with ties going to the point nearer the center, orders the
            // cut points from the start of the arc onward.
            Point2D startPt = (Point2D)(double[])axvdpro.Utility.geomPolar(f.CenterPoint, f.StartAngle, f.Radius);
            SortPoint2DListByAngle(Points, Center, startPt, true, true);

            // n cut points give at most n + 1 pieces. For example, 2 points give slots 0, 1 and 2,
            // and a slot stays null when Break yields no arc for it.
            vdArc[] SepArcs = new vdArc[Points.Count + 1];

            // 执行多次打断操作：(根据关键点打断) 
            vdFigure leftFig = null;
            // f2 starts as the whole arc and after each Break holds the remaining part beyond the
            // cut. The sorted order matters because every later point must lie on that remainder.
            vdFigure f2 = (vdFigure)f;
            for (int j = 0; j < Points.Count; j++)
            {
                double[] P = (double[])Points[j];

                if (f2 != null)
                {
                    // Breaking at the same point twice splits the figure at P: leftFig receives
                    // the part before P and f2 is replaced by the part after it.
                    f2.Break(P, P, ref leftFig, ref f2);
                    vdArc leftArc = leftFig as vdArc;
                    if (leftArc != null) SepArcs[j] = leftArc;
                    // On the last cut, the remainder becomes the final piece in the extra slot.
                    if (j == Points.Count - 1 && f2 != null) SepArcs[j + 1] = (vdArc)f2;
                }
            }

            //获取完全位于柱子内的梁对象
            ArrayList innerArray = new ArrayList();
            // Every column is tested against every piece, so a piece is kept if it lies inside any
            // one of them.
            foreach (vdFigure thisFig in closeFigs)
            {
                vdPolyline polyc = thisFig as vdPolyline;
                vdCircle circle = thisFig as vdCircle;

                if (circle != null)
                {
                    foreach (vdArc thisArc in SepArcs)
                    {
                        if (thisArc != null)
                        {
                            // The span is wrapped into the positive range so arcs that cross angle
                            // zero still get a correct midpoint. For example, start 5.8 rad and
                            // end 0.4 rad give -5.4 + 2π ≈ 0.88, so the mid angle is ≈ 6.24 rad.
                            double ang = thisArc.EndAngle - thisArc.StartAngle;
                            if (ang < 0) ang = ang + 2 * Math.PI;
                            double mid_ang = thisArc.StartAngle + ang / 2;
                            Vector2D thisVec = Vector2D.GetVector(mid_ang);
                            // The original arc's Center is used because all pieces of a broken arc
                            // share its center and radius.
                            Point2D thisMidPoint = Center + thisVec.Normalize() * thisArc.Radius;

                            double dist = GeometryEngine2D.Dist2P(thisMidPoint, (Point2D)(double[])circle.CenterPoint);
                            // A midpoint exactly on the circle counts as inside. The Contains
                            // check keeps a piece from being listed twice when two columns both
                            // contain it.
                            if (dist <= circle.Radius && !innerArray.Contains(thisArc))
                                innerArray.Add(thisArc);
                        }
                    }
                }
                else if (polyc != null)
                {
                    // SetClose makes the outline closed for the containment test, whatever the
                    // source polyline's own flag says.
                    Polyline2D thisPolyline = ToPolyline2D(polyc);
                    thisPolyline.SetClose();
                    foreach (vdArc thisArc in SepArcs)
                    {
                        if (thisArc != null)
                        {
                            double ang = thisArc.EndAngle - thisArc.StartAngle;
                            if (ang < 0) ang = ang + 2 * Math.PI;
                            double mid_ang = thisArc.StartAngle + ang / 2;
                            Vector2D thisVec = Vector2D.GetVector(mid_ang);
                            Point2D thisMidPoint = Center + thisVec.Normalize() * thisArc.Radius;
                            // Only a result of exactly 1 from IsInsidePolygon counts as inside;
                            // any other return value leaves the piece out.
                            if (thisPolyline.IsInsidePolygon(thisMidPoint) == 1 && !innerArray.Contains(thisArc))
                                innerArray.Add(thisArc);
                        }
                    }
                }
            }
            // ToArray with the element type returns a typed vdArc[], so when no piece is inside,
            // inner is an empty array and true is returned.
            inner = innerArray.ToArray(typeof(vdArc)) as vdArc[];
            if (inner == null)
                return false;
            return true;
        }

        /// <summary>
        /// 将参考线与被修改线的交点依次沿参考面算点排序
        /// </summary>
        /// <returns></returns>
        bool BreakVdline(vdLine f, vdFigure[] closeFigs, out vdLine[] inner)
        {
            // Mirrors the arc version for straight beams: the same column filter, pooled
            // intersections, repeated breaks and midpoint containment test.
            inner = null;

            ArrayList closeFigArray = new ArrayList();
            foreach (vdFigure f1 in closeFigs)
                if (f1 is vdPolyline || f1 is vdCircle) closeFigArray.Add(f1);
            vdFigure[] FilterclosedFigs = closeFigArray.ToArray(typeof(vdFigure)) as vdFigure[];
            // No circle or polyline among the inputs means no cut and a false result with inner
            // left null.
            if (FilterclosedFigs == null || FilterclosedFigs.Length < 1) return false;

            Point2D_List Points = new Point2D_List();

            foreach (vdFigure Fig in FilterclosedFigs)
            {
                // Intersection rows from every column are gathered together, and only their x and
                // y coordinates are used.
                object result = f.IntersectWith(Fig, VdConstInters.VdInterExt);
                if (result != null && (result is double[,]))
                {
                    double[,] vs_Point3D = (double[,])result;
                    if (vs_Point3D.GetLength(0) > 0)
                    {
                        for (int j = 0; j < vs_Point3D.GetLength(0); j++)
                        {
                            double[] point = new double[] { vs_Point3D[j, 0], vs_Point3D[j, 1] };
                            Points.Add(point);
                        }
                    }
                }
            }
            // A line that meets no column is left unbroken.
            if (Points.Count < 1) return false;

            //沿直线方向对交点进行排序
            Vector2D vec = new Vector2D((Point2D)(double[])f.StartPoint, (Point2D)(double[])f.EndPoint);
            // Sorting along the start-to-end vector makes each successive cut fall on the
            // remaining tail held in f2.
            Points.SortDir(vec);

            // One slot more than the number of cut points. For example, a line crossing one column
            // edge twice gets 3 slots: before, inside and after the column.
            vdLine[] SepLines = new vdLine[Points.Count + 1];

            // 执行多次打断操作：(根据关键点打断) 
            vdFigure leftFig = null;
            // f2 begins as the whole line and is replaced by the remainder after each Break call.
            vdFigure f2 = (vdFigure)f;
            for (int j = 0; j < Points.Count; j++)
            {
                double[] P = (double[])Points[j];

                if (f2 != null)
                {
                    // Passing P as both break points splits at a single point; leftFig is the part
                    // before P.
                    f2.Break(P, P, ref leftFig, ref f2);
                    vdLine leftArc = leftFig as vdLine;
                    if (leftArc != null) SepLines[j] = leftArc;
                    // On the final cut, the remaining tail is stored in the last slot.
                    if (j == Points.Count - 1) SepLines[j + 1] = (vdLine)f2;
                }
            }


            ArrayList innerArray = new ArrayList();
            // Each piece is checked against each column, and a piece inside any column is
            // collected once.
            foreach (vdFigure thisFig in closeFigs)
            {
                vdPolyline polyc = thisFig as vdPolyline;
                vdCircle circle = thisFig as vdCircle;

                if (circle != null)
                {
                    foreach (vdLine thisline in SepLines)
                    {
                        if (thisline != null)
                        {
                            Point2D p1 = (Point2D)(double[])thisline.StartPoint;
                            Point2D p2 = (Point2D)(double[])thisline.EndPoint;
                            // For example, a piece from (0,0) to (4,2) has its midpoint at (2,1).
                            Point2D thisMidPoint = p1 + (p2 - p1) * 0.5;

                            Point2D Center = (Point2D)(double[])circle.CenterPoint;
                            double dist = GeometryEngine2D.Dist2P(thisMidPoint, Center);
                            // The distance test includes the boundary, so a midpoint lying exactly
                            // on the circle counts as inside.
                            if (dist <= circle.Radius && !innerArray.Contains(thisline))
                                innerArray.Add(thisline);
                        }
                    }
                }
                else if (polyc != null)
                {
                    // The converted outline is forced closed before the inside test.
                    Polyline2D thisPolyline = ToPolyline2D(polyc);
                    thisPolyline.SetClose();
                    foreach (vdLine thisline in SepLines)
                    {
                        if (thisline != null)
                        {
                            Point2D p1 = (Point2D)(double[])thisline.StartPoint;
                            Point2D p2 = (Point2D)(double[])thisline.EndPoint;
                            Point2D thisMidPoint = p1 + (p2 - p1) * 0.5;
                            // A piece counts as inside only when IsInsidePolygon returns exactly
                            // 1.
                            if (thisPolyline.IsInsidePolygon(thisMidPoint) == 1 && !innerArray.Contains(thisline))
                                innerArray.Add(thisline);
                        }
                    }
                }
            }
            // When nothing is inside, inner is an empty vdLine[] and true is returned.
            inner = innerArray.ToArray(typeof(vdLine)) as vdLine[];
            if (inner == null)
                return false;
            return true;
        }

        /// <summary>
        /// 将参考圆弧与被圆依次沿参考面算点排序
        /// </summary>
        /// <returns></returns>
        bool BreakVdArc(vdArc f, vdCircle[] circles, out vdArc[] inner)
        {
            // Arc variant limited to circular columns, so no type filtering step is needed.
            inner = null;
            Point2D_List Points = new Point2D_List();

            // Intersections with every circle are pooled before sorting.
            foreach (vdCircle Fig in circles)
            {
                object result = f.IntersectWith(Fig, VdConstInters.VdInterExt);
                if (result != null && (result is double[,]))
                {
                    double[,] vs_Point3D = (double[,])result;
                    if (vs_Point3D.GetLength(0) > 0)
                    {
                        for (int j = 0; j < vs_Point3D.GetLength(0); j++)
                        {
                            double[] point = new double[] { vs_Point3D[j, 0], vs_Point3D[j, 1] };
                            Points.Add(point);
                        }
                    }
                }
            }
            // No intersection means no break, and inner stays null.
            if (Points.Count < 1) return false;

            //沿起始点与中心点连线方向（逆时针）对交点进行排序
            Point2D Center = (Point2D)(double[])f.CenterPoint;
            Point2D startPt = (Point2D)(double[])axvdpro.Utility.geomPolar(f.CenterPoint, f.StartAngle, f.Radius);
            SortPoint2DListByAngle(Points, Center, startPt, true, true);

            // Slots for the pieces: one per cut point plus the tail left after the last break.
            vdArc[] SepArcs = new vdArc[Points.Count + 1];

            // 执行多次打断操作：(根据关键点打断) 
            vdFigure leftFig = null;
            vdFigure f2 = (vdFigure)f;
            for (int j = 0; j < Points.Count; j++)
            {
                double[] P = (double[])Points[j];

                if (f2 != null)
                {
                    f2.Break(P, P, ref leftFig, ref f2);
                    vdArc leftArc = leftFig as vdArc;
                    if (leftArc != null) SepArcs[j] = leftArc;
                    if (j == Points.Count - 1 && f2 != null) SepArcs[j + 1] = (vdArc)f2;
                }
            }

            //获取完全位于柱子内的梁对象
            ArrayList innerArray = new ArrayList();
            // A piece counts as inside when its mid-arc point is within or on any of the circles.
            foreach (vdCircle thisCicle in circles)
            {
                foreach (vdArc thisArc in SepArcs)
                {
                    if (thisArc != null)
                    {
                        double ang = thisArc.EndAngle - thisArc.StartAngle;
                        if (ang < 0) ang = ang + 2 * Math.PI;
                        double mid_ang = thisArc.StartAngle + ang / 2;
                        Vector2D thisVec = Vector2D.GetVector(mid_ang);
                        Point2D thisMidPoint = Center + thisVec.Normalize() * thisArc.Radius;

                        // The midpoint is measured against each circle's own center, not the beam
                        // arc's center.
                        double dist = GeometryEngine2D.Dist2P(thisMidPoint, (Point2D)(double[])thisCicle.CenterPoint);
                        if (dist <= thisCicle.Radius && !innerArray.Contains(thisArc))
                            innerArray.Add(thisArc);
                    }
                }
            }
            inner = innerArray.ToArray(typeof(vdArc)) as vdArc[];
            if (inner == null)
                return false;
            return true;
        }

        /// <summary>
        /// 将参考圆弧与被多段线依次沿参考面算点排序
        /// </summary>
        /// <returns></returns>
        bool BreakVdArc(vdArc f, vdPolyline[] plines, out vdArc[] inner)
        {
            // Arc variant limited to polyline columns.
            inner = null;
            Point2D_List Points = new Point2D_List();

            foreach (vdPolyline Fig in plines)
            {
                // Polylines with fewer than three vertices give no cut points but are still used
                // in the inside test further down.
                if(Fig.GetNumVerticies()>=3)
                {
                    object result = f.IntersectWith(Fig, VdConstInters.VdInterExt);
                    if (result != null && (result is double[,]))
                    {
                        double[,] vs_Point3D = (double[,])result;
                        if (vs_Point3D.GetLength(0) > 0)
                        {
                            for (int j = 0; j < vs_Point3D.GetLength(0); j++)
                            {
                                double[] point = new double[] { vs_Point3D[j, 0], vs_Point3D[j, 1] };
                                Points.Add(point);
                            }
                        }
                    }
                }
            }
            //沿起始点与中心点连线方向（逆时针）对交点进行排序
            Point2D Center = (Point2D)(double[])f.CenterPoint;
            // There is no early exit here. With zero intersection points no break runs, SepArcs
            // has a single null slot, and inner ends as an empty array.
            Point2D startPt = (Point2D)(double[])axvdpro.Utility.geomPolar(f.CenterPoint, f.StartAngle, f.Radius);
            SortPoint2DListByAngle(Points, Center, startPt, true, true);

            vdArc[] SepArcs = new vdArc[Points.Count + 1];

            // 执行多次打断操作：(根据关键点打断) 
            vdFigure leftFig = null;
            vdFigure f2 = (vdFigure)f;
            for (int j = 0; j < Points.Count; j++)
            {
                double[] P = (double[])Points[j];

                if (f2 != null)
                {
                    f2.Break(P, P, ref leftFig, ref f2);
                    vdArc leftArc = leftFig as vdArc;
                    if (leftArc != null) SepArcs[j] = leftArc;
                    if (j == Points.Count - 1 && f2 != null) SepArcs[j + 1] = (vdArc)f2;
                }
            }

            //获取完全位于柱子内的梁对象
            ArrayList innerArray = new ArrayList();
            // Each polyline is converted and forced closed before its inside test.
            foreach (vdPolyline thisPline in plines)
            {
                Polyline2D thisPolyline = ToPolyline2D(thisPline);
                thisPolyline.SetClose();
                foreach (vdArc thisArc in SepArcs)
                {
                    if (thisArc != null)
                    {
                        double ang = thisArc.EndAngle - thisArc.StartAngle;
                        if (ang < 0) ang = ang + 2 * Math.PI;
                        double mid_ang = thisArc.StartAngle + ang / 2;
                        Vector2D thisVec = Vector2D.GetVector(mid_ang);
                        Point2D thisMidPoint = Center + thisVec.Normalize() * thisArc.Radius;
                        // Only a result of 1 from IsInsidePolygon marks the mid-arc point as
                        // inside.
                        if (thisPolyline.IsInsidePolygon(thisMidPoint) == 1 && !innerArray.Contains(thisArc))
                            innerArray.Add(thisArc);
                    }
                }
            }
            inner = innerArray.ToArray(typeof(vdArc)) as vdArc[];
            if (inner == null)
                return false;
            return true;
        }

        /// <summary>
        /// 将参考线与被圆依次沿参考面算点排序
        /// </summary>
        /// <returns></returns>
        bool BreakVdline(vdLine f, vdCircle[] circles, out vdLine[] inner)
        {
            // Line variant limited to circular columns.
            inner = null;
            Point2D_List Points = new Point2D_List();

            foreach (vdCircle Fig in circles)
            {
                object result = f.IntersectWith(Fig, VdConstInters.VdInterExt);
                if (result != null && (result is double[,]))
                {
                    double[,] vs_Point3D = (double[,])result;
                    if (vs_Point3D.GetLength(0) > 0)
                    {
                        for (int j = 0; j < vs_Point3D.GetLength(0); j++)
                        {
                            double[] point = new double[] { vs_Point3D[j, 0], vs_Point3D[j, 1] };
                            Points.Add(point);
                        }
                    }
                }
            }
            // A line that meets no circle is not broken.
            if (Points.Count < 1) return false;

            //沿直线方向对交点进行排序
            Vector2D vec = new Vector2D((Point2D)(double[])f.StartPoint, (Point2D)(double[])f.EndPoint);
            Points.SortDir(vec);

            vdLine[] SepLines = new vdLine[Points.Count + 1];

            // 执行多次打断操作：(根据关键点打断) 
            vdFigure leftFig = null;
            vdFigure f2 = (vdFigure)f;
            for (int j = 0; j < Points.Count; j++)
            {
                double[] P = (double[])Points[j];

                if (f2 != null)
                {
                    f2.Break(P, P, ref leftFig, ref f2);
                    vdLine leftArc = leftFig as vdLine;
                    if (leftArc != null) SepLines[j] = leftArc;
                    // On the last cut, the remainder is stored as the final piece.
                    if (j == Points.Count - 1) SepLines[j + 1] = (vdLine)f2;
                }
            }


            ArrayList innerArray = new ArrayList();
            // Every piece is tested against every circle, and duplicates are kept out by the
            // Contains check.
            foreach (vdCircle thisCicle in circles)
            {
                foreach (vdLine thisline in SepLines)
                {
                    if (thisline != null)
                    {
                        Point2D p1 = (Point2D)(double[])thisline.StartPoint;
                        Point2D p2 = (Point2D)(double[])thisline.EndPoint;
                        Point2D thisMidPoint = p1 + (p2 - p1) * 0.5;

                        Point2D Center = (Point2D)(double[])thisCicle.CenterPoint;
                        double dist = GeometryEngine2D.Dist2P(thisMidPoint, Center);
                        // The midpoint of each piece is compared with each circle's radius,
                        // boundary included.
                        if (dist <= thisCicle.Radius && !innerArray.Contains(thisline))
                            innerArray.Add(thisline);
                    }
                }
            }
            inner = innerArray.ToArray(typeof(vdLine)) as vdLine[];
            if (inner == null)
                return false;
            return true;
        }

        /// <summary>
        /// Line variant limited to polyline columns. Polylines with fewer than three vertices are
        /// skipped when collecting cut points.
        /// </summary>
        bool BreakVdline(vdLine f, vdPolyline[] plines, out vdLine[] inner)
        {
            inner = null;
            Point2D_List Points = new Point2D_List();

            foreach (vdPolyline Fig in plines)
            {
                if(Fig.GetNumVerticies()>=3)
                {
                    object result = f.IntersectWith(Fig, VdConstInters.VdInterExt);
                    if (result != null && (result is double[,]))
                    {
                        double[,] vs_Point3D = (double[,])result;
                        if (vs_Point3D.GetLength(0) > 0)
                        {
                            for (int j = 0; j < vs_Point3D.GetLength(0); j++)
                            {
                                double[] point = new double[] { vs_Point3D[j, 0], vs_Point3D[j, 1] };
                                Points.Add(point);
                            }
                        }
                    }
                }
            }

            //沿直线方向对交点进行排序
            Vector2D vec = new Vector2D((Point2D)(double[])f.StartPoint, (Point2D)(double[])f.EndPoint);
            // There is no early return when Points is empty. The break loop then does nothing,
            // SepLines keeps one null slot, and inner comes back empty.
            Points.SortDir(vec);

            vdLine[] SepLines = new vdLine[Points.Count + 1];

            // 执行多次打断操作：(根据关键点打断) 
            vdFigure leftFig = null;
            vdFigure f2 = (vdFigure)f;
            for (int j = 0; j < Points.Count; j++)
            {
                double[] P = (double[])Points[j];

                if (f2 != null)
                {
                    f2.Break(P, P, ref leftFig, ref f2);
                    vdLine leftArc = leftFig as vdLine;
                    if (leftArc != null) SepLines[j] = leftArc;
                    // The tail after the last cut fills the extra slot.
                    if (j == Points.Count - 1) SepLines[j + 1] = (vdLine)f2;
                }
            }


            ArrayList innerArray = new ArrayList();
            
            // Each column polyline is converted and closed once, then every piece's midpoint is
            // tested against it.
            foreach (vdPolyline thisPline in plines)
            {
                Polyline2D thisPolyline = ToPolyline2D(thisPline);
                thisPolyline.SetClose();
                foreach (vdLine thisline in SepLines)
                {
                    if (thisline != null)
                    {
                        Point2D p1 = (Point2D)(double[])thisline.StartPoint;
                        Point2D p2 = (Point2D)(double[])thisline.EndPoint;
                        Point2D thisMidPoint = p1 + (p2 - p1) * 0.5;
                        if (thisPolyline.IsInsidePolygon(thisMidPoint) == 1 && !innerArray.Contains(thisline))
                            innerArray.Add(thisline);
                    }
                }
            }
            inner = innerArray.ToArray(typeof(vdLine)) as vdLine[];
            if (inner == null)
                return false;
            return true;
        }

        /// <summary>
        /// Copies the vertices of a drawing polyline into a Polyline2D and rescales each segment's
        /// bulge by half that segment's chord length. A null polyline gives null.
        /// </summary>
        Polyline2D ToPolyline2D(vdPolyline vdPline)
        {
            if (vdPline == null) return null;

            Polyline2D pline = new Polyline2D();

            // pe holds the previous vertex so each segment's chord can be measured when its end
            // vertex is reached.
            Point2D ps = (Point2D)(double[])vdPline.GetVertexAt(0);
            Point2D pe = (Point2D)(double[])vdPline.GetVertexAt(0);
            for (int i = 0; i < vdPline.GetNumVerticies(); i++)
            {
                // 修改凸度为DXF的标准
                ps = (Point2D)(double[])vdPline.GetVertexAt(i);

                pline.AddVertex(ps);
                if (i > 0)
                {
                    // The bulge of segment i-1 belongs to the segment from vertex i-1 (pe) to
                    // vertex i (ps).
                    var bulge = (double)vdPline.GetBulge(i - 1);
                    var dist = GeometryEngine2D.Dist2P(ps, pe);
                    // For example, a bulge of 0.5 on a chord of length 4 becomes 0.5 × 4 / 2 = 1.
                    var newBulge = (bulge * dist) / 2.0;
                    pline.SetBulge(i - 1, newBulge);
                }
                // At the last vertex, the closing segment from the last vertex back to vertex 0
                // gets its bulge scaled the same way and stored at index i.
                if (i == vdPline.GetNumVerticies() - 1)
                {
                    ps = (Point2D)(double[])vdPline.GetVertexAt(0);
                    pe = (Point2D)(double[])vdPline.GetVertexAt(i);
                    var bulge = (double)vdPline.GetBulge(i);
                    var dist = GeometryEngine2D.Dist2P(ps, pe);
                    var newBulge = (bulge * dist) / 2.0;
                    pline.SetBulge(i, newBulge);

                    // Close is called only when the source's flag equals the closed value, and it
                    // is passed the bulge as read from the source.
                    if (vdPline.flag == VdConstPlineFlag.VdPLINE_Closed)
                    {
                        pline.Close(bulge);
                    }
                }
                // Advances the previous-vertex marker. On the last pass ps has already been set to
                // vertex 0, but the loop ends there.
                pe = ps;
            }
            return pline;
        }

        //根据角度从小到大排序内部使用
        private void SortPoint2DListByAngle(Point2D_List Pointlist, Point2D Center, Point2D startPt, bool IsAnticlock,
                                            bool IsNearCenter)
        {
            // Bubble sort with Count - 1 passes. Each pass moves the element that IsFront ranks
            // last toward the end, so cost grows with the square of the point count.
            for (int i = 0; i < Pointlist.Count - 1; i++)
            {
                for (int j = 0; j < Pointlist.Count - i - 1; j++)
                {
                    // Adjacent points swap whenever the left one is not ranked before the right.
                    // Since IsFront returns false for equal points, equal pairs are swapped as
                    // well, with no effect on the order.
                    if (!IsFront(Pointlist[j], Pointlist[j + 1], Center, startPt, IsAnticlock, IsNearCenter))
                    {
                        Point2D temp = Pointlist[j];
                        Pointlist[j] = Pointlist[j + 1];
                        Pointlist[j + 1] = temp;
                    }
                }
            }
        }

        //根据角度判断是否在前默认为逆时针
        private bool IsFront(Point2D Point, Point2D refPoint, Point2D Center, Point2D startPoint, bool IsAnticlock,
                             bool IsNearCenter)
        {
            // A point at the center or two equal points have no defined order, so false is
            // returned.
            if (Point == Center || refPoint == Center || Point == refPoint)
                return false;
            bool result;
            // All three vectors start at the center: one toward the reference start point and one
            // toward each point being compared.
            Vector2D standVector = new Vector2D(Center, startPoint);
            Vector2D pointVector = new Vector2D(Center, Point);
            Vector2D refVector = new Vector2D(Center, refPoint);

            // Both point vectors are replaced by what GetIncludeAng returns relative to the start
            // direction for the chosen rotation sense, and those results are compared by
            // GetRad2PI.
            pointVector = standVector.GetIncludeAng(pointVector, IsAnticlock);
            refVector = standVector.GetIncludeAng(refVector, IsAnticlock);

            if (IsAnticlock)
            {
                // Anticlockwise order puts the smaller angle first. For example, values 0.5 and
                // 1.2 make Point come before refPoint.
                result = pointVector.GetRad2PI < refVector.GetRad2PI;

                // Equal angles, compared exactly, are broken by vector length: the shorter one
                // goes first when IsNearCenter is set, the longer one otherwise.
                if (!result && pointVector.GetRad2PI == refVector.GetRad2PI)
                {
                    if (IsNearCenter)
                        result = pointVector.AbsoluteValue < refVector.AbsoluteValue;
                    else
                        result = pointVector.AbsoluteValue > refVector.AbsoluteValue;
                }
            }
            else
            {
                // Clockwise order reverses the angle test so the larger value comes first, while
                // ties are broken by length in the same way.
                result = pointVector.GetRad2PI > refVector.GetRad2PI;

                if (!result && pointVector.GetRad2PI == refVector.GetRad2PI)
                {
                    if (IsNearCenter)
                        result = pointVector.AbsoluteValue < refVector.AbsoluteValue;
                    else
                        result = pointVector.AbsoluteValue > refVector.AbsoluteValue;
                }
            }
            return result;
        }
        #endregion

    }
}
