/*
 * Finds arcs that lie on the same circle and overlap, then merges each such group into one arc
 * covering their union. Create splits a selection into same-circle sets and orders each set by
 * start angle from an angle no other arc covers. It then chains the arcs into groups with Add,
 * which accepts only arcs that touch a member. ClearSuperpose uses GetLongerArc to compute the
 * union, rewrites the first arc to match it and removes the rest from the document. All tests
 * share one static tolerance, used both as a distance and as an angle.
 */
using System;
using System.Collections;
using VDrawI5;
using AxVDrawLib5;
using BELSAZO.Common.Geometry2D;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// ÖØµþµÄÔ²»¡É¾³ýÃüÁî
	/// </summary>
    internal class SuperposeArcs
    {
        /// <summary>
        /// Members in the order they were added; the first is the arc ClearSuperpose keeps and
        /// reshapes.
        /// </summary>
        private ArrayList arcs;
        public SuperposeArcs(){
            this.arcs = new ArrayList();
            // The tolerance field is static, so it is shared by every group; it also serves as an
            // angle tolerance in radians inside IsInAngle.
        }

        /// <summary>
        /// »ñµÃ²¢¼¯Ô²»¡¶ÔÏóÊýÁ¿
        /// </summary>
        public int Count{
            get{return this.arcs.Count;}
        }

        public double Tolerance{
            get{return tolerance;}
            set{tolerance = value;}
        }

        /// <summary>
        /// Each read builds a new array, but the elements are the same drawing entities held in the
        /// list.
        /// </summary>
        public vdArc[] Item{
            get{
                if (this.arcs.Count == 0){
                    return new vdArc[0];
                }
                return this.arcs.ToArray(typeof(vdArc)) as vdArc[];
            }
        }

        /// <summary>
        /// The first arc is always accepted; a later arc joins only if it overlaps or touches at
        /// least one member, otherwise the group is unchanged and false tells the caller to start a
        /// new group.
        /// </summary>
        public bool Add(vdArc arc1){
            if (this.arcs.Count == 0){
                this.arcs.Add(arc1);
                return true;
            }

            bool bFind = false;
            for (int i = 0; i < this.arcs.Count; i++){
                vdArc arc = this.arcs[i] as vdArc;
                if (arc == null){
                    continue;
                }

                if (IsSuperposeArcs(arc1, arc)){
                    bFind = true;
                    break;
                }
            }

            if (bFind == false){
                return false;
            }

            this.arcs.Add(arc1);
            return true;
        }

        /// <summary>
        /// »ñµÃ²¢¼¯ÖÐ³¤¶È×î³¤µÄÔ²»¡¶ÔÏó²ÎÊý
        /// </summary>
        /// <param name="centerPoint">Ô²ÐÄ</param>
        /// <param name="radius">°ë¾¶</param>
        /// <param name="startAngle">´«³ö²ÎÊý</param>
        /// <param name="endAngle">´«³ö²ÎÊý</param>
        /// <returns>³É¹¦·µ»ØtrueÊ§°Ü·µ»Øfalse</returns>
        public bool GetLongerArc(out double[] centerPoint, out double radius, out double startAngle, out double endAngle){
            centerPoint = new double[3]{0, 0, 0};
            radius = 0;
            startAngle = 0;
            endAngle = 0;

            if (this.arcs.Count == 0){
                return false;
            }

            if (this.arcs.Count == 1){
                centerPoint = (double[])(this.Item[0].CenterPoint);
                radius = this.Item[0].Radius;
                startAngle = this.Item[0].StartAngle;
                endAngle = this.Item[0].EndAngle;
                return true;
            }
            // The union runs from the first start angle, in sorted order, that lies inside no
            // other arc, to the first end angle that lies inside no other arc; e.g. arcs 0..1 and
            // 0.5..2 radians: start 0 is outside the second arc, end 1 is inside it, end 2 is
            // outside the first, giving 0..2.
            vdArc[] arcArr = this.Sort();

            bool bStartAngleIsOk = false;
            bool bStartAngleIgnore = false;
            
            bool bEndAngleIsOk = false;
            bool bEndAngleIgnore = false;

            for (int i = 0; i < arcArr.Length; i++){
                if (bStartAngleIsOk == false && arcArr[i] != null){
                    startAngle = arcArr[i].StartAngle;
                    centerPoint = (double[])arcArr[i].CenterPoint;
                    radius = arcArr[i].Radius;
                    bStartAngleIgnore = true;
                }

                if (bEndAngleIsOk == false && arcArr[i] != null){
                    endAngle = arcArr[i].EndAngle;
                    bEndAngleIgnore = true;
                }

                if (bStartAngleIsOk == false){
                    if (bStartAngleIgnore == true){
                        for (int j = 0; j < arcArr.Length; j++){
                            if (i == j || arcArr[j] == null){
                                continue;
                            }

                            if (IsInAngle(startAngle, arcArr[j].StartAngle, arcArr[j].EndAngle)){
                                bStartAngleIgnore = false;
                            }

                            // Every other arc must share the start candidate's circle within
                            // tolerance; any mismatch aborts the merge with false.
                            double dCenterDist = GeometryEngine2D.Dist2P((Point2D)centerPoint, (Point2D)((double[])arcArr[j].CenterPoint));
                            if (dCenterDist > tolerance || System.Math.Abs(radius - arcArr[j].Radius) > tolerance){
                                return false;
                            }
                        }

                        // A candidate covered by another arc leaves the flag false, so the next
                        // arc in sorted order supplies a new candidate.
                        bStartAngleIsOk = bStartAngleIgnore;
                    }
                }

                if (bEndAngleIsOk == false){
                    if (bEndAngleIgnore == true){
                        for (int j = 0; j < arcArr.Length; j++){
                            if (i == j || arcArr[j] == null){
                                continue;
                            }

                            if (IsInAngle(endAngle, arcArr[j].StartAngle, arcArr[j].EndAngle)){
                                bEndAngleIgnore = false;
                            }
                        }

                        bEndAngleIsOk = bEndAngleIgnore;
                    }
                }

            }

            // If every start or every end is covered by another arc, as when the arcs close a full
            // circle, no single arc can express the union and false is returned.
            if (bStartAngleIsOk == true && bEndAngleIsOk == true){
                return true;
            }

            return false;
        }

        /// <summary>
        /// Çå³ý²¢¼¯ÖÐµÄµÚ¶þÒÔÏÂµÄÔ²»¡¶ÔÏó
        /// </summary>
        public int ClearSuperpose(AxVDraw vdraw){
            // Returns the number of arcs removed; when the union cannot be computed the document
            // is left untouched and 0 is returned.
            if (this.Count <= 1){
                return 0;
            }

            double[] cp;
            double r, sa, ea;
            bool bGetOk = GetLongerArc(out cp, out r, out sa, out ea);
            if (bGetOk == false){
                return 0;
            }
            this.Item[0].CenterPoint = cp;
            this.Item[0].Radius = r;
            this.Item[0].StartAngle = sa;
            this.Item[0].EndAngle = ea;
            this.Item[0].Update();
            // The other members are removed only from the document's entities and remain in this
            // group's list.
            for (int i = 1; i < this.Item.Length; i++){
                vdraw.ActiveDocument.Entities.RemoveItem(this.Item[i]);
            }
            return this.Count - 1;
        }

        /// <summary>
        /// ´´½¨²¢¼¯ÖÐ
        /// </summary>
        public static SuperposeArcs[] Create(vdSelection arcs){
            // An arc matched to an earlier arc is removed from the passed selection, so the
            // caller's selection shrinks and each arc enters at most one same-circle set.
            ArrayList returnArray = new ArrayList();

            for (int i = 0; i < arcs.Count; i++){
                vdArc iArc = arcs[i] as vdArc;
                if (iArc == null){
                    continue;
                }

                ArrayList list = new ArrayList();
                list.Add(iArc);

                for (int j = i + 1; j < arcs.Count; j++){
                    vdArc jArc = arcs[j] as vdArc;
                    if (jArc == null){
                        continue;
                    }

                    if (BELSAZO.CAD.Command.SuperposeArcs.IsOnSameCircle(iArc, jArc)){
                        list.Add(jArc);
                        // After removing index j the next arc shifts into j, so j is decremented
                        // to examine it.
                        arcs.RemoveItem(arcs[j]);
                        j--;
                    }
                }

                if (list.Count >= 2){
                    vdArc[] arcArr = list.ToArray(typeof(vdArc)) as vdArc[];
                    double startAngle;
                    // Ordering from a start angle that no other arc covers keeps a chain that
                    // wraps past angle zero contiguous; if every start is covered, the whole set
                    // is skipped.
                    bool bGetOk = GetStartAngle(arcArr, out startAngle);
                    if (arcArr != null && bGetOk == true){
                        arcArr = SortArcsByStarAngle(arcArr, startAngle);
                        SuperposeArcs newSuperpose = new SuperposeArcs();
                        newSuperpose.Add(arcArr[0]);

                        for (int j = 1; j < arcArr.Length; j++){
                            bool flag = newSuperpose.Add(arcArr[j]);
                            // An arc that touches no member closes the current group, which is
                            // stored whatever its size, and opens a new group with that arc.
                            if (flag == false){
                                returnArray.Add(newSuperpose);
                                newSuperpose = new SuperposeArcs();
                                newSuperpose.Add(arcArr[j]);
                            }
                        }

                        if (newSuperpose.Count >= 2){
                            returnArray.Add(newSuperpose);
                        }
                    }
                }
            }

            if (returnArray.Count > 0){
                return returnArray.ToArray(typeof(SuperposeArcs)) as SuperposeArcs[];
            }

            return new SuperposeArcs[0];
        }

        /// <summary>
        /// °ÑÔ²»¡°´ÕÕÆðµãÅÅÐò 
        /// </summary>
        private vdArc[] Sort(){
            // Sorts a copy by absolute start angle from zero; the stored order is left as it is.
            if (this.arcs.Count <= 1){
                return this.Item;
            }

            vdArc[] arcArr = this.arcs.ToArray(typeof(vdArc)) as vdArc[];

            arcArr = SortArcsByStarAngle(arcArr, 0);

            return arcArr;
        }

        /// <summary>
        /// °´ÕÕÆðµãÅÅÐòÔ²»¡
        /// </summary>
        private static vdArc[] SortArcsByStarAngle(vdArc[] arcArr, double startAngle){
            // Sorts in place and returns the same array, ranking each arc by its start angle's
            // offset from startAngle in [0, 2π); e.g. with startAngle 5, starts 5.5 and 0.2 become
            // 0.5 and about 1.48, so 5.5 comes first. Null entries keep their slots.
            if (arcArr == null || arcArr.Length <= 0){
                return arcArr;
            }

            while (startAngle < 0){
                startAngle = startAngle + 2 * System.Math.PI;
            }

            while (startAngle >= 2 * System.Math.PI){
                startAngle = startAngle - 2 * System.Math.PI;
            }

            // Selection sort: any later arc with a smaller offset is swapped into slot i and
            // becomes the new bound.
            for (int i = 0; i < arcArr.Length; i++){
                if (arcArr[i] == null){
                    continue;
                }

                double ai = arcArr[i].StartAngle;
                ai = ai - startAngle;
                if (ai < 0){
                    ai += 2 * System.Math.PI;
                }

                for (int j = i + 1; j < arcArr.Length; j++){
                    vdArc jArc = arcArr[j];
                    if (arcArr[j] == null){
                        continue;
                    }

                    double aj = arcArr[j].StartAngle;
                    aj = aj - startAngle;
                    if (aj < 0){
                        aj += 2 * System.Math.PI;
                    }

                    if (aj < ai){
                        vdArc tmpArc = arcArr[i];
                        arcArr[i] = arcArr[j];
                        arcArr[j] = tmpArc;
                        ai = aj;
                    }
                }
            }

            return arcArr;
        }

        /// <summary>
        /// »ñµÃÔ²ÐÄÆðµã
        /// </summary>
        private static bool GetStartAngle(vdArc[] arcArr, out double startAngle){
            // The caller's array is reordered too, because the sort works in place; the result is
            // the lowest start angle that lies inside no other arc, and an empty array yields 0
            // with true.
            arcArr = SortArcsByStarAngle(arcArr, 0);

            if (arcArr == null || arcArr.Length == 0){
                startAngle = 0;
                return true;
            }

            bool bStartAngleIsOk = false;

            startAngle = 0;
            for (int i = 0; i < arcArr.Length && bStartAngleIsOk == false; i++){
                if (bStartAngleIsOk == false && arcArr[i] != null){
                    startAngle = arcArr[i].StartAngle;
                    bStartAngleIsOk = true;
                }

                if (bStartAngleIsOk == true){
                    for (int j = 0; j < arcArr.Length; j++){
                        if (i == j || arcArr[j] == null){
                            continue;
                        }

                        if (IsInAngle(startAngle, arcArr[j].StartAngle, arcArr[j].EndAngle)){
                            bStartAngleIsOk = false;
                            break;
                        }
                    }
                }
            }

            if (bStartAngleIsOk == true){
                return true;
            }

            return false;
        }

        /// <summary>
        /// ÊÇ·ñÍ¬Ïß»¯
        /// </summary>
        private bool IsSuperposeArcs(vdArc arc1, vdArc arc2){
            double dCenterDist = GeometryEngine2D.Dist2P((Point2D)((double[])arc1.CenterPoint), (Point2D)((double[])arc2.CenterPoint));
            if (dCenterDist > tolerance || System.Math.Abs(arc1.Radius - arc2.Radius) > tolerance){
                return false;
            }

            // Endpoints are tested both ways, so an arc lying wholly inside the other still counts
            // even though the inner arc's span holds none of the outer arc's endpoints.
            if (IsInAngle(arc1.StartAngle, arc2.StartAngle, arc2.EndAngle) 
                || IsInAngle(arc1.EndAngle, arc2.StartAngle, arc2.EndAngle) 
                || IsInAngle(arc2.StartAngle, arc1.StartAngle, arc1.EndAngle) 
                || IsInAngle(arc2.EndAngle, arc1.StartAngle, arc1.EndAngle)){
                return true;
            }
            return false;
        }

        /// <summary>
        /// ÅÐ¶ÏÒ»¸ö½Ç¶ÈÊÇ·ñÔÚ¶îÒ»¸ö½Ç¶È·¶Î§ÄÚ
        /// </summary>
        private static bool IsInAngle(double angle, double startAngle, double endAngle){
            // All three angles are first brought into [0, 2π), so inputs of any winding compare
            // alike.
            while (angle < 0){
                angle = angle + 2 * System.Math.PI;
            }
            while (angle >= 2 * System.Math.PI){
                angle = angle - 2 * System.Math.PI;
            }

            while (startAngle < 0){
                startAngle = startAngle + 2 * System.Math.PI;
            }
            while (startAngle >= 2 * System.Math.PI){
                startAngle = startAngle - 2 * System.Math.PI;
            }

            while (endAngle < 0){
                endAngle = endAngle + 2 * System.Math.PI;
            }
            while (endAngle >= 2 * System.Math.PI){
                endAngle = endAngle - 2 * System.Math.PI;
            }

            // Being within tolerance of either end counts as inside, so arcs that merely touch are
            // treated as overlapping.
            if (System.Math.Abs(startAngle - angle) < tolerance 
                || System.Math.Abs(endAngle - angle) < tolerance){
                return true;
            }

            // Shifting so the start becomes zero turns the sweep into one interval even across
            // angle zero; e.g. start 5.5 and end 0.5 give a span of about 1.28, and angle 0.2 maps
            // to about 0.98, which is inside.
            endAngle -= startAngle;
            if (endAngle < 0){
                endAngle += 2 * System.Math.PI;
            }
            angle -= startAngle;
            if (angle < 0){
                angle += 2 * System.Math.PI;
            }

            if (angle >= 0 && angle <= endAngle){
                return true;
            }

            return false;
        }

        /// <summary>
        /// ÊÇ·ñÔÚÍ¬Ò»¸öÔ²ÉÏ
        /// </summary>
        private static bool IsOnSameCircle(vdArc arc1, vdArc arc2){
            // Only centre distance and radius are compared, so arcs anywhere on the same circle
            // match; Add checks overlap later.
            double dCenterDist = GeometryEngine2D.Dist2P((Point2D)((double[])arc1.CenterPoint), (Point2D)((double[])arc2.CenterPoint));
            if (dCenterDist > tolerance || System.Math.Abs(arc1.Radius - arc2.Radius) > tolerance){
                return false;
            }

            return true;
        }

        /// <summary>
        /// Setting Tolerance on any instance also changes the tests that Create runs.
        /// </summary>
        private static double tolerance = 0.01;
    }
}
