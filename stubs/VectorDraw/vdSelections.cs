// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// The named selection sets; "VDRAW_PREVIOUS_SELSET" always exists.
    /// </summary>
    public class vdSelections
    {
        private vdDocument document;
        private List<vdSelection> sets = new List<vdSelection>();

        internal vdSelections(vdDocument doc)
        {
            document = doc;
            Add("VDRAW_PREVIOUS_SELSET");
        }

        /// <summary>
        /// The set of that name, made when missing.
        /// </summary>
        public vdSelection Add(string n)
        {
            vdSelection set = FindName(n);
            if (set == null)
            {
                set = new vdSelection(document, n);
                sets.Add(set);
            }
            return set;
        }

        public vdSelection FindName(string n)
        {
            return sets.Find(s => s.Name == n);
        }

        /// <summary>
        /// Deletes a named set; the previous-selection set is only emptied.
        /// </summary>
        public void RemoveItem(vdSelection s)
        {
            if (s != null && s.Name == "VDRAW_PREVIOUS_SELSET")
            {
                s.RemoveAll();
                return;
            }
            sets.Remove(s);
        }

        /// <summary>
        /// A filter on entity Type strings and layer names; a null list lets everything pass.
        /// </summary>
        public vdFilterObject CreateFilter(object types, object layers)
        {
            return new vdFilterObject((string[])types, (string[])layers);
        }
    }
}
