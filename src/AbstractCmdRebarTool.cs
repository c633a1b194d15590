/*
 * Shared base for the rebar tool commands. It sizes the hook dimensions from the drawing scale and
 * recognizes whether either end of a rebar polyline already carries a semicircular (arc) hook or a
 * straight (line) hook. PreExecute runs the base checks and then InitialScale, so the three hook
 * fields hold real sizes only after PreExecute or an explicit InitialScale call. Both recognizers
 * read the polyline's vertex array, with Length / 3 as the vertex count. They compare angles,
 * lengths and bulges against the scaled sizes using ±20% windows. Derived commands use the results
 * to find each bar's effective end before editing it.
 */
using System;

using VDrawI5;
using AxVDrawLib5;

using BELSAZO.CAD;
using System.Windows.Forms;

namespace BELSAZO.CAD.Command
{
    using BELSAZO.Common.Geometry2D;
    /// <summary>
    /// 鋼筋工具指令功能的Base Class。
    /// </summary>
    public class AbstractCmdRebarTool : AbstractParameterDesignCmd
    {
        /// <summary>
        /// Nominal leg length of a straight hook, set by InitialScale; IsRebarWithLineHook accepts
        /// legs strictly between 0.8 and 1.2 times this value.
        /// </summary>
        protected double dLineHookLength = 0;
        /// <summary>
        /// Length of the straight tail that follows a semicircular hook; it is used both to build
        /// the tail and to recognize it.
        /// </summary>
        protected double dArcHookLength = 0;
        /// <summary>
        /// Distance between the two ends of the semicircle, in drawing units after scaling.
        /// </summary>
        protected double dArcHookDiameter = 0;

        public AbstractCmdRebarTool()
        {
        }

        public override bool PreExecute()
        {
            if (false == base.PreExecute())
                return false;

            // Runs only after the base checks succeed. Until then the hook fields stay 0, and with
            // 0 every size window in the recognizers is empty, so no hook would ever match.
            InitialScale();

            return true;
        }

        protected void InitialScale()
        {
            // ApplyScale converts the fixed sizes 150 and 120 into drawing units; derived commands
            // may call this again at the start of Execute.
            this.dLineHookLength = this.ApplyScale(150);
            this.dArcHookLength = this.ApplyScale(120);
            this.dArcHookDiameter = this.ApplyScale(120);
        }

