/*
 * Interactive command that adds a semicircular hook to one end of a picked rebar polyline and then
 * lets the user choose which side of the bar the hook lies on. In step 0 Execute picks an entity;
 * if it is a rebar with no hook at the end nearer the pick point, it appends arc and tail vertices
 * there and records that end in bAddLeft or bAddRight. In step 1 it reads a point and flips the
 * hook to that side. While step 1 waits, DrawDynamicDraft applies the same flip to the shared
 * figure on each cursor event. InputDispose validates typed points, and GetPrompt supplies each
 * step's prompt.
 */
using System;
using System.Drawing;

using VDrawI5;
using AxVDrawLib5;

using BELSAZO.CAD;
using System.Windows.Forms;

namespace BELSAZO.CAD.Command
{ 
    using BELSAZO.Common.Geometry2D;
    /// <summary>
    /// 鋼筋加入圓弧鉤的指令功能。
    /// </summary>
    public class CmdRebarToolAddCircleHook : AbstractCmdRebarTool
    {
        /// <summary>
        /// Marks which end received a new hook in the current pick; at most one is set, and both
        /// are reset at the top of each loop pass. Step 1 and DrawDynamicDraft flip only that end.
        /// </summary>
        private bool bAddLeft = false;
        private bool bAddRight = false;

        /// <summary>
        /// Entity picked in step 0, shared with DrawDynamicDraft. It is cast to vdPolyline only
        /// when bAddLeft or bAddRight is set, and Execute sets those only after IsRebarPolyline
        /// accepts the entity.
        /// </summary>
        private vdFigure figure;

        public CmdRebarToolAddCircleHook()
        {
            this.strID = "GJJYG";
        }

        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            // The cursor position is packed into a double[] because the direction helpers cast
            // their point argument to that type.
            double[] cc = new double[3];
            cc[0] = e.currentPoint.x;
            cc[1] = e.currentPoint.y;
            cc[2] = e.currentPoint.z;

            // Acts only in step 1 after a pick. If no hook was added, both flags are false and
            // nothing changes.
            if (1 == this.nStep && null != figure)
            {
                this.axvdpro.FreezeDrawEvents(1);

                if (this.bAddLeft)
                {
                    this.ChangeLeftHookDirection((vdPolyline)figure, cc);
                }
                else if (this.bAddRight)
                {
                    this.ChangeRightHookDirection((vdPolyline)figure, cc);
                }

                this.axvdpro.ReFresh();
                this.axvdpro.FreezeDrawEvents(0);
            }
        }

