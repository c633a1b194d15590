// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.

namespace VDrawI5
{
    public class vdBlocks : NamedList<vdBlock>
    {
        private vdDocument document;

        internal vdBlocks(vdDocument doc)
            : base(b => b.Name)
        {
            document = doc;
        }

        /// <summary>
        /// The first block, or null when there is none.
        /// </summary>
        public vdBlock Start
        {
            get { return Items.Count > 0 ? Items[0] : null; }
        }

        /// <summary>
        /// The block of that name, made with base point p when missing.
        /// </summary>
        public vdBlock Add(string n, object p)
        {
            return FindOrAdd(n, () => new vdBlock(document, n, p));
        }
    }
}
