/*
 * Desk furniture node sized 40 wide by 55 high when placed at a point. It is drawable and
 * droppable, and it draws as the base outline.
 */
using System.Drawing;

namespace FloorplanDesigner
{
    public class NodeDesk : NodeFurnitureBase
    {
        public NodeDesk()
            : base(PointF.Empty, 0, 0)
        {
        }

        public NodeDesk(PointF startPoint)
            : base(startPoint, 40, 55)
        {
        }

        public NodeDesk(NodeDesk copyFrom)
            : base(copyFrom)
        {
        }

        public override bool IsDrawable => true;

        public override bool IsDroppable => true;
    }
}