        public override bool Execute()
        {
            // Recomputes the hook sizes before any pick, since the detectors and the new geometry
            // below depend on them.
            this.InitialScale();

            object oo = null;

            //鋼筋末端是否存在左側圓弧鉤。
            bool bLeft_Arc = false;
            bool bRight_Arc = false;

            //鋼筋末端是否存在左側直線鉤。
            bool bLeft_Line = false;
            bool bRight_Line = false;

            // Each pass handles one pick. A null entity or null point ends the command with true,
            // while AfterWaitInput returning true aborts it with false.
            while (true)
            {
                bAddLeft = false;
                bAddRight = false;
                figure = null;

                //給予指令提示訊息。
                this.nStep = 0;
                Msg.msgPromptChange.OnPromptChange(this.GetPrompt(this.nStep));

                //讀取手動點選的物件。
                figure = this.axvdpro.Utility.GetEntity(ref oo);

                // oo now holds the pick point, read below as a double[] to decide which end was
                // meant.
                if (this.AfterWaitInput())
                    return false;

                if (null == figure)
                    break;

                //檢查是否為鋼筋polyline。
                if (null != figure && this.IsRebarPolyline(figure))
                {
                    Point2D ptRightEnd = new Point2D();
                    Point2D ptLeftEnd = new Point2D();

                    double[,] arrayVertex = ((vdPolyline)figure).VertexList as double[,];

                    Point2D pt_dwg = new Point2D(((double[])oo)[0], ((double[])oo)[1]);

                    // Both detectors clear their flags on entry, so results from an earlier pass
                    // never leak into this one.
                    this.IsRebarWithArcHook((vdPolyline)figure, ref bLeft_Arc, ref bRight_Arc);
                    this.IsRebarWithLineHook((vdPolyline)figure, ref bLeft_Line, ref bRight_Line);

                    // Each end's effective point is where the straight bar proper ends: vertex 0
                    // with no hook, vertex 2 past an arc hook, and vertex 1 past a line hook. An
                    // arc match takes precedence over a line match.
                    if (!bLeft_Arc && !bLeft_Line)
                    {
                        ptLeftEnd = new Point2D(arrayVertex[0, 0], arrayVertex[0, 1]);
                    }
                    else if (bLeft_Arc)
                    {
                        ptLeftEnd = new Point2D(arrayVertex[2, 0], arrayVertex[2, 1]);
                    }
                    else if (bLeft_Line)
                    {
                        ptLeftEnd = new Point2D(arrayVertex[1, 0], arrayVertex[1, 1]);
                    }

                    // The right end uses the same rule counted back from the last vertex (count -
                    // 1, - 3, - 2).
                    if (!bRight_Arc && !bRight_Line)
                    {
                        ptRightEnd = new Point2D(arrayVertex[(arrayVertex.Length / 3) - 1, 0], arrayVertex[(arrayVertex.Length / 3) - 1, 1]);
                    }
                    else if (bRight_Arc)
                    {
                        ptRightEnd = new Point2D(arrayVertex[(arrayVertex.Length / 3) - 3, 0], arrayVertex[(arrayVertex.Length / 3) - 3, 1]);
                    }
                    else if (bRight_Line)
                    {
                        ptRightEnd = new Point2D(arrayVertex[(arrayVertex.Length / 3) - 2, 0], arrayVertex[(arrayVertex.Length / 3) - 2, 1]);
                    }

                    // Example: for a bar from (0,0) to (1000,0) picked at (200,10), the distances
                    // are about 200 to the left end and 800 to the right, so the left end gets the
                    // hook.
                    double dist_left = GeometryEngine2D.Dist2P(pt_dwg, ptLeftEnd);
                    double dist_right = GeometryEngine2D.Dist2P(pt_dwg, ptRightEnd);

                    // An end that already has a hook is left alone, and a tie adds nothing. The
                    // two strict comparisons exclude each other, so one pick adds at most one
                    // hook.
                    if (!bLeft_Arc && !bLeft_Line && dist_left < dist_right)//無圓弧以及直線鉤時才判別（點選左邊），且與左端最近
                    {
                        this.AddLeftHookRebar((vdPolyline)figure);
                        ((vdPolyline)figure).Update();
                        ((vdPolyline)figure).Invalidate();

                        bAddLeft = true;
                    }

                    if (!bRight_Arc && !bRight_Line && dist_right < dist_left)//無圓弧以及直線鉤時才判別（點選右邊），且與右端最近
                    {
                        this.AddRightHookRebar((vdPolyline)figure);
                        ((vdPolyline)figure).Update();
                        ((vdPolyline)figure).Invalidate();

                        bAddRight = true;
                    }
                }

                //給予選取點提示訊息。
                this.nStep = 1;
                // Step 1 runs even when nothing was added; the point is then read but changes
                // nothing.
                Msg.msgPromptChange.OnPromptChange(this.GetPrompt(this.nStep));

                //讀取滑鼠點選位置，及後續指令列資料。
                oo = this.axvdpro.Utility.GetPoint();

                if (this.AfterWaitInput())
                    return false;

                if (null == oo)
                    break;

                // The final point decides the hook side by the same test the live preview used.
                if (bAddLeft)
                {
                    this.ChangeLeftHookDirection((vdPolyline)figure, oo);
                }
                else if (bAddRight)
                {
                    this.ChangeRightHookDirection((vdPolyline)figure, oo);
                }

                this.axvdpro.ReFresh();
            }

            return true;
        }

