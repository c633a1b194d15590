/*
 * Draws a group of parallel rebar lines. Execute opens a non-modal RebarArrayDlg, asks for a start
 * point, then an end point with a rubber-band rebar preview, then a side point. The side point's
 * distance from the start-to-end line decides how many copies are offset from it at the dialog's
 * row distance. nStep selects what DrawDynamicDraft previews: 10000 for the rubber-band segment
 * set up by GetRubberRebarLine, and 10 for the whole group once the end point is known.
 * GetRebarArrayData reads spacing and hook type again from the dialog on each call, so edits in
 * the open dialog show up in the preview.
 */
using AxVDrawLib5;
using BELSAZO.Common.Geometry2D;
using BELSAZO.Common.Types;
using System;
using VDrawI5;
using BELSAZO.CAD.Gui.Rebar;
using System.Windows.Forms;

namespace BELSAZO.CAD.Command
{
    class CmdRebarArray : CmdRebarDraw
    {


        /// <summary>
        /// Created in Execute only when none exists or the last one was closed, and closed again in
        /// Initialize.
        /// </summary>
        RebarArrayDlg rebarArrayDlg1;

        Polyline2D rebarLine1;
        Point2D startPoint;
        Point2D endPoint;

        /// <summary>
        /// Spacing between neighboring bars after ApplyScale.
        /// </summary>
        double rowDistance;

        double lineWidth;

        HookType arrayHookType1;

        HookDir arrayHookDir1;

        /// <summary>
        /// The prompt option handed to a point-getter; it is copied back into the caller's ref
        /// parameter after the wait.
        /// </summary>
        RebarCmdOption promptGetUserPar;

        /// <summary>
        /// Inputs for the step 10000 preview, written by GetRubberRebarLine and read by
        /// DrawDynamicDraft.
        /// </summary>
        double[] rubberRebarRefPoint;
        HookType rubberRebarStartHookType = HookType.None;
        HookType rubberRebarEndHookType = HookType.None;
        HookDir rubberRebarStartHookDir;
        HookDir rubberRebarEndHookDir;

        /// <summary>
        /// Arc inputs written by GetArcEndAngle and GetArcEndAngle2.
        /// </summary>
        double[] rubberRebarArcCenter;
        double rubberRebarArcRadius;
        double rubberRebarArcStartAngle;

        /// <summary>
        /// Arc points written by GetArcMidPoint and GetArcThirdPoint.
        /// </summary>
        double[] rubberArcFirstPoint;
        double[] rubberArcMidPoint;
        double[] rubberArcEndPoint;

        public CmdRebarArray()
            : base()
        {
            strID = "HZGJ";
        }

        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            Point2D curPt = new Point2D(e.currentPoint.x, e.currentPoint.y);
            // While the dialog is closed, nothing is drawn, including the base preview.
            if (!GetRebarArrayData()) return;

            if (nStep == 10)
            {
                // Every cursor move rebuilds the whole group from the current point, using the
                // same call as the final step in Execute.
                Polyline2D[] lines = GetRebarArray(startPoint, endPoint, arrayHookType1, arrayHookDir1, rowDistance, curPt);
                if (lines == null) return;

                for (int i = 0; i < lines.Length; ++i)
                {
                    vdPolyline line = RebarDraw.CreatePolyine(axvdpro, lines[i]);
                    e.render.DrawEntity(line);
                }
            }
            else if (nStep == 10000 && rubberRebarRefPoint != null && rubberRebarRefPoint.Length >= 2)
            {
                // Previews a two-point segment from the stored reference point to the cursor, with
                // the hooks passed to GetRubberRebarLine.
                Point2D startPt = (Point2D)rubberRebarRefPoint;
                Point2D_List ptList = new Point2D_List();
                ptList.Add(startPt);
                ptList.Add(curPt);

                Polyline2D line = RebarDraw.GetSlabRebarLine(ptList, dArcHookLength, dArcHookDiameter / 2, rubberRebarStartHookType, rubberRebarStartHookDir, rubberRebarEndHookType, rubberRebarEndHookDir);
                vdPolyline pl = RebarDraw.CreatePolyine(axvdpro, line);
                e.render.DrawEntity(pl);
            }

            base.DrawDynamicDraft(e);
        }

