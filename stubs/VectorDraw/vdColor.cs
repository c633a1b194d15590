// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System.Drawing;

namespace VDrawI5
{
    /// <summary>
    /// A colour as ACI index (256 is ByLayer, 0 ByBlock) or, once RGB is set, a true colour.
    /// </summary>
    public class vdColor
    {
        private short colorIndex = 256;
        private int rgb = -1;

        public short ColorIndex
        {
            get { return colorIndex; }
            set
            {
                colorIndex = value;
                rgb = -1;
            }
        }

        public int RGB
        {
            get { return rgb; }
            set { rgb = value; }
        }

        /// <summary>
        /// The colour as the control shows it on its black screen (0, 7 and 256 are white).
        /// </summary>
        public Color SystemColor
        {
            get { return ToColor(Color.White); }
        }

        internal Color ToColor(Color foreColor)
        {
            return rgb >= 0 ? Color.FromArgb(255, Color.FromArgb(rgb)) : vdRender.AciColor(colorIndex, foreColor);
        }
    }
}
