// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// A table of named items in the order they were added; FindName ignores case.
    /// </summary>
    public abstract class NamedList<T> : IEnumerable
        where T : class
    {
        private Func<T, string> nameOf;

        internal List<T> Items = new List<T>();

        internal NamedList(Func<T, string> nameOf)
        {
            this.nameOf = nameOf;
        }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        public T FindName(string n)
        {
            return Items.Find(x => string.Equals(nameOf(x), n, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The item of that name, made when missing.
        /// </summary>
        internal T FindOrAdd(string n, Func<T> make)
        {
            T item = FindName(n);
            if (item == null)
            {
                item = make();
                Items.Add(item);
            }
            return item;
        }
    }
}
