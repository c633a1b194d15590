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
        private double dDrawingScale = 1;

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
            return dDrawingScale;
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
    }
}
