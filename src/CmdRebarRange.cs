/*
 * Draws a rebar range mark: an aligned dimension between two picked points plus a small circle on
 * the rebar it refers to. Execute asks for the two extension-line points, then loops until a
 * straight rebar on the 钢筋线 layer is picked, and turns the dimension square to that rebar. Finally
 * it takes the dimension-line position and puts the circle where a line through that position,
 * square to the rebar, meets the rebar's line. nStep tells DrawDynamicDraft what to preview: 3
 * while the rebar is picked, 4 while the line position is dragged.
 */
using System;
using VDrawI5;
using BELSAZO.DrawLib;
using BELSAZO.CAD.Property;

namespace BELSAZO.CAD.Command
{
    class CmdRebarRange : CmdRebarDraw
    {
        private double[] dimFirstPoint;
        private double[] dimSecondPoint;
        private double[] dimLinePosition;
        private double dimRotation;
        /// <summary>
        /// The dimension and circle are built in Execute and shared with DrawDynamicDraft, which
        /// moves them with the cursor.
        /// </summary>
        private vdDimension linearDim;
        private vdCircle dimCircle;
        private double circleRadius;
        private bool isHorizontal;
        /// <summary>
        /// The picked rebar; it stays null until a valid one is found, which ends the pick loop.
        /// </summary>
        private vdFigure refRebar;

        /// <summary>
        /// Endpoints of the rebar line or polyline segment, used for the dimension angle and for
        /// placing the circle.
        /// </summary>
        private double[] rebarStartPoint;
        private double[] rebarEndPoint;

        public CmdRebarRange()
        {
            strID = "GJFW";
        }

        public override bool Execute()
        {
            //初始化成员数据
            linearDim = null;
            dimFirstPoint = null;
            dimSecondPoint = null;
            dimLinePosition = null;
            dimRotation = 0.0;

            circleRadius = ApplyScale(100.0);

            //水平方向配筋距离标注
            isHorizontal = true;
            refRebar = null;
            rebarStartPoint = null;
            rebarEndPoint = null;

            Settings.Instance.InitializeLayer(LayerEnum.Rebar, DrawArea);
            Settings.Instance.InitializeDimStyle(DimStyleEnum.ISD_17, DrawArea);

            axvdpro.ActiveDocument.ActiveDimStyle = "通用标注";

            //输入第一尺寸界线起点
            axvdpro.Prompt("ExtLine1Point:");
            dimFirstPoint = axvdpro.Utility.GetPoint() as double[];
            if (AfterWaitInput())
                return false;
            if (dimFirstPoint == null)
                return false;

            //输入第二尺寸界线终点
            axvdpro.Prompt("ExtLine2Point:");
            dimSecondPoint = axvdpro.Utility.GetLine(dimFirstPoint) as double[];
            if (AfterWaitInput())
                return false;
            if (dimSecondPoint == null)
                return false;

            //create dim center circle
            dimCircle = axvdpro.CreateInstance(VdConstObjectType.vdCircle) as vdCircle;
            // The circle starts at the origin and is moved once the line position is known.
            dimCircle.CenterPoint = new double[3] { 0.0, 0.0, 0.0 };
            dimCircle.Radius = circleRadius;

            //create dim
            linearDim = axvdpro.CreateInstance(VdConstObjectType.vdDimension) as vdDimension;
            linearDim.dimType = VdConstDimType.vdDimAligned;
            linearDim.DefPoint1 = dimFirstPoint;
            linearDim.DefPoint2 = dimSecondPoint;
            // This rotation along the two points is replaced by the rebar-based angle after the
            // pick loop.
            linearDim.Rotation = axvdpro.Utility.geomAngle(dimFirstPoint, dimSecondPoint);
            linearDim.dimText = " ";

            //reset nstep to 3
            nStep = 3;
            dimRotation = 0.0;
            // An invalid pick sets refRebar back to null and shows a message, and the loop asks
            // again; an empty pick ends the command.
            while (refRebar == null)
            {
                object ent = null;

                axvdpro.Prompt("pick rebar");

                refRebar = axvdpro.Utility.GetEntity(ref ent);

                if (refRebar == null)
                    return false;

                if (refRebar.LayerName != "钢筋线")
                {
                    string str = "所选图元不在\"钢筋线\"层，请从新选取！";
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(str + "\n");
                    refRebar = null;
                }
                else if (refRebar is vdLine)
                {
                    vdLine aLine = refRebar as vdLine;
                    rebarStartPoint = aLine.StartPoint as double[];
                    rebarEndPoint = aLine.EndPoint as double[];
                    double rotation = axvdpro.Utility.geomAngle(rebarStartPoint, rebarEndPoint);
                    // The dimension is turned 90° from the rebar direction.
                    dimRotation = rotation + Math.PI / 2.0;
                }
                else if (refRebar is vdPolyline)
                {
                    vdPolyline aPolyLine = refRebar as vdPolyline;
                    object aPoint = aPolyLine.GetNearestPoint(ent);
                    // The click is moved to the nearest point on the polyline to find its segment
                    // within m_dTolerance; when no segment is found, the command ends.
                    int ind = aPolyLine.SegmentIndexFromPoint(aPoint, this.m_dTolerance);
                    if (ind < 0) return false;

                    int ind2 = ind + 1;
                    // Past the last vertex the segment wraps to vertex 0, so with 4 vertices
                    // segment 3 runs from vertex 3 to vertex 0.
                    if (ind2 > aPolyLine.GetNumVerticies() - 1)
                        ind2 = 0;
                    object objPoint1 = aPolyLine.GetVertexAt(ind);
                    object objPoint2 = aPolyLine.GetVertexAt(ind2);
                    rebarStartPoint = objPoint1 as double[];
                    rebarEndPoint = objPoint2 as double[];

                    // A non-zero bulge marks an arc segment, which is rejected and picked again.
                    if (aPolyLine.GetBulge(ind) != 0)
                    {
                        string str = "弧形钢筋不能标注";
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(str + "\n");
                        refRebar = null;
                    }
                    else
                    {
                        double aRotation = axvdpro.Utility.geomAngle(rebarStartPoint, rebarEndPoint);
                        dimRotation = aRotation + Math.PI / 2.0;
                    }
                }
                else
                {
                    string str = "只能标注直线钢筋";
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(str + "\n");
                    refRebar = null;
                }
            }
            linearDim.Rotation = dimRotation;
            linearDim.Update();

            // From here on, the preview also moves the circle.
            nStep = 4;

            axvdpro.Prompt("LinePosition:");
            dimLinePosition = axvdpro.Utility.GetPoint() as double[];
            if (AfterWaitInput())
                return false;
            if (dimLinePosition == null)
                return false;

            linearDim.LinePosition = dimLinePosition;
            linearDim.Update();


            //update dim circle position
            object tempStart = axvdpro.Utility.geomPolar(dimLinePosition, dimRotation, 10.0);
            // tempStart lies 10 units from the position along dimRotation, so the two points
            // define a line through the position square to the rebar; when that line does not meet
            // the rebar's line, the command ends.
            object intersectPt = axvdpro.Utility.geomInters((short)0, rebarStartPoint, rebarEndPoint, dimLinePosition, tempStart);//偏移线上的基点
            if (intersectPt == null)
                return false;

            dimCircle.CenterPoint = intersectPt;
            dimCircle.Update();

            // Each entity is invalidated right after it is added so that it gets drawn.
            axvdpro.ActiveDocument.Entities.AddItem(linearDim);
            axvdpro.ActiveDocument.Entities.Last.Invalidate();
            axvdpro.ActiveDocument.Entities.AddItem(dimCircle);
            axvdpro.ActiveDocument.Entities.Last.Invalidate();

            return false;
        }

