/*
 * Base for rectangular furniture nodes. The placement constructor sets a dark outline pen and
 * square handles, and it centres default-sized bounds on the start point. Draw strokes that pen
 * around the bounds. The copy constructor passes straight to the base.
 */
using System.Drawing;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Drawing;
using Pen = MindFusion.Drawing.Pen;

namespace FloorplanDesigner
{
    public abstract class NodeFurnitureBase : NodeItemBase
    {
        protected NodeFurnitureBase(NodeFurnitureBase copyFrom)
            : base(copyFrom)
        {
        }

        protected NodeFurnitureBase(PointF startPoint, float defaultWidth, float defaultHeight)
        {
            Pen = new Pen(Color.FromArgb(45, 57, 86), 0.4f);
            HandlesStyle = HandlesStyle.SquareHandles;

            // PointF.Empty means no placement point, so the bounds are left unset. For example, a
            // 40x55 item at (100,100) gets bounds (80,72.5)-(120,127.5).
            if (startPoint != PointF.Empty)
            {
                var halfWidth = defaultWidth / 2;
                var halfHeight = defaultHeight / 2;
                Bounds = RectangleF.FromLTRB(startPoint.X - halfWidth, startPoint.Y - halfHeight, startPoint.X + halfWidth, startPoint.Y + halfHeight);
            }
        }

        public override void Draw(IGraphics graphics, RenderOptions renderOptions)
        {
            using (var gdiPen = Pen.CreateGdiPen(graphics))
            {
                graphics.DrawRectangle(gdiPen, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);
            }
        }
    }
}
