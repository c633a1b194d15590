/*
 * Adds a straight end hook to a picked rebar polyline, then lets the user choose which side of the
 * bar the hook points to. At step 0, Execute picks an entity and finds where the straight body of
 * the bar begins and ends, skipping any existing arc or line hook. It then adds a hook at the end
 * nearer the pick point, if that end has none. At step 1, DrawDynamicDraft previews the hook's
 * side as the cursor moves, and the final point runs the same ChangeLeftHookDirection or
 * ChangeRightHookDirection. The fields figure, bAddLeft and bAddRight carry each pass's result
 * from Execute to the preview, and an empty pick at either step ends the loop.
 */
using System;
using AxVDrawLib5;
using VDrawI5;
using BELSAZO.MAF.Base;
using BELSAZO.Common.Geometry2D;

namespace BELSAZO.CAD.Command
{
    public class CmdRebarToolAddVerticalHook : AbstractCmdRebarTool
    {
        /// <summary>
        /// Set in Execute when a hook was just added at the first or last vertex; the two distance
        /// tests exclude each other, so at most one is true per pass, and it selects which end the
        /// direction step edits.
        /// </summary>
        bool bAddLeft = false;
        bool bAddRight = false;
        /// <summary>
        /// Entity picked at step 0, shared with DrawDynamicDraft; it is cast to vdPolyline only
        /// when a hook flag is set, which happens only after IsRebarPolyline accepted it.
        /// </summary>
        vdFigure figure = null;
        /// <summary>
        /// Copy of the polyline taken just before a hook tip is moved, so the old geometry can be
        /// invalidated along with the new.
        /// </summary>
        vdPolyline plRebarTemp;

        public CmdRebarToolAddVerticalHook()
        {
            strID = "GJJZHG";
        }

        /// <summary>
        /// Receives the cursor position from the command-action draw event and previews the hook
        /// only during the direction step.
        /// </summary>
        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            double[] pt = new double[3] { e.currentPoint.x, e.currentPoint.y, e.currentPoint.z };
            if (1 == nStep && figure != null)
            {
                axvdpro.FreezeDrawEvents(1);
                // The flip test compares the cursor with the current tip, so moves on the tip's
                // side do nothing and the tip flips back only when the cursor comes nearer the
                // other vertex.
                if (bAddLeft)
                {
                    ChangeLeftHookDirection((vdPolyline)figure, pt);
                }
                else if (bAddRight)
                {
                    ChangeRightHookDirection((vdPolyline)figure, pt);
                }
                axvdpro.ReFresh();
                axvdpro.FreezeDrawEvents(0);
            }
        }

