// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.

namespace VDrawI5
{
    public class vdxyz
    {
        public double x { get; set; }

        public double y { get; set; }

        public double z { get; set; }
    }
}
