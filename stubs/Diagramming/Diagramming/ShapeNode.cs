// Stand-in for the diagram library's shape node, written from the parts' calls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>A node drawn as its shape's outline, filled, with text and image.</summary>
	public partial class ShapeNode : DiagramNode
	{
		public ShapeNode()
		{
		}

		public ShapeNode(Diagram parent) : base(parent)
		{
			if (parent != null)
				Shape = parent.DefaultShape;
		}

		public Shape Shape { get; set; } = Shapes.Rectangle;
		private Image image;
		public Image Image { get { return image; } set { image = value; Invalidate(); } }
		public ImageAlign ImageAlign { get; set; } = ImageAlign.Center;
		public StringFormat TextFormat { get; set; } = new StringFormat
			{ Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
		public bool Transparent { get; set; }

		public override PointF GetIntersection(PointF outside)
		{
			if (Shape == Shapes.Ellipse || Shape == Shapes.Circle)
				return Geometry.EllipseIntersection(Bounds, outside);
			return base.GetIntersection(outside);
		}

		public override bool HitTest(PointF point)
		{
			if (!Bounds.Contains(point))
				return false;
			// A decoration line (the actor's body) hits within the distance a link is hit at.
			using (GraphicsPath path = Shape.CreatePath(Bounds))
			using (GraphicsPath decorations = Shape.CreateDecorationPath(Bounds))
			using (var pen = new System.Drawing.Pen(Color.Black, 4))
				return path.IsVisible(point) || Shape.Outline.Length == 0 || decorations != null && decorations.IsOutlineVisible(point, pen);
		}

		public override void DrawLocal(IGraphics graphics, RenderOptions options)
		{
			RectangleF rect = GetLocalBounds();
			if (!Transparent)
			{
				using (GraphicsPath path = Shape.CreatePath(rect))
				{
					using (System.Drawing.Brush brush = EffectiveBrush.CreateGdiBrush(rect))
						graphics.FillPath(brush, path);
					DrawEffects(graphics, path, rect);
					if (Image != null && options.EnableImages)
						DrawImage(graphics, rect);
					using (System.Drawing.Pen pen = EffectivePen.CreateGdiPen(graphics))
					{
						graphics.DrawPath(pen, path);
						using (GraphicsPath decorations = Shape.CreateDecorationPath(rect))
							if (decorations != null)
								graphics.DrawPath(pen, decorations);
					}
				}
			}
			else if (Image != null && options.EnableImages)
			{
				DrawImage(graphics, rect);
			}
			if (options.EnableText && !string.IsNullOrEmpty(Text))
				DrawText(graphics, Shape.GetTextRect(rect));
		}

		protected void DrawText(IGraphics graphics, RectangleF rect)
		{
			if (EnableStyledText)
			{
				StyledText.Draw(graphics, Text, EffectiveFont, TextColor, rect, TextFormat);
				return;
			}
			using (var brush = new System.Drawing.SolidBrush(TextColor))
				graphics.DrawString(Text, EffectiveFont, brush, rect, TextFormat);
		}

		protected void DrawImage(IGraphics graphics, RectangleF rect)
		{
			graphics.DrawImage(Image, Geometry.AlignImage(Image, rect, ImageAlign, graphics));
		}
	}
}
