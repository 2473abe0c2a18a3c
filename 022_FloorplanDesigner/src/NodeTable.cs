/*
 * Table furniture node sized 75 wide by 55 high when placed at a point. It is drawable and
 * droppable.
 */
using System.Drawing;

namespace FloorplanDesigner
{
    public class NodeTable : NodeFurnitureBase
    {
        public NodeTable()
            : base(PointF.Empty, 0, 0)
        {
        }

        public NodeTable(PointF startPoint)
            : base(startPoint, 75, 55)
        {
        }

        public NodeTable(NodeTable copyFrom)
            : base(copyFrom)
        {
        }

        public override bool IsDrawable => true;

        public override bool IsDroppable => true;
    }
}
