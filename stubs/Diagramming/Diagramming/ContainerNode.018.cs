// Stand-in for the diagram library's container node, the minimum part 018 calls (created and drawn),
// written while the part 016/020 helper writes groups and tables; join with theirs.
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public class ContainerNodeStyle : Style
	{
	}

	/// <summary>A node drawn as a frame with a caption bar, meant to hold other nodes.</summary>
	public partial class ContainerNode : DiagramNode
	{
		public ContainerNode(Diagram parent) : base(parent)
		{
		}

		public string Caption { get; set; } = "Container";
		public float CaptionHeight { get; set; } = 6;

		public override void DrawLocal(IGraphics graphics, RenderOptions options)
		{
			RectangleF rect = GetLocalBounds();
			using (System.Drawing.Brush brush = EffectiveBrush.CreateGdiBrush(rect))
				graphics.FillRectangle(brush, rect);
			using (System.Drawing.Pen pen = EffectivePen.CreateGdiPen(graphics))
			using (var text = new System.Drawing.SolidBrush(TextColor))
			using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
			{
				if (options.EnableText)
					graphics.DrawString(Caption, EffectiveFont, text, new RectangleF(0, 0, rect.Width, CaptionHeight), format);
				graphics.DrawLine(pen, 0, CaptionHeight, rect.Width, CaptionHeight);
				graphics.DrawRectangle(pen, 0, 0, rect.Width, rect.Height);
			}
		}
	}

	public partial class Factory
	{
		public ContainerNode CreateContainerNode(float x, float y, float width, float height)
		{
			var node = new ContainerNode(diagram);
			node.Bounds = new RectangleF(x, y, width, height);
			diagram.Nodes.Add(node);
			return node;
		}
	}
}
