using AxVDrawLib5;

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
    }
}
