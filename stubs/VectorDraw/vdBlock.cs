// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.

namespace VDrawI5
{
    /// <summary>
    /// A named group of figures with a base point, placed in the drawing by inserts.
    /// </summary>
    public class vdBlock : vdEntities
    {
        private double[] basePoint;

        internal vdBlock(vdDocument doc, string name, object origin)
            : base(doc)
        {
            Name = name ?? "";
            basePoint = Geometry.Point(origin) ?? new double[3];
        }

        public string Name { get; private set; }

        /// <summary>
        /// The base point, double[3].
        /// </summary>
        public object origin
        {
            get { return Geometry.Copy(basePoint); }
        }
    }
}
