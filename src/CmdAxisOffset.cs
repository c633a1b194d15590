/*
 * Offsets an axis line or axis arc by a distance that the user either types or shows with a second
 * point, and repeats while each pick returns a point. Execute picks the axis and projects the pick
 * onto it. It then asks for the distance with a rubber-band line drawn from that projection.
 * Meanwhile DrawDynamicDraft stores every cursor position in MousePoint and previews the offset
 * copy through the cursor. ConvertPrompt sets nStep for each prompt, and InputDispose reads nStep
 * to check typed input; a typed number becomes dDis with bDis set, which Execute then reads. The
 * drawing control's CmdOffset does the offset itself, given the distance and a point on the wanted
 * side.
 */
using System;
using Msg = BELSAZO.CAD.Command.Msg;
using AxVDrawLib5;
using VDrawI5;
using System.Drawing;
using System.Windows.Forms;
using BELSAZO.CAD;
using BELSAZO.CAD.Gui;
using BELSAZO.Common.Geometry2D;

namespace BELSAZO.CAD.Command
{
    class CmdAxisOffset : AbstractParameterDesignCmd
    {
        /// <summary>
        /// Point picked with the axis, then replaced by its projection onto the axis. Execute keeps
        /// looping while it is non-null, and DrawDynamicDraft previews only while it and figure are
        /// both set.
        /// </summary>
        private object point               ;
        /// <summary>
        /// Last cursor position from the draw event, as an x, y, z double array. Execute falls back
        /// to it as the side point when the distance was typed.
        /// </summary>
        private object MousePoint          ;
        /// <summary>
        /// Offset distance, either typed (scaled by ApplyScale in InputDispose) or measured in
        /// Execute from a second point to the axis.
        /// </summary>
        private double dDis                ;
        /// <summary>
        /// Set by InputDispose when a number was typed at the distance prompt. Execute clears it
        /// before each distance prompt.
        /// </summary>
        private bool bDis = false;
        private VDrawI5.vdFigure figure;
        public CmdAxisOffset()
        {
            strID = "TJZHX";
        }

        /// <summary>
        /// Each cursor move refreshes MousePoint. The preview appears only after Execute has picked
        /// a figure and set point, that is during the distance prompt, and only for axis lines and
        /// arcs.
        /// </summary>
        protected override void DrawDynamicDraft(AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
        {
            MousePoint = new double[] { e.currentPoint.x, e.currentPoint.y, e.currentPoint.z };

            if (point != null && figure != null)
            {
                if (IsAxisArc(figure) || IsAxisLine(figure))
                {
                    e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, 0);
                    OffsetFigure(figure, e);
                }//end if
            }//end if

        }