        public override bool Execute()
        {
            DrawArea.SetActiveLayer2("钢筋线");

            // Create spe dlg
            if (rebarArrayDlg1 == null || rebarArrayDlg1.Created == false)
            {
                // An existing open dialog is reused, so its settings carry over between runs.
                rebarArrayDlg1 = new RebarArrayDlg(stringParserService);
                rebarArrayDlg1.Owner = (System.Windows.Forms.Form)(object)BELSAZO.MAF.AbstractGUI.WorkbenchSingleton.Workbench;
            }

            // Show spe dlg
            rebarArrayDlg1.Show();


            rebarLine1 = new Polyline2D();


            Prompt("拾取钢筋点");
            object tmp = axvdpro.Utility.GetPoint();
            double[] pt1 = tmp as double[];
            // No point was picked, so the command ends.
            if (pt1 == null) return false;

            startPoint = (Point2D)pt1;
            rebarLine1.AddVertex((Point2D)pt1);

            // Returns false when the dialog is missing or has been closed.
            if (!GetRebarArrayData())
                return false;

            arrayHookDir1 = HookDir.UpLeft;

            // A Prep hook gets DownRight and every other hook type gets UpLeft, the same rule
            // GetRebarArrayData applies.
            switch (arrayHookType1)
            {
                case HookType.Diag:
                    arrayHookDir1 = HookDir.UpLeft;
                    break;
                case HookType.Arc:
                    arrayHookDir1 = HookDir.UpLeft;
                    break;
                case HookType.None:
                    arrayHookDir1 = HookDir.UpLeft;
                    break;
                case HookType.Prep:
                    arrayHookDir1 = HookDir.DownRight;
                    break;
                default:
                    arrayHookDir1 = HookDir.UpLeft;
                    break;
            }

            RebarCmdOption arrayPt1GetPar1 = new RebarCmdOption("点取组钢筋的终点:");
            // Both ends use the same hook type and direction.
            tmp = GetRubberRebarLine(ref arrayPt1GetPar1, pt1, arrayHookType1, arrayHookDir1, arrayHookType1, arrayHookDir1);
            double[] pt2 = tmp as double[];
            if (pt2 == null) return false;

            endPoint = (Point2D)pt2;
            rebarLine1.AddVertex((Point2D)pt2);
            // Rebuilds the two-vertex line with hooks added at both ends.
            rebarLine1 = RebarDraw.GetSlabRebarLine(rebarLine1, dArcHookLength, dArcHookDiameter / 2, arrayHookType1, arrayHookDir1, arrayHookType1, arrayHookDir1);
            // From here on the preview draws the whole group instead of the single segment.
            nStep = 10;

            Prompt("拖动决定组钢筋的根数");
            tmp = axvdpro.Utility.GetPoint();
            double[] sidePt = tmp as double[];
            if (sidePt == null) return false;

            // The final group is built the same way as the last preview, from the picked side
            // point.
            Polyline2D[] lines = GetRebarArray(startPoint, endPoint, arrayHookType1, arrayHookDir1, rowDistance, (Point2D)sidePt);
            if (lines == null) return false;
            for (int i = 0; i < lines.Length; ++i)
            {
                vdPolyline line = RebarDraw.CreatePolyine(axvdpro, lines[i]);
                // Each polyline that is added is invalidated so it is redrawn.
                if (axvdpro.ActiveDocument.Entities.AddItem(line))
                    axvdpro.ActiveDocument.Entities.Last.Invalidate();
            }

            return false;

        }


        public override void Initialize()
        {
            // Closes the dialog before the base class resets the command.
            if (rebarArrayDlg1.Created)
                rebarArrayDlg1.Close();

            base.Initialize();
        }

        private bool GetRebarArrayData()
        {
            // Returns false and leaves the fields unchanged when there is no open dialog.
            if (rebarArrayDlg1 == null || false == rebarArrayDlg1.Created) return false;

            rowDistance = rebarArrayDlg1.Distance;
            lineWidth = rebarArrayDlg1.RebarWidth;
            // Both values are passed through ApplyScale before use.
            rowDistance = ApplyScale(rowDistance);
            lineWidth = ApplyScale(lineWidth);

            // Dialog index 0 maps to None, 1 to Prep, 2 to Arc and 3 to Diag; any other index
            // falls back to None.
            switch (rebarArrayDlg1.HookType)
            {
                case 0:
                    arrayHookType1 = HookType.None;
                    break;
                case 1:
                    arrayHookType1 = HookType.Prep;
                    break;
                case 2:
                    arrayHookType1 = HookType.Arc;
                    break;
                case 3:
                    arrayHookType1 = HookType.Diag;
                    break;
                default:
                    arrayHookType1 = HookType.None;
                    break;
            }
            // The hook direction follows from the hook type, overwriting any earlier value.
            arrayHookDir1 = arrayHookType1 == HookType.Prep ? HookDir.DownRight : HookDir.UpLeft;
            return true;
        }