        public override bool Execute()
        {
            InitialScale();
            object pt = null;
            bool bLeft = false;
            bool bRight = false;
            bool bLineLeft = false;
            bool bLineRight = false;
            while (true)
            {
                // Per-pass state is cleared first, so a hook from an earlier rebar is never
                // previewed or flipped in this pass.
                bAddLeft = false;
                bAddRight = false;
                figure = null;
                nStep = 0;
                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                // GetEntity also fills pt with the pick point, which decides the end that gets the
                // hook.
                figure = axvdpro.Utility.GetEntity(ref pt);
                if (AfterWaitInput())
                {
                    return false;
                }

                // An empty pick ends the command with true; AfterWaitInput returning true has
                // already ended it with false.
                if (figure == null)
                {
                    break;
                }

                if (figure != null && IsRebarPolyline(figure))
                {
                    Point2D pt1;
                    Point2D pt2;
                    // VertexList has one row per vertex with x, y and z columns, so Length / 3 is
                    // the vertex count; for five vertices Length is 15 and the last row is 4.
                    double[,] _temp = (double[,])((vdPolyline)figure).VertexList;
                    Point2D pt3 = new Point2D(((double[])pt)[0], ((double[])pt)[1]);
                    IsRebarWithArcHook((vdPolyline)figure, ref bLeft, ref bRight);
                    IsRebarWithLineHook((vdPolyline)figure, ref bLineLeft, ref bLineRight);
                    // pt1 is where the straight body starts: vertex 0 with no hook, vertex 2 past
                    // an arc hook, vertex 1 past a line hook.
                    if (!bLeft && !bLineLeft)
                    {
                        pt1 = new Point2D(_temp[0, 0], _temp[0, 1]);
                    }
                    else
                    {
                        if (bLeft)
                        {
                            pt1 = new Point2D(_temp[2, 0], _temp[2, 1]);
                        }
                        else
                        {
                            pt1 = new Point2D(_temp[1, 0], _temp[1, 1]);
                        }
                    }
                    // Same rule from the other end: the last vertex, the third from last past an
                    // arc hook, the second from last past a line hook.
                    if (!bRight && !bLineRight)
                    {
                        pt2 = new Point2D(_temp[((_temp.Length / 3) - 1), 0], _temp[((_temp.Length / 3) - 1), 1]);
                    }
                    else
                    {
                        if (bRight)
                        {
                            pt2 = new Point2D(_temp[((_temp.Length / 3) - 3), 0], _temp[((_temp.Length / 3) - 3), 1]);
                        }
                        else
                        {
                            pt2 = new Point2D(_temp[((_temp.Length / 3) - 2), 0], _temp[((_temp.Length / 3) - 2), 1]);
                        }
                    }

                    double lenPt3_Pt1 = GeometryEngine2D.Dist2P(pt3, pt1);
                    double lenPt3_Pt2 = GeometryEngine2D.Dist2P(pt3, pt2);

                    // A hook goes only on an end with neither kind of hook and only on the end
                    // nearer the pick; equal distances add nothing. Example: a pick at (1,0) on a
                    // bar from (0,0) to (10,0) gives 1 against 9, so the left end is chosen.
                    if (!bLeft && !bLineLeft && lenPt3_Pt1 < lenPt3_Pt2)
                    {
                        if (AddLeftHookRebar((vdPolyline)figure))
                        {
                            ((vdPolyline)figure).Update();
                            ((vdPolyline)figure).Invalidate();
                            bAddLeft = true;
                        }
                    }
                    if (!bRight && !bLineRight && lenPt3_Pt1 > lenPt3_Pt2)
                    {
                        if (AddRightHookRebar((vdPolyline)figure))
                        {
                            ((vdPolyline)figure).Update();
                            ((vdPolyline)figure).Invalidate();
                            bAddRight = true;
                        }
                    }
                }
                // The direction step runs even when no hook was added or the entity is not a
                // rebar; the point is then read but changes nothing.
                nStep = 1;
                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                pt = null;
                pt = axvdpro.Utility.GetPoint();
                if (AfterWaitInput())
                {
                    return false;
                }

                // A null point ends the loop and returns true; otherwise the loop starts over with
                // a new pick.
                if (pt == null)
                {
                    break;
                }
                if (bAddLeft)
                {
                    ChangeLeftHookDirection((vdPolyline)figure, pt);
                }
                else if (bAddRight)
                {
                    ChangeRightHookDirection((vdPolyline)figure, pt);
                }


                axvdpro.ReFresh();
            }
            return true;
        }

        /// <summary>
        /// After AddLeftHookRebar, vertex 0 is the hook tip and vertices 1 and 2 begin the bar, so
        /// at least three vertices are needed. The tip moves only when the point is nearer vertex 1
        /// than the tip.
        /// </summary>
        private void ChangeLeftHookDirection(vdPolyline plRebar, object pt)
        {
            double[,] _temp = (double[,])((vdPolyline)plRebar).VertexList;
            Point2D pt3 = new Point2D(((double[])pt)[0], ((double[])pt)[1]);
            Point2D pt1 = new Point2D(_temp[0, 0], _temp[0, 1]);
            Point2D pt2 = new Point2D(_temp[1, 0], _temp[1, 1]);
            Point2D pt4 = new Point2D(_temp[2, 0], _temp[2, 1]);

            double lenPt3_Pt1 = GeometryEngine2D.Dist2P(pt3, pt1);
            double lenPt3_Pt2 = GeometryEngine2D.Dist2P(pt3, pt2);
            if (lenPt3_Pt1 > lenPt3_Pt2)
            {
                plRebarTemp = (vdPolyline)plRebar.Copy();
                // Mirror rewrites pt1 in place using vertices 1 and 2; only the tip vertex is
                // replaced, with z set to 0.
                GeometryEngine2D.Mirror(ref pt1, pt2, pt4);
                plRebar.SetVertexAt(0, new double[3] { pt1.x, pt1.y, 0.0 });
                plRebar.Update();
                plRebarTemp.Invalidate();
                plRebar.Invalidate();
            }
        }