        /// <summary>
        /// Draws the offset copy that passes through the cursor: a parallel line for VDLINE, and
        /// for VDARC a concentric arc with the same angles. Other types draw nothing.
        /// </summary>
        private void OffsetFigure(VDrawI5.vdFigure Figure,
                            AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
        {
            string strFigureType = Figure.Type;
            switch (strFigureType)
            {
                case "VDLINE":
                    {
                        VDrawI5.vdLine line = Figure as VDrawI5.vdLine;

                        BELSAZO.Common.Geometry2D.Point2D StartPoint = new BELSAZO.Common.Geometry2D.
                            Point2D(((double[])(line.StartPoint))[0], ((double[])(line.StartPoint))[1]);
                        BELSAZO.Common.Geometry2D.Point2D EndPoint = new BELSAZO.Common.Geometry2D.
                            Point2D(((double[])(line.EndPoint))[0], ((double[])(line.EndPoint))[1]);

                        BELSAZO.Common.Geometry2D.Point2D cur = new BELSAZO.Common.Geometry2D.
                            Point2D(((double[])MousePoint)[0], ((double[])MousePoint)[1]);

                        //判断点在线段的左边还是右边
                        double dis = GeometryEngine2D.DistPS(cur, StartPoint, EndPoint);
                        // The signed distance puts the side into the value: left stays positive
                        // and right becomes negative. For example, a cursor 3 units right of the
                        // line gives -3, and both ends are shifted by -3.
                        bool bLeft = GeometryEngine2D.IsLeftToLine(cur, StartPoint, EndPoint);

                        if (!bLeft)
                        {
                            dis = -dis;
                        }
                        GeometryEngine2D.LineOffset(ref StartPoint, ref EndPoint, dis, dis);
                        double[] dStart = new double[3], dEnd = new double[3];
                        dStart[0] = StartPoint.x;
                        dStart[1] = StartPoint.y;
                        dStart[2] = 0;
                        dEnd[0] = EndPoint.x;
                        dEnd[1] = EndPoint.y;
                        dEnd[2] = 0;

                        e.render.Drawline(dStart[0], dStart[1], dStart[2], dEnd[0], dEnd[1], dEnd[2], 0);
                    }
                    break;
                case "VDARC":
                    {
                        VDrawI5.vdArc Arc = Figure as VDrawI5.vdArc;

                        object CenterPoint = Arc.CenterPoint;
                        double[] CenterPointD = CenterPoint as double[];

                        // The preview radius is the cursor's distance from the centre, so the arc
                        // runs through the cursor whatever the original radius.
                        double dRadius = (double)axvdpro.Utility.geomDistance(MousePoint, CenterPoint);

                        e.render.Drawarc(CenterPointD[0], CenterPointD[1], CenterPointD[2], dRadius,
                                     Arc.StartAngle, Arc.EndAngle);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each pass picks an axis, projects the pick onto it, reads a distance and calls
        /// CmdOffset. The loop ends when the pick gives no point, and returns false when
        /// AfterWaitInput reports an interruption or no distance was given.
        /// </summary>
        public override bool Execute()
        {
            int nForward = 0;

            double tt=0;
          
            
            do
            {
                // Both are cleared so that no preview is drawn while the entity is being picked.
                point  = null;
                figure = null;
                axvdpro.Prompt("Select ref Axis");
                figure = axvdpro.Utility.GetEntity(ref point) as VDrawI5.vdFigure;
                if (AfterWaitInput())
                {
                    return false;
                }

                // Stays at the default point when the pick returned no point. In that case the
                // loop ends after this pass.
                BELSAZO.Common.Geometry2D.Point2D CurPoint = new BELSAZO.Common.Geometry2D.Point2D();
                if (point != null)
                {
                    CurPoint = new BELSAZO.Common.Geometry2D.Point2D(((double[])point)[0], ((double[])point)[1]);
                }

                if (figure != null)
                {
                    if (IsAxisArc(figure) || IsAxisLine(figure))
                    {
                        string strFigureType = figure.Type;
                        switch (strFigureType)
                        {
                            case "VDLINE":
                                {
                                    VDrawI5.vdLine line = figure as VDrawI5.vdLine;
                                    BELSAZO.Common.Geometry2D.Point2D StartPoint = new BELSAZO.Common.Geometry2D.
                                        Point2D(((double[])(line.StartPoint))[0], ((double[])(line.StartPoint))[1]);
                                    BELSAZO.Common.Geometry2D.Point2D EndPoint = new BELSAZO.Common.Geometry2D.
                                        Point2D(((double[])(line.EndPoint))[0], ((double[])(line.EndPoint))[1]);
                                    BELSAZO.Common.Geometry2D.Point2D PtProj = new BELSAZO.Common.Geometry2D.Point2D();
                                    // Projects the pick onto the segment. Only PtProj is used; tt
                                    // and nForward are written but not read here.
                                    BELSAZO.Common.Geometry2D.GeometryEngine2D.Point2Seg(CurPoint, StartPoint, EndPoint, 0, ref PtProj, ref tt, ref nForward);

                                    point = new double[] { PtProj.x, PtProj.y, 0 };//捕获到的点
                                    axvdpro.Prompt("Input Offset Distance");

                                    bDis = false;
                                    // The rubber band starts at the projected point. A second
                                    // point returned here defines the distance.
                                    object ObjDis = axvdpro.Utility.GetLine(point);
                                    if (AfterWaitInput())
                                    {
                                        return false;
                                    }

                                    // Neither a typed number nor a second point was given, so the
                                    // whole command ends.
                                    if (!bDis && ObjDis == null)
                                    {
                                        return false;
                                    }
                                    // With a typed distance, dCur stays the last cursor position,
                                    // so the side follows where the mouse was when the number was
                                    // entered.
                                    double[] dCur    = MousePoint as double[];
                                    if (!bDis && ObjDis != null)
                                    {
                                        dCur = ObjDis as double[];

                                        dDis = GeometryEngine2D.DistPS(new BELSAZO.Common.Geometry2D.Point2D(dCur[0], dCur[1]),
                                                                   StartPoint, EndPoint);
                                    }

                                    dDis = Math.Abs(dDis);
                                    axvdpro.CommandAction.CmdOffset(line, dDis, dCur);
                                }
                                break;


                            case "VDARC":
                                {
                                    VDrawI5.vdArc Arc = figure as VDrawI5.vdArc;

                                    object CenterPoint = Arc.CenterPoint;

                                    BELSAZO.Common.Geometry2D.Point2D PtProj = new BELSAZO.Common.Geometry2D.Point2D();
                                    // Builds a 2D arc with the same centre, radius and angles, so
                                    // that Point2Arc can project the pick onto it.
                                    BELSAZO.Common.Geometry2D.Arc2D ar = new BELSAZO.Common.Geometry2D.Arc2D();
                                    ar.Center = new BELSAZO.Common.Geometry2D.Point2D(((double[])(Arc.CenterPoint))[0], ((double[])(Arc.CenterPoint))[1]);
                                    ar.Radius = Arc.Radius;
                                    ar.StartAng = Arc.StartAngle;
                                    // A wrapped arc gets a positive sweep. For example, start 5.5
                                    // and end 0.5 give -5.0 + 6.283 = 1.283.
                                    double dSweepAng = Arc.EndAngle - Arc.StartAngle;
                                    if (Arc.EndAngle < Arc.StartAngle)
                                    {
                                        dSweepAng = dSweepAng + Math.PI * 2;
                                    }
                                    ar.SweepAng = dSweepAng;
                                    GeometryEngine2D.Point2Arc(CurPoint, ar, 0, ref PtProj, ref tt, ref nForward);

                                    point = new double[] { PtProj.x, PtProj.y, 0 };//捕获到的点

                                    axvdpro.Prompt("Input Offset Distance");

                                    bDis = false;
                                    object ObjDis = axvdpro.Utility.GetLine(point);
                                    if (AfterWaitInput())
                                    {
                                        return false;
                                    }
                                    if (!bDis && ObjDis == null)
                                    {
                                        return false;
                                    }

                                    double[] dCur = MousePoint as double[];
                                    if (!bDis && ObjDis != null)
                                    {
                                        dCur = ObjDis as double[];

                                        // A second point's distance from the centre sets the new
                                        // radius. The side follows from whether it lies inside or
                                        // outside the arc.
                                        double  dLen = axvdpro.Utility.geomDistance(dCur, CenterPoint);

                                        // The change in radius, kept positive because CmdOffset
                                        // takes the side from dCur. Example: a point 12 or 8 from
                                        // the centre of a radius-10 arc gives 2.
                                        dDis = Math.Abs(dLen - Arc.Radius);
                                    }

                                    axvdpro.CommandAction.CmdOffset(Arc, dDis, dCur);
                                }
                                break;
                            default:
                                break;
                        }
                        figure = null;//使得可以一直偏移，直到按下ESC退出
                    }
                }

            } while (point != null);

            return true;
        }

        /// <summary>
        /// Maps the two prompt keys used in Execute to resource text. It sets nStep to 1 for the
        /// axis pick and to 2 for the distance, and InputDispose validates typed input by that
        /// step. Other keys return an empty string and leave nStep as it is.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string strRunPrompt = string.Empty;
            switch (strPrompt)
            {
                case "Select ref Axis":
                    strRunPrompt = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Axis.Select ref Axis}");

                    nStep = 1;
                    break;
                case "Input Offset Distance":
                    strRunPrompt = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Offset.Distance}");
                    nStep = 2;
                    break;
            }//end switch
            return strRunPrompt;
        }

        /// <summary>
        /// Typed input that fails the check for the current step shows a message and is not posted
        /// to the control. Input at other steps is posted unchecked.
        /// </summary>
        public override void InputDispose(string strIn)
        {
            if (nStep == 1)
            {
                string strTypeCheck = "Position";
                int index = CheckRegEx(strIn, strTypeCheck);
                if (index < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}")+"\n");
                    return;
                }
            }
            else if (nStep == 2)
            {
                string strTypeCheck = "Double";
                int index = CheckRegEx(strIn, strTypeCheck);
                // A number counts as the distance. Anything else must parse as a position, which
                // is posted as the second point.
                if (index > 0)
                {
                    bDis = true;
                    dDis = ApplyScale(double.Parse(strIn));

                    // The Esc ends the control's GetLine wait. Execute then finds bDis set and
                    // uses dDis with MousePoint as the side.
                    CmdMgr.Instance.DefaultVDrawCmd("Esc");
                }
                else
                {
                    strTypeCheck = "Position";
                    index = CheckRegEx(strIn, strTypeCheck);
                    if (index < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.
                          OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Offset.Need Distance Or Two Point Or Parameter}")+"\n");
                        return;
                    }
                }
            }
            axvdpro.PostCommandString(strIn);
        }

    }//end of class
}//end of nm