        public double[] GetRubberRebarLine(ref RebarCmdOption refPromt, double[] refPoint, HookType type1, HookDir dir1, HookType type2, HookDir dir2)
        {
            // Saves the current step and switches to 10000 so DrawDynamicDraft draws the
            // rubber-band segment while GetPoint waits.
            int iOldStep = nStep;
            nStep = 10000;

            promptGetUserPar = refPromt;

            rubberRebarRefPoint = refPoint;
            rubberRebarStartHookType = type1;
            rubberRebarStartHookDir = dir1;
            rubberRebarEndHookType = type2;
            rubberRebarEndHookDir = dir2;

            Prompt(refPromt.ToString());
            double[] outPoint = axvdpro.Utility.GetPoint() as double[];

            if (AfterWaitInput()) return null;

            // Hands back the prompt option and restores the saved step.
            refPromt = promptGetUserPar;
            nStep = iOldStep;

            return outPoint;
        }

        public object GetArcEndAngle(ref RebarCmdOption refPromt, double[] arcCenter, double radius, double startAngle, HookType type1, HookDir dir1, HookType type2, HookDir dir2)
        {
            int iOldStep = nStep;
            // Step 10001 marks this wait; the arc inputs are stored in fields for the preview.
            nStep = 10001;
            promptGetUserPar = refPromt;

            rubberRebarArcCenter = arcCenter;
            rubberRebarArcRadius = radius;
            rubberRebarArcStartAngle = startAngle;

            rubberRebarStartHookType = type1;
            rubberRebarStartHookDir = dir1;
            rubberRebarEndHookType = type2;
            rubberRebarEndHookDir = dir2;

            Prompt(refPromt.ToString());
            object outPoint = axvdpro.Utility.GetPoint();

            if (AfterWaitInput()) return null;

            double[] pt = outPoint as double[];
            if (pt == null) return null;

            // The result is the angle from the arc center to the picked point, returned boxed; the
            // method returns null when no point array comes back.
            double dAngle = axvdpro.Utility.geomAngle(arcCenter, pt);

            refPromt = promptGetUserPar;
            nStep = iOldStep;

            return dAngle;
        }

        public object GetArcEndAngle2(ref RebarCmdOption refPromt, double[] arcCenter, double radius, double startAngle, HookType type1, HookDir dir1, HookType type2, HookDir dir2)
        {
            int iOldStep = nStep;
            // Does the same work as GetArcEndAngle, but waits under step 10002.
            nStep = 10002;
            promptGetUserPar = refPromt;

            rubberRebarArcCenter = arcCenter;
            rubberRebarArcRadius = radius;
            rubberRebarArcStartAngle = startAngle;

            rubberRebarStartHookType = type1;
            rubberRebarStartHookDir = dir1;
            rubberRebarEndHookType = type2;
            rubberRebarEndHookDir = dir2;

            Prompt(refPromt.ToString());
            object outPoint = axvdpro.Utility.GetPoint();

            if (AfterWaitInput()) return null;

            double[] pt = outPoint as double[];
            if (pt == null) return null;

            double dAngle = axvdpro.Utility.geomAngle(arcCenter, pt);

            refPromt = promptGetUserPar;
            nStep = iOldStep;

            return dAngle;
        }

        public double[] GetArcMidPoint(ref RebarCmdOption refPromt, double[] FirstPoint, double[] thirdPoint, HookType type1, HookDir dir1, HookType type2, HookDir dir2)
        {
            int iOldStep = nStep;
            // Step 10003 with the first and third arc points stored for the preview; returns the
            // picked point or null.
            nStep = 10003;
            promptGetUserPar = refPromt;

            rubberArcFirstPoint = FirstPoint;
            rubberArcEndPoint = thirdPoint;

            rubberRebarStartHookType = type1;
            rubberRebarStartHookDir = dir1;
            rubberRebarEndHookType = type2;
            rubberRebarEndHookDir = dir2;

            Prompt(refPromt.ToString());
            double[] outPoint = axvdpro.Utility.GetPoint() as double[];

            refPromt = promptGetUserPar;
            nStep = iOldStep;

            return outPoint;
        }

        public double[] GetArcThirdPoint(ref RebarCmdOption refPromt, double[] FirstPoint, double[] secondPoint, HookType type1, HookDir dir1, HookType type2, HookDir dir2)
        {
            int iOldStep = nStep;
            // Step 10004 with the first and middle arc points stored; returns the picked point, or
            // null when AfterWaitInput returns true.
            nStep = 10004;
            promptGetUserPar = refPromt;

            rubberArcFirstPoint = FirstPoint;
            rubberArcMidPoint = secondPoint;

            rubberRebarStartHookType = type1;
            rubberRebarStartHookDir = dir1;
            rubberRebarEndHookType = type2;
            rubberRebarEndHookDir = dir2;

            Prompt(refPromt.ToString());
            double[] outPoint = axvdpro.Utility.GetPoint() as double[];

            if (AfterWaitInput()) return null;
            refPromt = promptGetUserPar;
            nStep = iOldStep;

            return outPoint;
        }

