// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace VDrawI5
{
    public class vdTextstyles : IEnumerable
    {
        private List<vdTextstyle> styles = new List<vdTextstyle>();

        public IEnumerator GetEnumerator()
        {
            return styles.GetEnumerator();
        }

        public vdTextstyle FindName(string n)
        {
            return styles.Find(s => string.Equals(s.Name, n, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The style of that name, made when missing.
        /// </summary>
        public vdTextstyle Add(string n)
        {
            vdTextstyle style = FindName(n);
            if (style == null)
            {
                style = new vdTextstyle(n);
                styles.Add(style);
            }
            return style;
        }
    }
}
