/*
 * Base class for parameter-design drawing commands. PreExecute records the document's active
 * layer, dimension style, color, pen style and pen width, and derives tolerances from the drawing
 * scale. Initialize writes those five settings back before the base cleanup runs. ApplyScale and
 * AntiScale convert between real sizes and drawing units using both m_dScale and the view's
 * drawing scale. The remaining helpers pick figures out of a selection or test a figure by type,
 * deleted flag and layer name.
 */
using System.Windows.Forms;
using VDrawI5;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.DrawLib.ViewControl;
using BELSAZO.DrawLib;

namespace BELSAZO.CAD.Command
{
    public class AbstractParameterDesignCmd : CustomDynamicDrawCmd
    {
        /// <summary>
        /// Divisor used by ApplyScale; it is 100 by default.
        /// </summary>
        protected double m_dScale;
        protected double m_dTolerance;

        protected double m_dDrawingScale;
        protected double m_ThickLineWeight;

        private string strOldLayer;
        private string strOldDimStyle;
        private short nOldColorIndex;
        private VdConstPen OldpenStyle;
        double dOldPenWidth;

        public AbstractParameterDesignCmd()
        {
            m_dDrawingScale = 1;
            m_ThickLineWeight = 100;
            m_dScale = 100; //默认画图比例为1:100
        }

        public override bool PreExecute()
        {
            if (base.PreExecute() == false) return false;

            // Read from the view before any of the scaled values below are computed.
            m_dDrawingScale = DrawArea.GetDrawingScale();
            strOldLayer = axvdpro.ActiveDocument.ActiveLayer;
            strOldDimStyle = axvdpro.ActiveDocument.ActiveDimStyle;
            nOldColorIndex = axvdpro.ActiveDocument.ActiveColor.ColorIndex;
            OldpenStyle = axvdpro.ActiveDocument.ActivePenStyle;
            dOldPenWidth = axvdpro.ActiveDocument.ActivePenWidth;

            // Example: with drawing scale 1 and m_dScale 100, ApplyScale(1.0) gives 0.01 for both
            // tolerances.
            m_dTolerance = ApplyScale(1.0);
            // DisposeCrossing.Tolerance is static, so this value is shared with every other user
            // of that class.
            DisposeCrossing.Tolerance = ApplyScale(1.0);
            m_ThickLineWeight = ApplyScale(Common.dConstThickLineWeight);

            return true;
        }
        public override void Initialize()
        {
            // The restores must run before base.Initialize, which sets axvdpro to null.
            axvdpro.ActiveDocument.ActiveLayer = strOldLayer;
            axvdpro.ActiveDocument.ActiveDimStyle = strOldDimStyle;
            axvdpro.ActiveDocument.ActiveColor.ColorIndex = nOldColorIndex;
            axvdpro.ActiveDocument.ActivePenStyle = OldpenStyle;
            axvdpro.ActiveDocument.ActivePenWidth = dOldPenWidth;

            base.Initialize();
        }

        protected double ApplyScale(double v)	// 缩小图面中的尺寸
        {
            // Example: v = 250 with drawing scale 1 and m_dScale 100 gives 2.5. AntiScale
            // multiplies by the same two factors, so it maps 2.5 back to 250.
            return v / m_dDrawingScale / m_dScale;
        }

        protected double AntiScale(double v)	// 放大图面中的尺寸
        {
            return v * m_dScale * m_dDrawingScale;
        }

        /// <summary>
        /// The returned array has the selection's length. Matches are packed at the front and the
        /// remaining slots stay null, so callers stop at the first null. Only live lines on the 轴线
        /// layer are kept.
        /// </summary>
        protected vdLine[] GetAxisLine(vdSelection vdselection)
        {
            int i = 0, n = 0, len = 0;
            vdLine[] objNew = null;

            n = vdselection.Count;
            objNew = new vdLine[n]; // create a copy of the selection set

            for (i = 0; i < n; i++)
            {
                if (vdselection[i] is vdLine && "轴线" == vdselection[i].LayerName && vdselection[i].Deleted == false)
                    objNew[len++] = (vdLine)vdselection[i];
            }

            return objNew;
        }

