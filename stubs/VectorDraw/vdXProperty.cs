// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.

namespace VDrawI5
{
    /// <summary>
    /// A named value stored on a figure.
    /// </summary>
    public class vdXProperty
    {
        internal vdXProperty(string name, VdConstXPropType type, object value)
        {
            Name = name;
            PropertyType = type;
            Value = value;
        }

        internal string Name { get; private set; }

        internal VdConstXPropType PropertyType { get; private set; }

        public object Value { get; internal set; }
    }
}
