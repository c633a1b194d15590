// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System.Collections.Generic;

namespace VDrawI5
{
    public class vdxyzlist
    {
        private List<double[]> points = new List<double[]>();

        public void Add(double x, double y, double z)
        {
            points.Add(new double[] { x, y, z });
        }

        internal double[][] ToArray()
        {
            return points.ToArray();
        }
    }
}
