// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace VDrawI5
{
    public class vdLayers : IEnumerable
    {
        private List<vdLayer> layers = new List<vdLayer>();

        public IEnumerator GetEnumerator()
        {
            return layers.GetEnumerator();
        }

        public vdLayer FindName(string n)
        {
            return layers.Find(l => string.Equals(l.Name, n, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The layer of that name (colour 7, solid), made when missing.
        /// </summary>
        public vdLayer Add(string n)
        {
            vdLayer layer = FindName(n);
            if (layer == null)
            {
                layer = new vdLayer(n);
                layers.Add(layer);
            }
            return layer;
        }
    }
}
