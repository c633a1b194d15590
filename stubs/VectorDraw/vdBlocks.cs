// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace VDrawI5
{
    public class vdBlocks : IEnumerable
    {
        private vdDocument document;
        private List<vdBlock> blocks = new List<vdBlock>();

        internal vdBlocks(vdDocument doc)
        {
            document = doc;
        }

        public IEnumerator GetEnumerator()
        {
            return blocks.GetEnumerator();
        }

        /// <summary>
        /// The first block, or null when there is none.
        /// </summary>
        public vdBlock Start
        {
            get { return blocks.Count > 0 ? blocks[0] : null; }
        }

        public vdBlock FindName(string n)
        {
            return blocks.Find(b => string.Equals(b.Name, n, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The block of that name, made with base point p when missing.
        /// </summary>
        public vdBlock Add(string n, object p)
        {
            vdBlock block = FindName(n);
            if (block == null)
            {
                block = new vdBlock(document, n, vdUtility.ToPoint(p));
                blocks.Add(block);
            }
            return block;
        }
    }
}
