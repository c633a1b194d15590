// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.

namespace VDrawI5
{
    public class vdDimstyles : NamedList<vdDimstyle>
    {
        internal vdDimstyles()
            : base(s => s.Name)
        {
        }

        /// <summary>
        /// The style of that name, made with default settings when missing.
        /// </summary>
        public vdDimstyle Add(string n)
        {
            return FindOrAdd(n, () => new vdDimstyle(n));
        }
    }
}
