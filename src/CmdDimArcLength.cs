/*
 * Builds an arc-length dimension from user picks. Execute creates a working vdDimension and finds
 * the figure under the first picked point in "VDRAW_PREVIOUS_SELSET". For an arc it takes the
 * center and the two end points from the start and end angles; for a circle it projects two picked
 * points onto the circle. It then sets nStep to 5 so DrawDynamicDraft previews the dimension at
 * the cursor while the line position is picked. Finally it adds the dimension to the document and
 * labels it with the computed arc length. Initialize and PreExecute both clear the shared fields,
 * so each run starts without a leftover tempDim.
 */
using System;
using AxVDrawLib5;
using VDrawI5;
using BELSAZO.Common;

namespace BELSAZO.CAD.Command
{
    class CmdDimArcLength : AbstractDimension
    {
        private const int STATE_DimOnCall = 0;
        private const int STATE_DimArc = STATE_DimOnCall + 1;
        private const int STATE_DimCircle = STATE_DimOnCall + 2;
        private const int STATE_DimNone = STATE_DimOnCall + 3;

        private vdArc arc;
        private vdCircle circle;

        private int dimState;

        /// <summary>
        /// Working dimension shared between Execute and DrawDynamicDraft; it is the instance passed
        /// to Entities.AddItem.
        /// </summary>
        private vdDimension tempDim;

        public CmdDimArcLength()
        {
            strID = "HCHBZH";
        }

        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            // Previews only while Execute waits for the line position, the one place in this class
            // where nStep is set to 5.
            if (this.nStep != 5)
                return;

            if (tempDim != null && tempDim.DefPoint1 != null && tempDim.DefPoint3 != null && tempDim.DefPoint4 != null)
            {
                

                // Each cursor move puts the dimension line at the cursor and recomputes the label,
                // so the preview shows the same rounded text the final entity gets.
                double[] dimPos = new double[2] { e.currentPoint.x, e.currentPoint.y };

                tempDim.LinePosition = dimPos;
                double dimLength = AntiScale(GetArcLength(tempDim));
                tempDim.dimText = String.Format("{0:N0}", MathTool.RoundValue(dimLength, 0));
                
                tempDim.Update();
                e.render.DrawEntity(tempDim);
            }
        }

        public override void Initialize()
        {
            this.dimState = CmdDimArcLength.STATE_DimOnCall;
            this.arc = null;
            this.circle = null;
            this.tempDim = null;
            base.Initialize();
        }

        public override bool PreExecute()
        {
            if (!base.PreExecute())
                return false;

            this.dimState = CmdDimArcLength.STATE_DimOnCall;
            this.arc = null;
            this.circle = null;
            this.tempDim = null;
            return true;
        }

        public override bool Execute()
        {
            // A new dimension each run; the arc-length type is what makes GetArcLength compute a
            // value instead of returning -1.
            tempDim = this.axvdpro.CreateInstance(VdConstObjectType.vdDimension) as vdDimension;
            tempDim.dimType = VdConstDimType.vdDimArcLength;

            this.axvdpro.Prompt("Pick a arc or circle");

            double[] arcPt = this.axvdpro.Utility.GetPoint() as double[];
            // A true AfterWaitInput ends the command before the picked point is used.
            if (AfterWaitInput())
                return false;

            if (arcPt == null)
                return false;
            vdSelection prevSelSet = this.axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            // The pick is resolved against the previous selection set; finding no figure, or a
            // figure that is neither arc nor circle, sets no definition points and leads to the
            // false return below.
            vdFigure figure = prevSelSet.SelectAtPoint(arcPt);
            if (null != figure)
            {
                switch (figure.Type)
                {
                    case "VDARC":
                        {
                            dimState = CmdDimArcLength.STATE_DimArc;
                            arc = figure as vdArc;
                            tempDim.DefPoint1 = arc.CenterPoint;
                            // The arc's ends are found by stepping Radius from the center along
                            // StartAngle and EndAngle.
                            tempDim.DefPoint3 = axvdpro.Utility.geomPolar(tempDim.DefPoint1, arc.StartAngle, arc.Radius);
                            tempDim.DefPoint4 = axvdpro.Utility.geomPolar(tempDim.DefPoint1, arc.EndAngle, arc.Radius);
                            break;
                        }
                    case "VDCIRCLE":
                        {
                            dimState = CmdDimArcLength.STATE_DimCircle;
                            circle = figure as vdCircle;
                            tempDim.DefPoint1 = circle.CenterPoint;
                            // For a circle the first pick is projected onto the circle to give one
                            // end; the second end comes from a rubber-band pick anchored at the
                            // center and projected the same way.
                            tempDim.DefPoint3 = GetNearVertex(circle, arcPt);

                            axvdpro.Prompt("circle second point:");
                            double[] circlePt2 = axvdpro.Utility.GetLine(tempDim.DefPoint1) as double[];
                            if (AfterWaitInput())
                                return false;
                            
                            if (circlePt2 == null)
                                return false;
                            tempDim.DefPoint4 = GetNearVertex(circle, circlePt2);
                            break;
                        }
                    default:
                        {
                            dimState = CmdDimArcLength.STATE_DimNone;
                            break;
                        }
                }
            }
            else
            {
                this.dimState = CmdDimArcLength.STATE_DimNone;
            }

            // The line position is only asked for once the center and both ends are known.
            if (tempDim != null && tempDim.DefPoint1 != null && tempDim.DefPoint3 != null && tempDim.DefPoint4 != null)
            {
                axvdpro.Prompt("linePosition:");
                // Setting nStep to 5 before the wait is what turns on the preview in
                // DrawDynamicDraft.
                nStep = 5;
                tempDim.LinePosition = this.axvdpro.Utility.GetPoint();//确定LINE位置
                if (AfterWaitInput())
                    return false;
                nStep = 5;
                if (tempDim.LinePosition == null)
                    return false;
                if (this.axvdpro.ActiveDocument.Entities.AddItem(tempDim))
                {
                    // The label is written onto the entity read back as Entities.Last after the
                    // add succeeds.
                    vdDimension addDim = this.axvdpro.ActiveDocument.Entities.Last as vdDimension;
                    //弧的长度
                    double dimLength = AntiScale(GetArcLength(addDim));
                    // The length goes through AntiScale, is rounded to whole units and formatted
                    // with N0, so 1234.6 becomes "1,235" in a culture that groups digits with
                    // commas.
                    addDim.dimText = String.Format("{0:N0}", MathTool.RoundValue(dimLength, 0));
                    // The "dimName" extended property tags the entity as "ArcLength".
                    addDim.XProperties.AddXProperty("dimName", VdConstXPropType.vdString, "ArcLength");
                    addDim.Invalidate();
                }
            }
            else
                return false;

            // Clearing the previous selection set stops the figure picked here from being found
            // again by a later pick.
            prevSelSet.RemoveAll();

            return true;
        }

