// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.

namespace VDrawI5
{
    public class vdTextstyles : NamedList<vdTextstyle>
    {
        internal vdTextstyles()
            : base(s => s.Name)
        {
        }

        /// <summary>
        /// The style of that name, made when missing.
        /// </summary>
        public vdTextstyle Add(string n)
        {
            return FindOrAdd(n, () => new vdTextstyle(n));
        }
    }
}
