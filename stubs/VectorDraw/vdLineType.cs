// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// A line type whose comment is its name followed by a picture of the dashes, which also
    /// gives its dash pattern.
    /// </summary>
    public class vdLineType
    {
        internal vdLineType(string comments)
        {
            Comments = comments;
            List<float> pattern = new List<float>();
            foreach (char c in comments.Substring(comments.IndexOf(' ') + 1))
            {
                bool on = c != ' ';
                float length = c == '_' ? 4 : c == '.' ? 1 : 3;
                if (pattern.Count % 2 == 1 == on)
                {
                    pattern[pattern.Count - 1] += length;
                }
                else
                {
                    pattern.Add(length);
                }
            }
            if (pattern.Count % 2 == 1)
            {
                pattern.Add(3);
            }
            Pattern = pattern.ToArray();
        }

        public string Comments { get; private set; }

        internal float[] Pattern { get; private set; }
    }
}
