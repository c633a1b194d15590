using System;
using AxVDrawLib5;
using VDrawI5;
using BELSAZO.Common.Geometry2D;

namespace BELSAZO.DrawLib
{
    /// <summary>
    /// Drawing helpers that work on one drawing control.
    /// </summary>
    public class VCadDrawTool
    {
        private AxVDraw vdraw;

        public VCadDrawTool(AxVDraw vdraw)
        {
            this.vdraw = vdraw;
        }

        /// <summary>
        /// The drawing control the helpers draw into.
        /// </summary>
        public AxVDraw VirtualVdraw
        {
            get { return vdraw; }
        }

        /// <summary>
        /// The scale of the drawing on top of the paper scale; 1 for a new drawing.
        /// </summary>
        public double GetDrawingScale()
        {
            return 1;
        }

        /// <summary>
        /// Makes the layer of that name current, adding it first when the drawing lacks it.
        /// </summary>
        public void SetActiveLayer2(string strLayerName)
        {
            vdraw.ActiveDocument.Layers.Add(strLayerName);
            vdraw.ActiveDocument.ActiveLayer = strLayerName;
        }

        /// <summary>
        /// Adds the layer, or resets the one of that name, with a line type (a VdConstPen value),
        /// an ACI colour and a line weight. The drawing control keeps line weights per figure
        /// only, so the weight is not stored on the layer.
        /// </summary>
        public void AddLayer(string strLayerName, short nLineType, short nColor, int nLineWeight)
        {
            vdLayer layer = vdraw.ActiveDocument.Layers.Add(strLayerName);
            layer.PenStyle = (VdConstPen)nLineType;
            layer.PenColor.ColorIndex = nColor;
        }

        /// <summary>
        /// The point as the drawing control takes it: {x, y, 0}.
        /// </summary>
        public double[] PointToObject(Point2D point)
        {
            return new double[] { point.x, point.y, 0 };
        }

        /// <summary>
        /// A bar from ptLineStt to ptLineEnd with a hook at each end, each end pulled back by the
        /// bend radius. Types: 1 straight, 2 90°, 3 135° hook. Direction 1 bends the hooks to the
        /// right of the bar and 2 to the left; any other direction gives null. Bulges are arc
        /// heights (Common.AddPolyLine turns them into bulges).
        /// </summary>
        public Polyline2D GetRebarWithHoopPolyLine(int nType, double dHoopLength, double dRadius, int nDirection, Point2D ptLineStt, Point2D ptLineEnd)
        {
            Polyline2D pline = null;
            Point2D ptNewStt = GeometryEngine2D.MovePointByLine(ptLineStt, ptLineStt, ptLineEnd, dRadius);
            Point2D ptNewEnd = GeometryEngine2D.MovePointByLine(ptLineEnd, ptLineEnd, ptLineStt, dRadius);
            Polyline2D plineBar = new Polyline2D();
            plineBar.AddVertex(ptNewStt);
            plineBar.AddVertex(ptNewEnd);
            if (nDirection == 1)
            {
                pline = GetRebarHoopPolyLine(nType, dHoopLength, dRadius, 2, ptNewStt, ptNewEnd);
                pline.AddPLine(plineBar);
                pline.AddPLine(GetRebarHoopPolyLine(nType, dHoopLength, dRadius, 1, ptNewEnd, ptNewStt));
            }
            else if (nDirection == 2)
            {
                pline = GetRebarHoopPolyLine(nType, dHoopLength, dRadius, 1, ptNewStt, ptNewEnd);
                pline.AddPLine(plineBar);
                pline.AddPLine(GetRebarHoopPolyLine(nType, dHoopLength, dRadius, 2, ptNewEnd, ptNewStt));
                pline.SetBulge(1, Math.Abs(pline.GetBulge(1)));
                pline.SetBulge(pline.VertexCount - 3, Math.Abs(pline.GetBulge(pline.VertexCount - 3)));
            }
            return pline;
        }

        /// <summary>
        /// The hook at ptLineEnd of the bar ptLineStt→ptLineEnd, starting at ptLineEnd: type 1 a
        /// straight leg of dHoopLength across the bar, 2 a 90° bend with a tail running back
        /// along the bar, 3 a 135° hook; any other type gives an empty polyline. Direction 1 puts
        /// the hook on the left of the bar, 2 on the right. The bend is an arc height on vertex 0.
        /// </summary>
        public Polyline2D GetRebarHoopPolyLine(int nType, double dHoopLength, double dRadius, int nDirection, Point2D ptLineStt, Point2D ptLineEnd)
        {
            Polyline2D pline = new Polyline2D();
            double dAngle = GeometryEngine2D.Degree(ptLineStt, ptLineEnd);
            double dSide = nDirection == 1 ? 1 : (nDirection == 2 ? -1 : 0);
            double dNormal = (dAngle + 90 * dSide) * Math.PI / 180;
            Point2D ptBend = new Point2D();
            Point2D ptHoopEnd = new Point2D();
            switch (nType)
            {
                case 1:
                    ptHoopEnd.x = ptLineEnd.x + dHoopLength * Math.Cos(dNormal);
                    ptHoopEnd.y = ptLineEnd.y + dHoopLength * Math.Sin(dNormal);
                    pline.AddVertex(ptLineEnd);
                    pline.AddVertex(ptHoopEnd);
                    break;
                case 2:
                    ptBend.x = ptLineEnd.x + 2 * dRadius * Math.Cos(dNormal);
                    ptBend.y = ptLineEnd.y + 2 * dRadius * Math.Sin(dNormal);
                    ptHoopEnd.x = ptBend.x + dHoopLength * Math.Cos((dAngle + 180) * Math.PI / 180);
                    ptHoopEnd.y = ptBend.y + dHoopLength * Math.Sin((dAngle + 180) * Math.PI / 180);
                    pline.AddVertex(ptLineEnd, -dRadius);
                    pline.AddVertex(ptBend);
                    pline.AddVertex(ptHoopEnd);
                    break;
                case 3:
                    double dBend = (dAngle + 45 * dSide) * Math.PI / 180;
                    ptBend.x = ptLineEnd.x + 1.414 * dRadius * Math.Cos(dBend);
                    ptBend.y = ptLineEnd.y + 1.414 * dRadius * Math.Sin(dBend);
                    double dTail = (dAngle + 135 * dSide) * Math.PI / 180;
                    ptHoopEnd.x = ptBend.x + dHoopLength * Math.Cos(dTail);
                    ptHoopEnd.y = ptBend.y + dHoopLength * Math.Sin(dTail);
                    pline.AddVertex(ptLineEnd, -0.293 * dRadius);
                    pline.AddVertex(ptBend);
                    pline.AddVertex(ptHoopEnd);
                    break;
            }
            return pline;
        }
    }
}
