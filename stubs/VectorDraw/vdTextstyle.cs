// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.

namespace VDrawI5
{
    public class vdTextstyle
    {
        internal vdTextstyle(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