        protected vdArc[] GetAxisArc(vdSelection vdselection)
        {
            int i = 0, n = 0, len = 0;
            vdArc[] objNew = null;

            n = vdselection.Count;
            objNew = new vdArc[n]; // create a copy of the selection set

            for (i = 0; i < n; i++)
            {
                if (vdselection[i] is vdArc && "轴线" == vdselection[i].LayerName && vdselection[i].Deleted == false)
                    objNew[len++] = (vdArc)vdselection[i];
            }

            return objNew;
        }

        /// <summary>
        /// Unlike the axis helpers, this keeps every polyline regardless of layer or deleted flag.
        /// The array has the same null-padded layout, and GetCircle follows this pattern for
        /// circles.
        /// </summary>
        protected vdPolyline[] GetPolyLine(vdSelection vdselection)
        {
            int i = 0, n = 0, len = 0;
            vdPolyline[] objNew = null;

            n = vdselection.Count;
            objNew = new vdPolyline[n]; // create a copy of the selection set

            for (i = 0; i < n; i++)
            {
                if (vdselection[i] is vdPolyline)
                    objNew[len++] = (vdPolyline)vdselection[i];
            }

            return objNew;
        }

        protected vdCircle[] GetCircle(vdSelection vdselection)
        {
            int i = 0, n = 0, len = 0;
            vdCircle[] objNew = null;

            n = vdselection.Count;
            objNew = new vdCircle[n]; // create a copy of the selection set

            for (i = 0; i < n; i++)
            {
                if (vdselection[i] is vdCircle)
                    objNew[len++] = (vdCircle)vdselection[i];
            }

            return objNew;
        }

        protected bool IsAxisLine(vdFigure figure)
        {
            if ((!figure.Deleted) && figure is vdLine && figure.LayerName == "轴线")
                return true;

            return false;
        }

        protected bool IsAxisArc(vdFigure figure)
        {
            if ((!figure.Deleted) && figure is vdArc && figure.LayerName == "轴线")
                return true;

            return false;
        }

        protected bool IsRebarPolyline(vdFigure figure)
        {
            if (!figure.Deleted && figure is vdPolyline && figure.LayerName == "钢筋线")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lines on 梁 or 梁_虚线 count. The wall tests below follow the same pattern with the 墙 and
        /// 墙_虚线 layers.
        /// </summary>
        protected bool IsBeamBorderLine(vdFigure figure)
        {
            if (!figure.Deleted && figure is vdLine)
            {
                if (figure.LayerName == "梁" || figure.LayerName == "梁_虚线")
                {
                    return true;
                }
            }
            return false;
        }

        protected bool IsBeamBorderArc(vdFigure figure)
        {
            if (!figure.Deleted && figure is vdArc)
            {
                if (figure.LayerName == "梁" || figure.LayerName == "梁_虚线")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Columns may be either polylines or circles on the 柱 layer.
        /// </summary>
        protected bool IsColumn(vdFigure figure)
        {
            if (!figure.Deleted)
            {
                if (figure is vdPolyline || figure is vdCircle)
                {
                    if (figure.LayerName == "柱")
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        protected bool IsWallBorderLine(vdFigure figure)
        {
            if (!figure.Deleted && figure is vdLine)
            {
                if (figure.LayerName == "墙" || figure.LayerName == "墙_虚线")
                {
                    return true;
                }
            }
            return false;
        }

        protected bool IsWallBorderArc(vdFigure figure)
        {
            if (!figure.Deleted && figure is vdArc)
            {
                if (figure.LayerName == "墙" || figure.LayerName == "墙_虚线")
                {
                    return true;
                }
            }
            return false;
        }
    }
}