        /// <summary>
        /// 透過使用者指定的鉤子方向修改鋼筋左側的鉤子方向（根據寬／高近者）
        /// </summary>
        /// <param name="plRebar">鋼筋polyline</param>
        /// <param name="pt">使用者指定的鉤子方向</param>
        private void ChangeLeftHookDirection(vdPolyline plRebar, object pt)
        {
            // Called after AddLeftHookRebar, so vertices 0 to 3 are the tail end, the arc's far
            // end, the bar start, and the next bar vertex; at least four vertices must exist.
            double[,] arrayVertex = (double[,])plRebar.VertexList;
            Point2D ptDwg = new Point2D(((double[])pt)[0], ((double[])pt)[1]);
            Point2D ptRebar0 = new Point2D(arrayVertex[0, 0], arrayVertex[0, 1]);
            Point2D ptRebar1 = new Point2D(arrayVertex[1, 0], arrayVertex[1, 1]);
            Point2D ptRebar2 = new Point2D(arrayVertex[2, 0], arrayVertex[2, 1]);
            Point2D ptRebar3 = new Point2D(arrayVertex[3, 0], arrayVertex[3, 1]);

            // The comparison splits the plane along a line parallel to the bar, halfway to the
            // hook. Example: diameter 120, bar start (0,0), arc end (0,120), bar along +x. At
            // (50,30) the point is about 103 from the arc end and 58 from the bar, so the hook
            // flips. At (50,80) it is 64 versus 94, so it stays.
            double dist_dwg_2 = GeometryEngine2D.Dist2P(ptDwg, ptRebar1);
            double dist_dwg_3 = GeometryEngine2D.Dist2P(ptDwg, ptRebar2);

            //使用者指定的鉤子方向與現行鋼筋長度較短者一致，不必進行修改
            if (dist_dwg_2 > dist_dwg_3)
            {
                // The tail end and arc end are mirrored across the bar's axis through vertices 2
                // and 3. The bulge sign is inverted so the semicircle still curves away from the
                // bar on the new side.
                GeometryEngine2D.Mirror(ref ptRebar0, ptRebar2, ptRebar3);
                GeometryEngine2D.Mirror(ref ptRebar1, ptRebar2, ptRebar3);

                plRebar.SetVertexAt(0, new double[] { ptRebar0.x, ptRebar0.y, 0 });
                plRebar.SetVertexAt(1, new double[] { ptRebar1.x, ptRebar1.y, 0 });
                plRebar.SetBulge(1, -((double[])plRebar.BulgeList)[1]);

                // Each call re-measures the current geometry, so repeated calls from
                // DrawDynamicDraft flip the hook only when the cursor crosses to the other side.
                plRebar.Update();
                plRebar.Invalidate();
            }
        }

        /// <summary>
        /// 透過使用者指定的鉤子方向修改鋼筋右側的鉤子方向（根據寬／高近者）
        /// </summary>
        /// <param name="plRebar">鋼筋polyline</param>
        /// <param name="pt">使用者指定的鉤子方向</param>
        private void ChangeRightHookDirection(vdPolyline plRebar, object pt)
        {
            // Same flip at the right end: vertex count-1 is the tail end, count-2 the arc end,
            // count-3 the bar end, and count-4 the previous bar vertex. The bulge on segment
            // count-3 is negated.
            double[,] arrayVertex = (double[,])plRebar.VertexList;
            Point2D ptDwg = new Point2D(((double[])pt)[0], ((double[])pt)[1]);
            int nRealContour = arrayVertex.Length / 3; 
            Point2D ptRebar0 = new Point2D(arrayVertex[nRealContour - 1, 0], arrayVertex[nRealContour - 1, 1]);
            Point2D ptRebar1 = new Point2D(arrayVertex[nRealContour - 2, 0], arrayVertex[nRealContour - 2, 1]);
            Point2D ptRebar2 = new Point2D(arrayVertex[nRealContour - 3, 0], arrayVertex[nRealContour - 3, 1]);
            Point2D ptRebar3 = new Point2D(arrayVertex[nRealContour - 4, 0], arrayVertex[nRealContour - 4, 1]);

            double dist_dwg_2 = GeometryEngine2D.Dist2P(ptDwg, ptRebar1);
            double dist_dwg_3 = GeometryEngine2D.Dist2P(ptDwg, ptRebar2);

            //使用者指定的鉤子方向與現行鋼筋長度較短者一致，不必進行修改
            if (dist_dwg_2 > dist_dwg_3)
            {
                GeometryEngine2D.Mirror(ref ptRebar0, ptRebar2, ptRebar3);
                GeometryEngine2D.Mirror(ref ptRebar1, ptRebar2, ptRebar3);

                plRebar.SetVertexAt(arrayVertex.Length / 3 - 1, new double[] { ptRebar0.x, ptRebar0.y, 0 });
                plRebar.SetVertexAt(arrayVertex.Length / 3 - 2, new double[] { ptRebar1.x, ptRebar1.y, 0 });
                plRebar.SetBulge(nRealContour - 3, -((double[])plRebar.BulgeList)[nRealContour - 3]);

                plRebar.Update();
                plRebar.Invalidate();
            }
        }

