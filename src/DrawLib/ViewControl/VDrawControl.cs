using System.Windows.Forms;
using AxVDrawLib5;

namespace BELSAZO.DrawLib.ViewControl
{
    /// <summary>
    /// The control of a drawing view: the drawing control and its drawing tool.
    /// </summary>
    public class VDrawControl : UserControl
    {
        private AxVDraw vdraw;
        private VCadDrawTool drawArea;

        public VDrawControl()
        {
            vdraw = new AxVDraw();
            vdraw.Dock = DockStyle.Fill;
            Controls.Add(vdraw);
            drawArea = new VCadDrawTool(vdraw);
        }

        public AxVDraw VDraw
        {
            get { return vdraw; }
        }

        public VCadDrawTool DrawArea
        {
            get { return drawArea; }
        }
    }
}
