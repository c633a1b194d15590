// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;

namespace VDrawI5
{
    /// <summary>
    /// Entity Type strings and layer names a selection keeps.
    /// </summary>
    public class vdFilterObject
    {
        private string[] types;
        private string[] layers;

        internal vdFilterObject(string[] types, string[] layers)
        {
            this.types = types;
            this.layers = layers;
        }

        internal bool Accepts(vdFigure fig)
        {
            return (types == null || Array.Exists(types, t => string.Equals(t, fig.Type, StringComparison.OrdinalIgnoreCase)))
                && (layers == null || Array.IndexOf(layers, fig.LayerName) >= 0);
        }
    }
}
