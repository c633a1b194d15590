// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System.Collections;
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// A named group of figures with a base point, placed in the drawing by inserts.
    /// </summary>
    public class vdBlock : IEnumerable
    {
        private vdDocument document;
        private double[] basePoint;

        internal List<vdFigure> Items = new List<vdFigure>();

        public vdBlock()
            : this(null, "", null)
        {
        }

        internal vdBlock(vdDocument doc, string name, object origin)
        {
            document = doc;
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

        public int Count
        {
            get { return Items.Count; }
        }

        public vdFigure Last
        {
            get { return Items.Count > 0 ? Items[Items.Count - 1] : null; }
        }

        public IEnumerator GetEnumerator()
        {
            return Items.ToArray().GetEnumerator();
        }

        public void AddItem(vdFigure f)
        {
            if (document != null)
            {
                f.Attach(document);
            }
            Items.Add(f);
        }

        public void RemoveItem(vdFigure f)
        {
            Items.Remove(f);
        }

        public vdCircle AddCircle(object c, double r)
        {
            vdCircle circle = new vdCircle();
            circle.CenterPoint = c;
            circle.Radius = r;
            AddItem(circle);
            return circle;
        }

        public vdText AddText(string s, object p, double h)
        {
            vdText text = new vdText();
            text.TextString = s;
            text.InsertionPoint = p;
            text.Height = h;
            AddItem(text);
            return text;
        }
    }
}