        protected override void DrawDynamicDraft(AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
        {
            double[] currentPoint = new double[3] { e.currentPoint.x, e.currentPoint.y, e.currentPoint.z };

            if (nStep == 3)
            {
                linearDim.LinePosition = currentPoint;
                linearDim.Update();
                e.render.DrawEntity(linearDim);
            }
            else if (nStep == 4)
            {
                // Step 4 repeats the circle placement of Execute with the cursor as the line
                // position; when there is no intersection, that frame draws nothing.
                linearDim.LinePosition = currentPoint;
                linearDim.Update();
                object tempStart = axvdpro.Utility.geomPolar(currentPoint, dimRotation, 10.0);
                object intersectPt = axvdpro.Utility.geomInters((short)0, rebarStartPoint, rebarEndPoint, currentPoint, tempStart);//偏移线上的基点
                if (intersectPt == null)
                    return;

                dimCircle.CenterPoint = intersectPt;
                dimCircle.Update();
                e.render.DrawEntity(linearDim);
                e.render.DrawEntity(dimCircle);
            }
        }

        public override string ConvertPrompt(string strPrompt)
        {
            string str = strPrompt;
            switch (strPrompt)
            {
                case "ExtLine1Point:":
                    str = stringParserService.Parse("${res:CMD.Prompt.CmdRebarRange.ExtLine1Point}");
                    break;
                case "ExtLine2Point:":
                    str = stringParserService.Parse("${res:CMD.Prompt.CmdRebarRange.ExtLine2Point}");
                    break;
                case "pick rebar":
                    str = stringParserService.Parse("${res:CMD.Prompt.CmdRebarRange.pick rebar}");
                    break;
                case "LinePosition:":
                    str = stringParserService.Parse("${res:CMD.Prompt.CmdRebarRange.LinePosition}");
                    break;
            }
            return str;
        }

        /// <summary>
        /// Builds a dimension and moves cir in the same way as Execute, except that the dimension
        /// rotation is the rebar angle itself and dimRotation is a local that shadows the field.
        /// Returns false when the lines do not meet, with dim already created.
        /// </summary>
        private bool CreateRangeDim(out vdDimension dim, ref vdCircle cir, double[] barStartPoint, double[] barEndPoint, double[] dimFirtPt, double[] dimSecondPt, double[] dimLinePosPt)
        {
            //calculate create dim line direction
            double rotation = axvdpro.Utility.geomAngle(barStartPoint, barEndPoint);
            //create dim
            dim = axvdpro.CreateInstance(VdConstObjectType.vdDimension) as vdDimension;
            dim.dimType = VdConstDimType.vdDimAligned;
            dim.DefPoint1 = dimFirtPt;
            dim.DefPoint2 = dimSecondPt;
            dim.Rotation = rotation;
            dim.LinePosition = dimLinePosPt;

            //calculate dim center
            #region cal dim center
            double dimRotation = rotation + Math.PI / 2.0;
            object tempStart = axvdpro.Utility.geomPolar(dimLinePosPt, dimRotation, 10.0);
            object intersectPt = axvdpro.Utility.geomInters((short)0, barStartPoint, barEndPoint, dimLinePosPt, tempStart);//偏移线上的基点
            if (intersectPt == null)
                return false;

            cir.CenterPoint = intersectPt;
            #endregion

            return true;
        }
    }
}