        /// <summary>
        /// 檢驗此鋼筋是否為圓弧鉤的樣式
        /// </summary>
        /// <param name="polyline">鋼筋polyline</param>
        /// <param name="bLeft">鋼筋左側是否存在圓弧鉤</param>
        /// <param name="bRight">鋼筋右側是否存在圓弧鉤</param>
        protected void IsRebarWithArcHook(vdPolyline polyline, ref bool bLeft, ref bool bRight)
        {
            // Both flags are cleared first, so callers can pass the same variables on every call
            // without carrying over earlier results.
            bLeft = bRight = false;

            // Each row holds one vertex as x, y, z and Length counts all elements, so Length >= 12
            // means at least four vertices.
            double[,] arrayVertex = (double[,])polyline.VertexList;

            //檢查鋼筋是否以圓弧鉤。
            if (arrayVertex.Length >= 12)//個數大於等於4個點
            {
                {
                    // Expected left-end layout: vertex 0 is the tail end, 1 is the far end of the
                    // semicircle, 2 is where the bar proper starts, and 3 is the next bar vertex.
                    Point2D pt0 = new Point2D(arrayVertex[0, 0], arrayVertex[0, 1]);
                    Point2D pt1 = new Point2D(arrayVertex[1, 0], arrayVertex[1, 1]);
                    Point2D pt2 = new Point2D(arrayVertex[2, 0], arrayVertex[2, 1]);
                    Point2D pt3 = new Point2D(arrayVertex[3, 0], arrayVertex[3, 1]);

                    // Degree(a, b) is the direction from a to b. A hook tail runs from vertex 1 to
                    // 0 in the same direction as the bar runs from 2 to 3, folded back alongside
                    // it.
                    double dDegree_2_0 = GeometryEngine2D.Degree(pt1, pt0);
                    double dDegree_2_3 = GeometryEngine2D.Degree(pt2, pt3);
                    double dAngle_1_0_2 = GeometryEngine2D.Degree(pt2, pt1);
                    double dDist_1_0 = GeometryEngine2D.Dist2P(pt1, pt0);
                    double dDist_1_2 = GeometryEngine2D.Dist2P(pt1, pt2);
                    double dDist_2_3 = GeometryEngine2D.Dist2P(pt2, pt3);

                    //檢查鋼筋是否存在左側圓弧鉤。
                    if (Math.Abs(dDegree_2_0 - dDegree_2_3) < 0.1)//方向相同（直線）
                    {
                        // The semicircle's chord from 2 to 1 must be perpendicular to the bar;
                        // differences of 90 and 270 are both accepted because the raw angle
                        // difference is not normalized.
                        if (Math.Abs(Math.Abs(dAngle_1_0_2 - dDegree_2_3) - 90) < 0.1 || Math.Abs(Math.Abs(dAngle_1_0_2 - dDegree_2_3) - 270) < 0.1)//dDegree_1_2、dDegree_2_3垂直
                        {
                            // Example: if dArcHookLength and dArcHookDiameter are both 120, the
                            // tail and the chord must lie strictly between 96 and 144, and the bar
                            // segment must exceed 144. The bulge on segment 1→2 must have
                            // magnitude 1 (a half circle), with either sign, so hooks on either
                            // side match.
                            if (0.8 * this.dArcHookLength < dDist_1_0 && dDist_1_0 < 1.2 * this.dArcHookLength
                                && 0.8 * this.dArcHookDiameter < dDist_1_2 && dDist_1_2 < 1.2 * this.dArcHookDiameter
                                && 1.2 * this.dArcHookLength < dDist_2_3
                                && Math.Abs(Math.Abs(((double[])polyline.BulgeList)[1]) - 1) < 0.01)//尺寸吻合,有bulge資訊（曲度）
                            {
                                bLeft = true;
                            }
                        }
                    }
                }

                //檢查鋼筋是否存在右側圓弧鉤。
                {
                    // The right end is checked as the mirror of the left: the last vertex is the
                    // tail end, then come the arc's far end, the bar end, and the previous bar
                    // vertex.
                    int nRealContour = arrayVertex.Length / 3;

                    Point2D pt0 = new Point2D(arrayVertex[nRealContour - 1, 0], arrayVertex[nRealContour - 1, 1]);
                    Point2D pt1 = new Point2D(arrayVertex[nRealContour - 2, 0], arrayVertex[nRealContour - 2, 1]);
                    Point2D pt2 = new Point2D(arrayVertex[nRealContour - 3, 0], arrayVertex[nRealContour - 3, 1]);
                    Point2D pt3 = new Point2D(arrayVertex[nRealContour - 4, 0], arrayVertex[nRealContour - 4, 1]);

                    double dDegree_2_0 = GeometryEngine2D.Degree(pt1, pt0);
                    double dDegree_2_3 = GeometryEngine2D.Degree(pt2, pt3);
                    double dAngle_1_0_2 = GeometryEngine2D.Degree(pt2, pt1);
                    double dDist_1_0 = GeometryEngine2D.Dist2P(pt1, pt0);
                    double dDist_1_2 = GeometryEngine2D.Dist2P(pt1, pt2);
                    double dDist_2_3 = GeometryEngine2D.Dist2P(pt2, pt3);

                    //檢查鋼筋末端是否為圓弧鉤。
                    if (Math.Abs(dDegree_2_0 - dDegree_2_3) < 0.1)//方向相同（直線）
                    {
                        if (Math.Abs(Math.Abs(dAngle_1_0_2 - dDegree_2_3) - 90) < 0.1 || Math.Abs(Math.Abs(dAngle_1_0_2 - dDegree_2_3) - 270) < 0.1)//dDegree_1_2、dDegree_2_3垂直
                        {
                            // Same windows as the left end. The bulge is read at index
                            // nRealContour - 3, the segment from the bar end to the arc's far end.
                            if (0.8 * this.dArcHookLength < dDist_1_0 && dDist_1_0 < 1.2 * this.dArcHookLength
                                && 0.8 * this.dArcHookDiameter < dDist_1_2 && dDist_1_2 < 1.2 * this.dArcHookDiameter
                                && 1.2 * this.dArcHookLength < dDist_2_3
                                && Math.Abs(Math.Abs(((double[])polyline.BulgeList)[nRealContour - 3]) - 1) < 0.01)//尺寸吻合,有bulge資訊（曲度）
                            {
                                bRight = true;
                            }
                        }
                    }
                }
            }  
        }

