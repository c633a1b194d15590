// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using VDrawI5;

namespace AxVDrawLib5
{
    /// <summary>
    /// The arguments of CommandActionDraw: the cursor point and the render to draw previews with.
    /// </summary>
    public class _DVdrawEvents_CommandActionDrawEvent
    {
        public vdxyz currentPoint;
        public vdRender render;

        internal _DVdrawEvents_CommandActionDrawEvent(vdxyz currentPoint, vdRender render)
        {
            this.currentPoint = currentPoint;
            this.render = render;
        }
    }
}