        public void Prompt(string str)
        {
            // Sends the text through the prompt-change message.
            Msg.msgPromptChange.OnPromptChange(str);
        }

        public Polyline2D[] GetRebarArray(Polyline2D rebarline, Point2D pt1, Point2D pt2, double rowSpace, Point2D sidePoint)
        {
            // A source polyline needs at least two vertices.
            if (rebarline == null || rebarline.VertexCount < 2) return null;

            Line2D line = new Line2D(pt1, pt2);
            // Perpendicular distance from the side point to the line through pt1 and pt2.
            double dis = BELSAZO.Common.Geometry2D.GeometryEngine2D.DistPL(sidePoint, line);
            // A side point closer than one spacing yields no group.
            if (dis < (rowSpace)) return null;

            // Copies = floor(distance / |spacing|); a distance of 250 with spacing 100 gives 2
            // copies, 3 lines in all.
            int number = (int)(dis / Math.Abs(rowSpace));
            if (number < 0) number = 0;

            bool bSidePointIsLeft = BELSAZO.Common.Geometry2D.GeometryEngine2D.IsLeftToLine(sidePoint, pt1, pt2);

            // Detemine direction

            Vector2D vOriDir = new Vector2D(pt1, pt2);
            // Start and end points that coincide within m_dTolerance give no direction, so null is
            // returned.
            if (vOriDir.AbsoluteValue < m_dTolerance) return null;

            // Turns the line direction 90 degrees toward the side point's side and scales it to
            // unit length.
            if (bSidePointIsLeft)
                vOriDir = vOriDir.RotateL90.Normalize();
            else
                vOriDir = vOriDir.RotateR90.Normalize();

            Polyline2D[] lines = new Polyline2D[number + 1];
            // The original polyline itself becomes the first element; only the copies are new
            // objects.
            lines[0] = rebarline;
            for (int i = 0; i < number; ++i)
            {
                Polyline2D newline = rebarline.DeepCopy();

                for (int j = 0; j < newline.VertexCount; ++j)
                {
                    // Copy i+1 is shifted (i+1) spacings along the unit normal, so with spacing
                    // 100 the second copy sits 200 away.
                    Point2D ptt = newline.GetPoint(j) + vOriDir * (i + 1) * rowSpace;
                    newline.SetPoint(j, ptt);
                }

                lines[i + 1] = newline;
            }
            return lines;
        }

        public Polyline2D[] GetRebarArray(Point2D pt1, Point2D pt2, HookType hkType, HookDir hkDir, double rowSpace, Point2D sidePoint)
        {
            Line2D line = new Line2D(pt1, pt2);
            double dis = BELSAZO.Common.Geometry2D.GeometryEngine2D.DistPL(sidePoint, line);
            // Uses the same distance, count and direction rules as the polyline overload above.
            if (dis < (rowSpace)) return null;

            int number = (int)(dis / Math.Abs(rowSpace));
            if (number < 0) number = 0;

            bool bSidePointIsLeft = BELSAZO.Common.Geometry2D.GeometryEngine2D.IsLeftToLine(sidePoint, pt1, pt2);

            // Detemine direction

            Vector2D vOriDir = new Vector2D(pt1, pt2);
            if (vOriDir.AbsoluteValue < m_dTolerance) return null;

            if (bSidePointIsLeft)
                vOriDir = vOriDir.RotateL90.Normalize();
            else
                vOriDir = vOriDir.RotateR90.Normalize();

            Polyline2D line1 = new Polyline2D();
            line1.AddVertex(pt1);
            line1.AddVertex(pt2);

            Polyline2D[] lines = new Polyline2D[number + 1];

            // Each line is a plain two-point segment with the same hooks added at both ends.
            lines[0] = RebarDraw.GetSlabRebarLine(line1, dArcHookLength, dArcHookDiameter / 2, hkType, hkDir, hkType, hkDir);
            for (int i = 0; i < number; ++i)
            {
                // Both endpoints advance one spacing per pass, so the offsets add up from line to
                // line.
                pt1 = pt1 + vOriDir * rowSpace;
                pt2 = pt2 + vOriDir * rowSpace;

                line1 = new Polyline2D();
                line1.AddVertex(pt1);
                line1.AddVertex(pt2);

                lines[i + 1] = RebarDraw.GetSlabRebarLine(line1, dArcHookLength, dArcHookDiameter / 2, hkType, hkDir, hkType, hkDir);
            }
            return lines;
        }
    }




}