        /// <summary>
        /// 檢驗此鋼筋是否為線性鉤的樣式
        /// </summary>
        /// <param name="polyline">鋼筋polyline</param>
        /// <param name="bLeft">鋼筋左側是否存在線性鉤</param>
        /// <param name="bRight">鋼筋右側是否存在線性鉤</param>
        protected void IsRebarWithLineHook(vdPolyline polyline, ref bool bLeft, ref bool bRight)
        {
            bLeft = bRight = false;

            double[,] arrayVertex = (double[,])polyline.VertexList;

            //檢查鋼筋是否以線性鉤。
            if (arrayVertex.Length >= 9)//個數大於等於3個點
            {
                //檢查鋼筋是否存在左側線性鉤。
                {
                    // Left-end layout: vertex 1 is the corner, 0 is the end of the hook leg, and 2
                    // is the next point along the bar, so three vertices are enough.
                    Point2D pt0 = new Point2D(arrayVertex[0, 0], arrayVertex[0, 1]);
                    Point2D pt1 = new Point2D(arrayVertex[1, 0], arrayVertex[1, 1]);
                    Point2D pt2 = new Point2D(arrayVertex[2, 0], arrayVertex[2, 1]);

                    double dDegree_1_0 = GeometryEngine2D.Degree(pt1, pt0);
                    double dDegree_1_2 = GeometryEngine2D.Degree(pt1, pt2);
                    double dDist_1_0 = GeometryEngine2D.Dist2P(pt1, pt0);
                    double dDist_1_2 = GeometryEngine2D.Dist2P(pt1, pt2);

                    // The corner angle between the hook leg and the bar must be within 3 degrees
                    // of 90 or 45. Each is also tested in its other signed form (270, 315) because
                    // the difference is not normalized.
                    if (Math.Abs(Math.Abs(dDegree_1_0 - dDegree_1_2) - 90) < 3//3度公差
                        || Math.Abs(Math.Abs(dDegree_1_0 - dDegree_1_2) - 270) < 3//3度公差
                        || Math.Abs(Math.Abs(dDegree_1_0 - dDegree_1_2) - 45) < 3//3度公差
                        || Math.Abs(Math.Abs(dDegree_1_0 - dDegree_1_2) - 315) < 3)//3度公差
                    {
                        // Example: if dLineHookLength is 150, the leg must be strictly between 120
                        // and 180 and the bar segment longer than 180. The leg's bulge at index 0
                        // must be effectively zero, so an arc is not taken for a straight hook.
                        if (0.8 * this.dLineHookLength < dDist_1_0 && dDist_1_0 < 1.2 * this.dLineHookLength
                            && 1.2 * this.dLineHookLength < dDist_1_2
                            && Math.Abs(((double[])polyline.BulgeList)[0]) < 0.01)//尺寸吻合,且無曲度
                        {
                            bLeft = true;
                        }
                    }
                }

                //檢查鋼筋是否存在右側線性鉤。
                {
                    // The right end uses the last three vertices. The leg's bulge is stored at
                    // nRealContour - 2, the segment from the corner to the last vertex.
                    int nRealContour = arrayVertex.Length / 3;

                    Point2D pt0 = new Point2D(arrayVertex[nRealContour - 1, 0], arrayVertex[nRealContour - 1, 1]);
                    Point2D pt1 = new Point2D(arrayVertex[nRealContour - 2, 0], arrayVertex[nRealContour - 2, 1]);
                    Point2D pt2 = new Point2D(arrayVertex[nRealContour - 3, 0], arrayVertex[nRealContour - 3, 1]);

                    double dDegree_1_0 = GeometryEngine2D.Degree(pt1, pt0);
                    double dDegree_1_2 = GeometryEngine2D.Degree(pt1, pt2);
                    double dDist_1_0 = GeometryEngine2D.Dist2P(pt1, pt0);
                    double dDist_1_2 = GeometryEngine2D.Dist2P(pt1, pt2);

                    //檢查最後一個鋼筋末端為線性鉤。
                    if (Math.Abs(Math.Abs(dDegree_1_0 - dDegree_1_2) - 90) < 3//3度公差
                        || Math.Abs(Math.Abs(dDegree_1_0 - dDegree_1_2) - 270) < 3//3度公差
                        || Math.Abs(Math.Abs(dDegree_1_0 - dDegree_1_2) - 45) < 3//3度公差
                        || Math.Abs(Math.Abs(dDegree_1_0 - dDegree_1_2) - 315) < 3)//3度公差
                    {
                        if (0.8 * this.dLineHookLength < dDist_1_0 && dDist_1_0 < 1.2 * this.dLineHookLength
                            && 1.2 * this.dLineHookLength < dDist_1_2 
                            && Math.Abs(((double[])polyline.BulgeList)[nRealContour - 2]) < 0.01)//尺寸吻合,且無曲度
                        {
                            bRight = true;
                        }
                    }
                }
            }          
        }
    }
}
