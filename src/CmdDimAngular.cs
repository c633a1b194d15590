/*
 * Builds an angular dimension through interactive picks in the drawing control. Execute creates a
 * temporary angular vdDimension. It then fills the vertex (DefPoint1) and the two arm points
 * (DefPoint3, DefPoint4) from whatever the user picks: an arc, a circle, a second line that
 * crosses the first, or three free points when the pick hits nothing suitable. Next it asks for
 * the dimension line position, setting nStep to 5 so DrawDynamicDraft can preview the dimension at
 * the cursor, and then adds the dimension to the document. Initialize and PreExecute clear the
 * shared fields so each run starts fresh. ConvertPrompt maps this command's English prompts to
 * localized resource text.
 */
using AxVDrawLib5;
using VDrawI5;
using BELSAZO.CAD.Gui;
using BELSAZO.Common;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// Summary description for CmdDimAngular.
	/// </summary>
	internal class CmdDimAngular : AbstractDimension
	{
        /// <summary>
        /// Records which kind of pick Execute took. Only STATE_DimUserAngle is read back, to choose
        /// the three-point input path; the other values are stored but not tested.
        /// </summary>
        private const int STATE_DimOnCall = 0;
        private const int STATE_DimArc = 1;
        private const int STATE_DimCircle = 2;
        private const int STATE_DimLine = 3;
        private const int STATE_DimUserAngle = 4;

        /// <summary>
        /// Figures taken from the user's picks. They are kept for the current run only and are
        /// cleared by Initialize and PreExecute.
        /// </summary>
        private vdArc arc = null;
        private vdCircle circle = null;
        private vdLine line1 = null;
        private vdLine line2 = null;
        private int dimState = STATE_DimOnCall;
        /// <summary>
        /// The dimension under construction. Execute fills its points and DrawDynamicDraft redraws
        /// it while the line position is awaited. When it is added to the document, the same object
        /// becomes the entity.
        /// </summary>
        private vdDimension tempDim = null;

        #region AbstractDrawCmd 实现

        public CmdDimAngular()
		{
            strID = "JDBZH";
		}

        /// <summary>
        /// Draws nothing until Execute sets nStep to 5, just before it asks for the line position.
        /// Each event moves LinePosition to the cursor's x and y and calls Update before drawing,
        /// so the preview is laid out the same way as the final pick.
        /// </summary>
        protected override void DrawDynamicDraft(AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
        {
            if (nStep != 5)
            {
                return;
            }
            // All three definition points must be set before Update; otherwise the dimension would
            // be laid out from incomplete geometry.
            if (tempDim != null && tempDim.DefPoint1 != null && tempDim.DefPoint3 != null && tempDim.DefPoint4 != null)
            {
                double[] linePosition = new double[2] { e.currentPoint.x, e.currentPoint.y };
                tempDim.LinePosition = linePosition;
                tempDim.Update();
                e.render.DrawEntity(tempDim);
            }
        }

        /// <summary>
        /// Resets every field this class owns before the base reset, so a reused instance forgets
        /// the previous run's figures and temporary dimension.
        /// </summary>
        public override void Initialize()
        {
            dimState = STATE_DimOnCall;
            arc = null;
            circle = null;
            line1 = null;
            line2 = null;
            tempDim = null;
            base.Initialize();
        }

        /// <summary>
        /// If the base check refuses, the command stops and the fields are left untouched; they are
        /// reset only on the accepted path.
        /// </summary>
        public override bool PreExecute()
        {
            if (!base.PreExecute())
            {
                return false;
            }
            dimState = STATE_DimOnCall;
            arc = null;
            circle = null;
            line1 = null;
            line2 = null;
            tempDim = null;            
            return true;
        }

        public override bool Execute()
        {
            // A new temporary dimension is created on every run, and its angular type is set
            // before any point is assigned.
            tempDim = (vdDimension)axvdpro.CreateInstance(VdConstObjectType.VD_DIMENSION);
            tempDim.dimType = VdConstDimType.VD_DIMANGULAR;
            axvdpro.Prompt("Pick a arc,circle or line:"); 
            // A null point means the input was cancelled, so the command ends without adding
            // anything.
            double[] point = axvdpro.Utility.GetPoint() as double[] ;
            if (point == null)
            {
                return false;
            }
            // SelectAtPoint picks the figure under the point from the whole drawing and adds it to
            // the previous selection set; a miss drops to picked angles.
            vdSelection selection = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            vdFigure figure = selection.SelectAtPoint(point);            
            if (figure != null)
            {
                switch (figure.Type)
                {
                    case "VDARC":
                        dimState = STATE_DimArc;
                        arc = (vdArc)figure;
                        // For an arc, the vertex is the centre and the arms lie at the start and
                        // end angles, at the arc's radius. Example: centre (0,0), radius 2, angles
                        // 0 and π/2 give arms at (2,0) and (0,2), which measures the arc's sweep.
                        tempDim.DefPoint1 = arc.CenterPoint;
                        tempDim.DefPoint3 = axvdpro.Utility.geomPolar(tempDim.DefPoint1, arc.StartAngle, arc.Radius);
                        tempDim.DefPoint4 = axvdpro.Utility.geomPolar(tempDim.DefPoint1, arc.EndAngle, arc.Radius);
                        break;
                    case "VDCIRCLE":
                        dimState = STATE_DimCircle;
                        circle = (vdCircle)figure;
                        tempDim.DefPoint1 = circle.CenterPoint;
                        // The first arm is the clicked point pushed out along its ray from the
                        // centre onto the circle.
                        tempDim.DefPoint3 = GetNearVertex(circle, point);
                        axvdpro.Prompt("secondPoint:"); 
                        // The rubber line starts at the centre. The second click is also projected
                        // onto the circle, so only its direction matters.
                        double[] point3 = axvdpro.Utility.GetLine(tempDim.DefPoint1) as double[];
                        if (point3 == null)
                        {
                            return false;
                        }
                        tempDim.DefPoint4 = GetNearVertex(circle, point3);
                        break;
                    case "VDLINE":
                        dimState = STATE_DimLine;
                        line1 = (vdLine)figure;
                        axvdpro.Prompt("Pick the other line:");
                        object ptr = null;
                        // The second pick writes its point into ptr, and that point may later
                        // become an arm point. A pick that is not a line ends the command.
                        line2 = axvdpro.Utility.GetEntity(ref ptr) as vdLine;
                        if (line2 == null)
                        {
                            return false;
                        }
                        // VdOnBothSegment counts only crossings that lie on both segments, so
                        // lines that would meet only when extended produce no vertex.
                        object obj = line2.IntersectWith(figure, VdConstInters.VdOnBothSegment);
                        if (obj == null)
                        {
                            return false;
                        }
                        //当两直线相交时，返回交点坐标， 否则返回null             
                        double[,] nVertex = obj as double[,];
                        double[] interPt = null;
                        // Only the first intersection row is used; columns 0 and 1 hold its x and
                        // y.
                        if ((nVertex != null) && (nVertex.GetLength(0) >= 1))
                        {
                            interPt = new double[2] { nVertex[0, 0], nVertex[0, 1] };
                        }
                        
                        if (interPt == null)
                        {
                            return false;
                        }
                        
                        tempDim.DefPoint1 = interPt;
                        // Each arm ends at the line endpoint nearer the intersection, so when the
                        // intersection is near one end, the arm points toward that end rather than
                        // across the longer part; a line that ends at the intersection has its arm
                        // run toward the point where it was picked.
                        tempDim.DefPoint3 = GetNearVertex(line1, interPt);
                        tempDim.DefPoint4 = GetNearVertex(line2, interPt);
                        // m_dTolerance decides when a nearer endpoint coincides with the vertex,
                        // which is the case where a picked point replaces it.
                        if (axvdpro.Utility.geomDistance(tempDim.DefPoint3, interPt) < m_dTolerance)
                        {
                            tempDim.DefPoint3 = point;
                        }
                        if (axvdpro.Utility.geomDistance(tempDim.DefPoint4, interPt) < m_dTolerance)
                        {
                            tempDim.DefPoint4 = ptr;
                        }
                        break;
                    default:
                        dimState = STATE_DimUserAngle;
                        break;
                }
            }
            else
            {
                dimState = STATE_DimUserAngle ;
            }
            if (dimState == STATE_DimUserAngle)
            {
                // The pending command action is cancelled before the three free points are
                // requested.
                axvdpro.CommandAction.Cancel();
                axvdpro.Prompt("angleVertex:");
                tempDim.DefPoint1 = axvdpro.Utility.GetPoint();
                if (tempDim.DefPoint1 == null)
                {
                    return false;
                }
                axvdpro.Prompt("firstPoint:");
                // Both arm points are taken with rubber lines anchored at the vertex; cancelling
                // either one ends the command.
                tempDim.DefPoint3 = axvdpro.Utility.GetLine(tempDim.DefPoint1);
                if (tempDim.DefPoint3 == null)
                {
                    return false;
                }
                axvdpro.Prompt("secondPoint:");
                tempDim.DefPoint4 = axvdpro.Utility.GetLine(tempDim.DefPoint1);
                if (tempDim.DefPoint4 == null)
                {
                    return false;
                }
            }
            if (tempDim != null && tempDim.DefPoint1 != null && tempDim.DefPoint3 != null && tempDim.DefPoint4 != null)
            {
                axvdpro.Prompt("linePosition:");                
                // nStep is set to 5 before GetPoint blocks, so the preview runs while the user is
                // choosing the line position.
                nStep = 5;
                tempDim.LinePosition = axvdpro.Utility.GetPoint();
                nStep = 5;
                if (tempDim.LinePosition == null)
                {
                    return false;
                }
                // After a successful add, the last entity in the collection is treated as the new
                // dimension and invalidated so it is drawn.
                if (axvdpro.ActiveDocument.Entities.AddItem(tempDim))
                {
                    vdDimension dim = axvdpro.ActiveDocument.Entities.Last as vdDimension;
                    dim.Invalidate();
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prompts not listed here map to an empty string.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string strTemp = string.Empty;
            switch (strPrompt)
            {
                case "Pick a arc,circle or line:":
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.CmdDimAngular.Pick a arc,circle or line}");
                    break;
                case "Pick the other line:":
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.CmdDimAngular.Pick the other line}");
                    break;
                case "angleVertex:":
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.CmdDimAngular.angleVertex}");
                    break;
                case "firstPoint:":
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.CmdDimAngular.firstPoint}");
                    break;
                case "secondPoint:":
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.CmdDimAngular.secondPoint}");
                    break;
                case "linePosition:":
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.CmdDimAngular.linePosition}");
                    break;
                default:
                    break;
            }
            return strTemp;
        }

        #endregion
        
        #region 私有方法
        /// <summary>
        /// Returns whichever endpoint lies closer to pt; on a tie it returns StartPoint. Example: a
        /// line from (0,0) to (10,0) with pt (3,0) gives distances 3 and 7, so the result is (0,0).
        /// </summary>
        private double[] GetNearVertex(vdLine lin, double[] pt)
        {
            double[] ptNearVertex = null;
            double dblFront = axvdpro.Utility.geomDistance(lin.StartPoint, pt);
            double dblLater = axvdpro.Utility.geomDistance(lin.EndPoint, pt);
            if (dblFront > dblLater)
            {
                ptNearVertex = lin.EndPoint as double[];
            }
            else
            {
                ptNearVertex = lin.StartPoint as double[];
            }
            return ptNearVertex;
        }

        /// <summary>
        /// Projects pt onto the circle along the ray from the centre. Example: centre (0,0), radius
        /// 5, pt (1,0) gives angle 0 and returns (5,0). Only the direction of pt counts, not its
        /// distance.
        /// </summary>
        private double[] GetNearVertex(vdCircle circle, double[] pt)
        {
            double[] ptNearVertex = null;
            double ang = axvdpro.Utility.geomAngle(circle.CenterPoint, pt);
            ptNearVertex = axvdpro.Utility.geomPolar(circle.CenterPoint, ang, circle.Radius) as double[];
            return ptNearVertex;
        }
        #endregion
	}
}
