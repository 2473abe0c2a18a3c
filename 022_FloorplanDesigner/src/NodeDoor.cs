/*
 * Door node that renders nothing; it is not drawable but can be dropped.
 */
using MindFusion.Diagramming;
using MindFusion.Drawing;

namespace FloorplanDesigner
{
    public class NodeDoor : NodeItemBase
    {
        public override void Draw(IGraphics graphics, RenderOptions options)
        {
        }

        public override bool IsDrawable => false;

        public override bool IsDroppable => true;
    }
}
