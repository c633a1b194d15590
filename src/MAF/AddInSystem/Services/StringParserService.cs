/*
 * The constructor reads an embedded UTF-8 resource of key=value lines into a dictionary once, and
 * Parse then looks every tag's key up there. Lines that start with '#' or have no top-level '='
 * are skipped, and a later line with the same key overwrites an earlier one.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace BELSAZO.MAF.AddInSystem.Services
{
    /// <summary>
    /// Expands every ${res:KEY} in a text from the string resource file; text without tags comes
    /// back unchanged.
    /// </summary>
    public class StringParserService
    {
        private Dictionary<string, string> resources = new Dictionary<string, string>();
        /// <summary>
        /// Group 1 takes everything between "res:" and the first '}', so a key can never hold a
        /// '}'.
        /// </summary>
        private static Regex tagPattern = new Regex(@"\$\{res:([^}]*)\}");

        public StringParserService()
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("StringResources.txt"))
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int nSplit = SplitIndex(line);
                    if (line.StartsWith("#") || nSplit < 0)
                    {
                        continue;
                    }
                    // Neither side is trimmed and the value keeps any further '='. Example:
                    // "A(x=1)=B" splits at index 6, giving the key "A(x=1)" and the value "B".
                    resources[line.Substring(0, nSplit)] = line.Substring(nSplit + 1);
                }
            }
        }

        /// <summary>
        /// The key ends at the first '=' outside parentheses, since one key holds "(+=ccw, -=cw)".
        /// </summary>
        private static int SplitIndex(string line)
        {
            int depth = 0;
            for (int i = 0; i < line.Length; i++)
            {
                // A stray ')' makes depth negative, and no '=' counts as the split until a '('
                // brings depth back to zero.
                if (line[i] == '(') depth++;
                else if (line[i] == ')') depth--;
                else if (line[i] == '=' && depth == 0) return i;
            }
            return -1;
        }

        public string Parse(string input)
        {
            return tagPattern.Replace(input, delegate(Match m)
            {
                string text;
                // A key with no entry is replaced by the bare key text, so a missing resource
                // shows its key instead of failing.
                return resources.TryGetValue(m.Groups[1].Value, out text) ? text : m.Groups[1].Value;
            });
        }
    }
}
