// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace VDrawI5
{
    public class vdDimstyles : IEnumerable
    {
        private List<vdDimstyle> styles = new List<vdDimstyle>();

        public IEnumerator GetEnumerator()
        {
            return styles.GetEnumerator();
        }

        public vdDimstyle FindName(string n)
        {
            return styles.Find(s => string.Equals(s.Name, n, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The style of that name, made with default settings when missing.
        /// </summary>
        public vdDimstyle Add(string n)
        {
            vdDimstyle style = FindName(n);
            if (style == null)
            {
                style = new vdDimstyle(n);
                styles.Add(style);
            }
            return style;
        }
    }
}
