// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace VDrawI5
{
    /// <summary>
    /// The fields of one saved line: tab separated, invariant culture, with backslash escapes for
    /// tabs, line breaks and backslashes. A point is one field "x,y,z" ("" for none).
    /// </summary>
    internal class FieldList
    {
        private List<string> values = new List<string>();
        private int position;

        internal FieldList()
        {
        }

        internal FieldList(string line)
        {
            foreach (string field in line.Split('\t'))
            {
                StringBuilder value = new StringBuilder();
                for (int i = 0; i < field.Length; i++)
                {
                    char c = field[i];
                    if (c == '\\' && i + 1 < field.Length)
                    {
                        c = field[++i];
                        c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                    }
                    value.Append(c);
                }
                values.Add(value.ToString());
            }
        }

        internal void Add(string value)
        {
            values.Add(value ?? "");
        }

        internal void Add(double value)
        {
            values.Add(value.ToString("R", CultureInfo.InvariantCulture));
        }

        internal void Add(double[] point)
        {
            values.Add(point == null ? "" : string.Join(",", Array.ConvertAll(point, x => x.ToString("R", CultureInfo.InvariantCulture))));
        }

        internal string Next()
        {
            return position < values.Count ? values[position++] : "";
        }

        internal double NextDouble()
        {
            return double.Parse(Next(), CultureInfo.InvariantCulture);
        }

        internal int NextInt()
        {
            return (int)NextDouble();
        }

        internal double[] NextPoint()
        {
            string field = Next();
            return field.Length == 0 ? null : Array.ConvertAll(field.Split(','), x => double.Parse(x, CultureInfo.InvariantCulture));
        }

        public override string ToString()
        {
            return string.Join("\t", values.ConvertAll(v => v.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r")));
        }
    }
}