        /// <summary>
        /// 加入左側圓弧鉤的鋼筋。
        /// </summary>
        /// <param name="plRebar">鋼筋</param>
        /// <returns>加入成功否</returns>
        private bool AddLeftHookRebar(vdPolyline plRebar)
        {
            //準備左側圓弧鉤的polyline點資料。
            double[,] arrayVertex = (double[,])plRebar.VertexList;
            // Adds two vertices in front of the bar. The first is the arc's far end, one diameter
            // from the first vertex and perpendicular to the bar; the second is a tail end one
            // hook length further along.
            Point2D pt0 = new Point2D(arrayVertex[0, 0], arrayVertex[0, 1]);
            Point2D pt1 = new Point2D(arrayVertex[1, 0], arrayVertex[1, 1]);

            // The direction points from the end into the bar; adding 90 degrees picks the side the
            // hook starts on. Example: for a bar (0,0)-(1000,0) with both sizes 120, the arc end
            // is (0,120) and the tail end is (120,120).
            double dDegree_1_0 = GeometryEngine2D.Degree(pt0, pt1);     // 計算鋼筋方向與X軸的夾角，求得主方向
            double radDegree_1_0 = dDegree_1_0 * Math.PI / 180 + (Math.PI / 2);   // +90度後算出Sin、Cos

            double dPos_ptx = pt0.x + this.dArcHookDiameter * Math.Cos(radDegree_1_0); //算出直徑向量x座標
            double dPos_pty = pt0.y + this.dArcHookDiameter * Math.Sin(radDegree_1_0); //算出直徑向量y座標

            plRebar.InsertVertex(0, new double[] { dPos_ptx, dPos_pty, 0 });

            // x and y are read from arrayVertex, fetched before the insert, so they hold the
            // original first vertex's coordinates, which are written back at index 0 after the
            // remove.
            double x = arrayVertex[0, 0];
            double y = arrayVertex[0, 1];
            plRebar.RemoveVertex(0);
            plRebar.InsertVertex(0, new double[] { x, y, 0 });

            //增加鋼筋弧末端直線段。
            x = dPos_ptx; y = dPos_pty;//更新座標;

            // The tail runs from the arc end in the bar's own direction, parallel to the bar and
            // back toward its interior, which is the shape IsRebarWithArcHook checks.
            dPos_ptx += this.dArcHookLength * Math.Cos(dDegree_1_0 * Math.PI / 180);//x軸方向
            dPos_pty += this.dArcHookLength * Math.Sin(dDegree_1_0 * Math.PI / 180);//y軸方向

            plRebar.InsertVertex(0, new double[] { dPos_ptx, dPos_pty, 0 });

            // Same remove-and-reinsert step, this time with the arc end saved in x and y. The
            // layout read afterwards by the detector and ChangeLeftHookDirection is tail end, arc
            // end, old first vertex; bulge 1 is then set on segment 1→2 as a half circle.
            plRebar.RemoveVertex(0);
            plRebar.InsertVertex(0, new double[] { x, y, 0 });

            //設定半圓弧的曲度
            plRebar.SetBulge(1, 1);

            return true;
        }

