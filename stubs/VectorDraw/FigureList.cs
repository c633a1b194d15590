// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System.Collections;
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// An ordered list of figures; Start, Next, Previous and Last move one cursor.
    /// </summary>
    public abstract class FigureList : IEnumerable
    {
        private int cursor;

        internal List<vdFigure> Items = new List<vdFigure>();

        public int Count
        {
            get { return Items.Count; }
        }

        public vdFigure this[int i]
        {
            get { return Items[i]; }
        }

        public IEnumerator GetEnumerator()
        {
            return Items.ToArray().GetEnumerator();
        }

        public vdFigure Start
        {
            get
            {
                cursor = 0;
                return Current();
            }
        }

        public vdFigure Next
        {
            get
            {
                cursor++;
                return Current();
            }
        }

        public vdFigure Previous
        {
            get
            {
                cursor--;
                return Current();
            }
        }

        public vdFigure Last
        {
            get
            {
                cursor = Items.Count - 1;
                return Current();
            }
        }

        /// <summary>
        /// Removes the figure; the cursor stays before the figures that followed it, so Next
        /// after removing the figure under the cursor returns the one after it.
        /// </summary>
        internal void Remove(vdFigure f)
        {
            int i = Items.IndexOf(f);
            if (i >= 0)
            {
                Items.RemoveAt(i);
                if (i <= cursor)
                {
                    cursor--;
                }
            }
        }

        private vdFigure Current()
        {
            return cursor >= 0 && cursor < Items.Count ? Items[cursor] : null;
        }
    }
}
