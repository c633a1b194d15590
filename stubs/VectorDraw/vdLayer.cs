// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.

namespace VDrawI5
{
    public class vdLayer
    {
        internal vdLayer(string name)
        {
            Name = name;
            PenColor = new vdColor();
            PenColor.ColorIndex = 7;
            PenStyle = VdConstPen.VdPenSolid;
        }

        public string Name { get; private set; }

        public vdColor PenColor { get; private set; }

        public VdConstPen PenStyle { get; set; }

        public static implicit operator string(vdLayer l)
        {
            return l == null ? null : l.Name;
        }

        /// <summary>
        /// An unattached layer of that name, used to set ActiveLayer from a string.
        /// </summary>
        public static implicit operator vdLayer(string s)
        {
            return s == null ? null : new vdLayer(s);
        }
    }
}