        /// <summary>
        /// 加入右側圓弧鉤的鋼筋。
        /// </summary>
        /// <param name="plRebar">鋼筋</param>
        /// <returns>加入成功否</returns>
        private bool AddRightHookRebar(vdPolyline plRebar)
        {
            //準備右側圓弧鉤的polyline點資料。
            double[,] arrayVertex = (double[,])plRebar.VertexList;
            // pt0 is the last vertex and pt1 the one before it, so the direction again points from
            // the end into the bar. Example: for a bar (0,0)-(1000,0) with both sizes 120, the
            // direction is 180 and the perpendicular 270, giving arc end (1000,-120) and tail end
            // (880,-120), on the opposite side from a new left hook.
            Point2D pt0 = new Point2D(arrayVertex[(arrayVertex.Length / 3) - 1, 0], arrayVertex[(arrayVertex.Length / 3) - 1, 1]);
            Point2D pt1 = new Point2D(arrayVertex[(arrayVertex.Length / 3) - 2, 0], arrayVertex[(arrayVertex.Length / 3) - 2, 1]);

            double dDegree_1_0 = GeometryEngine2D.Degree(pt0, pt1);
            double radDegree_1_0 = dDegree_1_0 * Math.PI / 180 + (Math.PI / 2);

            double dPos_ptx = pt0.x + this.dArcHookDiameter * Math.Cos(radDegree_1_0);//垂直(+90度)直徑（圓弧角度）向量
            double dPos_pty = pt0.y + this.dArcHookDiameter * Math.Sin(radDegree_1_0);//垂直(+90度)直徑（圓弧角度）向量

            plRebar.AppendVertex(new double[] { dPos_ptx, dPos_pty, 0 });//插入半圓弧的另一端點。

            //增加鋼筋弧末端直線段。
            dPos_ptx += this.dArcHookLength * Math.Cos(dDegree_1_0 * Math.PI / 180);//長度之向量。
            dPos_pty += this.dArcHookLength * Math.Sin(dDegree_1_0 * Math.PI / 180);//長度之向量。

            plRebar.AppendVertex(new double[] { dPos_ptx, dPos_pty, 0 });//插入末端直線段的終點

            //設定半圓弧的曲度
            int nRealContour = ((double[,])plRebar.VertexList).Length / 3;

            // The arc lies on segment count-3, from the old last vertex to the arc end. Its bulge
            // is -1 rather than +1 because here the arc is traversed from the bar toward the new
            // point, the opposite order to the left hook.
            plRebar.SetBulge((nRealContour - 1) - 2, -1);

            return true;
        }

        /// <summary>
        /// 輸入後端初始化。
        /// </summary>
        /// <param name="strIn">輸入字串</param>
        public override void InputDispose(string strIn)
        {
            // In either step, typed input must match the Position pattern. Anything CheckRegEx
            // scores below 1 is reported as an invalid point and not passed on; in other steps
            // input is forwarded unchecked.
            if (0 == this.nStep || 1 == this.nStep)
            {
                string strMsg = "Position";
                int ret = this.CheckRegEx(strIn, strMsg);
                if (ret < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    return;
                }
            }

            this.axvdpro.PostCommandString(strIn);
        }

        /// <summary>
        /// 讀取指定步驟的提示字串。
        /// </summary>
        /// <param name="nStepNo">步驟個數</param>
        protected override string GetPrompt(int nStepNo)
        {
            string strPrompt = String.Empty;

            // Any step number other than 0 or 1 yields an empty prompt.
            switch (nStepNo)
            {
                case 0:
                    strPrompt = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.RebarTool.SelectRebarToAddHook}");
                    break;
                case 1:
                    strPrompt = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.RebarTool.Specify Hook Direction}");
                    break;
                default:
                    break;
            }

            return strPrompt;
        }
    }
}
