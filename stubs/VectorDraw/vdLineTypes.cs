// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// Document line types; element i is pen 100 + i.
    /// </summary>
    public class vdLineTypes
    {
        private List<vdLineType> lineTypes = new List<vdLineType>();

        internal vdLineTypes()
        {
            string[] comments =
            {
                "DASHED __ __ __ __ __ __ __ __", "HIDDEN _ _ _ _ _ _ _ _ _ _ _ _", "CENTER ____ _ ____ _ ____ _ ____",
                "PHANTOM ____ _ _ ____ _ _ ____", "DOT . . . . . . . . . . . . . .", "DASHDOT __ . __ . __ . __ . __",
                "DIVIDE __ . . __ . . __ . . __", "BORDER __ __ . __ __ . __ __ ."
            };
            foreach (string comment in comments)
            {
                lineTypes.Add(new vdLineType(comment));
            }
        }

        public int Count
        {
            get { return lineTypes.Count; }
        }

        public vdLineType this[int i]
        {
            get { return lineTypes[i]; }
        }
    }
}
