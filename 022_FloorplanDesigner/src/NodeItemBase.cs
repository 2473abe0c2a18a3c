/*
 * Common base for floorplan nodes. It permits every create and modify interaction, suppresses
 * shadows and requires subclasses to report whether they can be drawn and dropped. Its two static
 * helpers serve subclasses: one paints selection handles, and one tests whether a mouse point lies
 * within the nearness threshold of a position.
 */
using System.Collections.Generic;
using System.Drawing;
using MindFusion.Diagramming;
using MindFusion.Drawing;

namespace FloorplanDesigner
{
    public abstract class NodeItemBase : DiagramNode
    {
        internal const float CNearnessThreshold = 4;

        protected NodeItemBase()
        {
        }

        protected NodeItemBase(NodeItemBase copyFrom)
            : base(copyFrom)
        {
        }

        protected override bool AllowCreate(PointF currentPoint, InteractionState interactionState)
        {
            return true;
        }

        protected override bool AllowModify(PointF currentPoint, InteractionState interactionState)
        {
            return true;
        }

        public override void DrawShadow(IGraphics graphics, RenderOptions renderOptions)
        {
        }

        /// <summary>
        /// Each handle is drawn as a white line as thick as handleSize, which fills a square, and
        /// then outlined with the style's handle pen.
        /// </summary>
        protected static void DrawHandles(List<PointF> handlesList, IGraphics graphics, HandlesVisualStyle handlesVisualStyle, float handleSize)
        {
            var halfHandle = (handleSize / 2);

            using (var gdiPen = handlesVisualStyle.HandlePen.CreateGdiPen(graphics))
            using (var pen = new System.Drawing.Pen(Color.White, handleSize))
            {
                foreach (var handle in handlesList)
                {
                    graphics.DrawLine(pen, handle.X - halfHandle, handle.Y, handle.X + halfHandle, handle.Y);
                    graphics.DrawRectangle(gdiPen, handle.X - halfHandle, handle.Y - halfHandle, handleSize, handleSize);
                }
            }
        }

        /// <summary>
        /// An inclusive square test, CNearnessThreshold on each side. For example, a mouse at
        /// (14,6) is near (10,10), but a mouse at (14.1,10) is not.
        /// </summary>
        protected static bool TestForNear(PointF mousePoint, float positionX, float positionY)
        {
            if (mousePoint.X < positionX - CNearnessThreshold || mousePoint.X > positionX + CNearnessThreshold) return false;
            if (mousePoint.Y < positionY - CNearnessThreshold || mousePoint.Y > positionY + CNearnessThreshold) return false;

            return true;
        }

        public abstract bool IsDrawable { get; }

        public abstract bool IsDroppable { get; }
    }
}
