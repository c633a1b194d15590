// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections.Generic;

namespace VDrawI5
{
    public class vdXProperties
    {
        internal List<vdXProperty> Items = new List<vdXProperty>();

        /// <summary>
        /// The property of that name, or null.
        /// </summary>
        public vdXProperty FindName(string n)
        {
            return Items.Find(p => string.Equals(p.Name, n, StringComparison.OrdinalIgnoreCase));
        }

        public void EraseAll()
        {
            Items.Clear();
        }

        /// <summary>
        /// Adds the property, or replaces the value of the one of that name.
        /// </summary>
        public void AddXProperty(string name, VdConstXPropType t, object value)
        {
            vdXProperty property = FindName(name);
            if (property == null)
            {
                Items.Add(new vdXProperty(name, t, value));
            }
            else
            {
                property.Value = value;
            }
        }
    }
}
