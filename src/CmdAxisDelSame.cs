/*
 * Removes overlapping geometry from the active document: a line lying wholly on another line, or
 * an arc lying strictly inside another arc with the same center and radius. The number of figures
 * removed is shown in the history panel. Execute compares pairs of entities and passes each pair
 * to DoSuperPose, which decides whether one covers the other and removes it. After each removal
 * the scan starts again from the first entity, so the pass ends only when no pair qualifies any
 * more.
 */
using System;
using VDrawI5;
using AxVDrawLib5;

namespace BELSAZO.CAD.Command
{
    class CmdAxisDelSame : AbstractParameterDesignCmd
    {
        #region 构造函数
        public CmdAxisDelSame()
        {
            strID = "XCHZHX";
        }
        #endregion

        #region 重写Execute函数
        public override bool Execute()
        {
            // Each successful DoSuperPose call removes exactly one figure, so this counts removed
            // figures.
            int count = 0;
            for (int i = 0; i < axvdpro.ActiveDocument.Entities.Count; i++)////访问绘图区所有图元
            {
                vdFigure pFig1 = axvdpro.ActiveDocument.Entities[i];
                for (int j = i + 1; j < axvdpro.ActiveDocument.Entities.Count; j++)
                {
                    vdFigure pFig2 = axvdpro.ActiveDocument.Entities[j];
                    // A pair is skipped when either figure is already marked deleted.
                    if (!pFig1.Deleted && !pFig2.Deleted)
                    {
                        if (DoSuperPose(pFig1, pFig2))
                        {
                            count++;
                            // Removing a figure can change the entity list, so the scan restarts:
                            // setting i to -1 and breaking makes the outer loop's i++ start again
                            // at 0. Each removal therefore costs another full pairwise pass.
                            i = -1;
                            break;
                        }
                    }
                }
            }
            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Arc.delete number}") + count + "\n"); ////输出历史面板信息
            return true;
        }
        #endregion

        /// <summary>
        /// Returns true after removing one of the two figures, and false when neither covers the
        /// other. Only line–line and arc–arc pairs are tested; mixed pairs and other entity types
        /// return false.
        /// </summary>
        private bool DoSuperPose(vdFigure fig1, vdFigure fig2)
        {
            // Figures with the same handle are the same figure and never count as overlapping.
            if (fig1.Handle == fig2.Handle)
                return false;
            if (fig1 is vdLine && fig2 is vdLine)
            {
                vdLine line1 = fig1 as vdLine;
                vdLine line2 = fig2 as vdLine;
                BELSAZO.Common.Geometry2D.Point2D pt11 = new BELSAZO.Common.Geometry2D.Point2D(((double[])line1.StartPoint)[0], ((double[])line1.StartPoint)[1]);
                BELSAZO.Common.Geometry2D.Point2D pt12 = new BELSAZO.Common.Geometry2D.Point2D(((double[])line1.EndPoint)[0], ((double[])line1.EndPoint)[1]);
                BELSAZO.Common.Geometry2D.Point2D pt21 = new BELSAZO.Common.Geometry2D.Point2D(((double[])line2.StartPoint)[0], ((double[])line2.StartPoint)[1]);
                BELSAZO.Common.Geometry2D.Point2D pt22 = new BELSAZO.Common.Geometry2D.Point2D(((double[])line2.EndPoint)[0], ((double[])line2.EndPoint)[1]);
                // If both ends of line1 lie on segment line2, line1 is covered and is removed;
                // only x and y are compared. Two identical lines match this first branch, so fig1,
                // the earlier entity, is removed.
                if (BELSAZO.Common.Geometry2D.GeometryEngine2D.IsOnSeg(pt11, pt21, pt22) && BELSAZO.Common.Geometry2D.GeometryEngine2D.IsOnSeg(pt12, pt21, pt22))
                {
                    axvdpro.ActiveDocument.Entities.RemoveItem(fig1);
                    return true;
                }
                else if (BELSAZO.Common.Geometry2D.GeometryEngine2D.IsOnSeg(pt21, pt11, pt12) && BELSAZO.Common.Geometry2D.GeometryEngine2D.IsOnSeg(pt22, pt11, pt12))
                {
                    axvdpro.ActiveDocument.Entities.RemoveItem(fig2);
                    return true;
                }
            }
            if (fig1 is vdArc && fig2 is vdArc)
            {
                vdArc arc1 = fig1 as vdArc;
                vdArc arc2 = fig2 as vdArc;
                BELSAZO.Common.Geometry2D.Point2D p1 = new BELSAZO.Common.Geometry2D.Point2D(((double[])arc1.CenterPoint)[0], ((double[])arc1.CenterPoint)[1]);
                BELSAZO.Common.Geometry2D.Point2D p2 = new BELSAZO.Common.Geometry2D.Point2D(((double[])arc2.CenterPoint)[0], ((double[])arc2.CenterPoint)[1]);
                double s1 = arc1.StartAngle;
                double e1 = arc1.EndAngle;
                // A start angle above the end angle means the arc passes through 0 degrees.
                // Shifting the start down by 360 keeps start below end; for example, start 350 and
                // end 20 become -10 and 20.
                if (s1 > e1)
                    s1 -= 360;
                double s2 = arc2.StartAngle;
                double e2 = arc2.EndAngle;
                if (s2 > e2)
                    s2 -= 360;
                // Centers are compared with Point2D.Equals, and radii must agree within 0.00001.
                if (p1.Equals(p2) && Math.Abs(arc1.Radius - arc2.Radius) < 0.00001)
                {
                    // Containment is strict in both angles, so arcs that share a start or end
                    // angle match neither branch and are kept.
                    if (s1 > s2 && e1 < e2)////===图元1小于图元2
                    {
                        axvdpro.ActiveDocument.Entities.RemoveItem(fig1);
                        return true;
                    }
                    else if (s2 > s1 && e2 < e1)////====图元2小于图元1
                    {
                        axvdpro.ActiveDocument.Entities.RemoveItem(fig2);
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