        /// <summary>
        /// Maps the three prompt texts that Execute passes to Prompt onto localized resource
        /// strings; any other text maps to an empty string.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string convertedPrompt = string.Empty;
            switch (strPrompt)
            {
                case "Pick a arc or circle":
                    convertedPrompt = stringParserService.Parse("${res:CMD.Prompt.CmdDimArcLength.Pick a arc or circle}");
                    break;
                case "linePosition:":
                    convertedPrompt = stringParserService.Parse("${res:CMD.Prompt.CmdDimArcLength.linePosition}");
                    break;
                case "circle second point:":
                    convertedPrompt = stringParserService.Parse("${res:CMD.Prompt.CmdDimArcLength.circle second point}");
                    break;
            }

            return convertedPrompt;
        }

        /// <summary>
        /// 获取直线的近端端点（根据点的位置）
        /// </summary>
        /// <param name="lin">直线</param>
        /// <param name="pt">点</param>
        /// <returns>直线的近端端点</returns>
        private double[] GetNearVertex(vdLine lin, double[] pt)
        {
            double[] result = null;
            double dis1 = axvdpro.Utility.geomDistance(lin.StartPoint, pt);
            double dis2 = axvdpro.Utility.geomDistance(lin.EndPoint, pt);
            // When both distances are equal, the start point is returned.
            if (dis1 > dis2)
            {
                result = lin.EndPoint as double[];
            }
            else
            {
                result = lin.StartPoint as double[];
            }
            return result;
        }

        /// <summary>
        /// 获取圆上离指定点距离较近的点
        /// </summary>
        /// <param name="circle">圆</param>
        /// <param name="pt">指定点</param>
        /// <returns>离指定点较近的圆点</returns>
        private double[] GetNearVertex(vdCircle circle, double[] pt)
        {
            double[] result = null;
            // Projects pt radially onto the circle: with center (0,0), radius 5 and pt (6,8), the
            // direction to pt is kept and the result is (3,4).
            double dAngle = axvdpro.Utility.geomAngle(circle.CenterPoint, pt);
            result = axvdpro.Utility.geomPolar(circle.CenterPoint, dAngle, circle.Radius) as double[];
            return result;
        }

        /// <summary>
        /// 计算弧长
        /// </summary>
        private double GetArcLength(vdDimension dim)
        {
            // The result stays -1 for dimension types other than the two arc-length types.
            double result = -1;

            if (dim.dimType == VdConstDimType.vdDimArcLength || dim.dimType == VdConstDimType.vdDimExtendedArcLength)
            {
                double r1 = axvdpro.Utility.geomDistance(dim.DefPoint1, dim.DefPoint3);
                double r2 = axvdpro.Utility.geomDistance(dim.DefPoint1, dim.DefPoint4);
                // DimLength is treated as degrees and converted to radians; the arc length is that
                // angle times the mean of the two radii, so 90 degrees with both radii 10 gives
                // 0.5 × 1.5708 × 20 ≈ 15.708.
                double AngleInRad = axvdpro.Utility.geomDegreesToRad(dim.DimLength);
                result = 0.5 * AngleInRad * (r1 + r2);
            }

            return result;
        }

    }
}