        /// <summary>
        /// Right-end twin: the last vertex is the tip, and the two before it take the roles of
        /// vertices 1 and 2 in the same nearer-vertex test.
        /// </summary>
        private void ChangeRightHookDirection(vdPolyline plRebar, object pt)
        {
            double[,] _temp = (double[,])((vdPolyline)plRebar).VertexList;
            Point2D pt3 = new Point2D(((double[])pt)[0], ((double[])pt)[1]);
            int length = _temp.Length / 3;
            Point2D pt1 = new Point2D(_temp[length - 1, 0], _temp[length - 1, 1]);
            Point2D pt2 = new Point2D(_temp[length - 2, 0], _temp[length - 2, 1]);
            Point2D pt4 = new Point2D(_temp[length - 3, 0], _temp[length - 3, 1]);

            double lenPt3_Pt1 = GeometryEngine2D.Dist2P(pt3, pt1);
            double lenPt3_Pt2 = GeometryEngine2D.Dist2P(pt3, pt2);
            if (lenPt3_Pt1 > lenPt3_Pt2)
            {
                plRebarTemp = (vdPolyline)plRebar.Copy();
                GeometryEngine2D.Mirror(ref pt1, pt2, pt4);
                // SetVertexAt takes a short index, so the vertex count is narrowed here.
                plRebar.SetVertexAt((short)(length - 1), new double[3] { pt1.x, pt1.y, 0.0 });
                plRebar.Update();
                plRebarTemp.Invalidate();
                plRebar.Invalidate();
            }
        }

        /// <summary>
        /// Degree gives the direction from vertex 0 to vertex 1 in degrees; adding 90 makes it
        /// perpendicular, and the tip lies dLineHookLength along it. Example: a bar from (0,0) to
        /// (10,0) gives 0 or 180 degrees, so the tip is (0, L) or (0, -L).
        /// </summary>
        private bool AddLeftHookRebar(vdPolyline plRebar)
        {
            double[,] _temp = (double[,])plRebar.VertexList;
            Point2D pt1 = new Point2D(_temp[0, 0], _temp[0, 1]);
            Point2D pt2 = new Point2D(_temp[1, 0], _temp[1, 1]);

            double _angle = GeometryEngine2D.Degree(pt1, pt2);
            double radian = _angle * Math.PI / 180.0 + Math.PI / 2.0;
            double _x = dLineHookLength * Math.Cos(radian);
            double _y = dLineHookLength * Math.Sin(radian);
            // The original start is read from _temp before the vertex edits, so it can be written
            // back at index 0 after the removal.
            double x0 = _temp[0, 0];
            double y0 = _temp[0, 1];
            plRebar.InsertVertex(0, new double[3] { x0 + _x, y0 + _y, 0.0 });
            plRebar.RemoveVertex(0);
            plRebar.InsertVertex(0, new double[3] { x0, y0, 0.0 });
            return true;
        }

        /// <summary>
        /// Same construction from the last vertex towards the one before it; the tip is appended,
        /// so the old end becomes the hook's corner. Always returns true.
        /// </summary>
        private bool AddRightHookRebar(vdPolyline plRebar)
        {
            double[,] _temp = (double[,])plRebar.VertexList;
            Point2D pt1 = new Point2D(_temp[((_temp.Length / 3) - 1), 0], _temp[((_temp.Length / 3) - 1), 1]);
            Point2D pt2 = new Point2D(_temp[((_temp.Length / 3) - 2), 0], _temp[((_temp.Length / 3) - 2), 1]);

            double _angle = GeometryEngine2D.Degree(pt1, pt2);
            double radian = _angle * Math.PI / 180.0 + Math.PI / 2.0;
            double _x = dLineHookLength * Math.Cos(radian);
            double _y = dLineHookLength * Math.Sin(radian);
            double x0 = _x + pt1.x;
            double y0 = _y + pt1.y;

            plRebar.AppendVertex(new double[3] { x0, y0, 0.0 });
            return true;
        }

        /// <summary>
        /// In both steps, typed text reaches the drawing control only when CheckRegEx finds the
        /// Position pattern; anything else prints the invalid-point message and is dropped.
        /// </summary>
        public override void InputDispose(string strIn)
        {
            if (nStep == 0 || 1 == nStep)
            {
                const string strRegEx1 = @"Position";
                if (CheckRegEx(strIn, strRegEx1) < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    return;
                }
            }
            axvdpro.PostCommandString(strIn);
        }

        /// <summary>
        /// Steps other than 0 and 1 get an empty prompt.
        /// </summary>
        protected override string GetPrompt(int nStepNo)
        {
            string strPrompt = string.Empty;
            switch (nStepNo)
            {
                case 0:
                    strPrompt = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.RebarTool.SelectRebarToAddHook}");
                    break;
                case 1:
                    strPrompt = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.RebarTool.Specify Hook Direction}");
                    break;
            }
            return strPrompt;
        }


    }
}
