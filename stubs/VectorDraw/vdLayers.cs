// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.

namespace VDrawI5
{
    public class vdLayers : NamedList<vdLayer>
    {
        internal vdLayers()
            : base(l => l.Name)
        {
        }

        /// <summary>
        /// The layer of that name (colour 7, solid), made when missing.
        /// </summary>
        public vdLayer Add(string n)
        {
            return FindOrAdd(n, () => new vdLayer(n));
        }
    }
}
