// Stand-in for the diagram library's border component, written from the calls of parts 025 and 003:
// a background and an outline around one content component, with padding between them.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.Components
{
	public class BorderComponent : ContainerComponent
	{
		public MindFusion.Drawing.Pen Pen { get; set; }
		public MindFusion.Drawing.Brush Background { get; set; }
		public Thickness Padding { get; set; }

		/// <summary>The single child.</summary>
		public ComponentBase Content
		{
			get { return Components.Count > 0 ? Components[0] : null; }
			set
			{
				while (Components.Count > 0)
					Components.RemoveAt(0);
				if (value != null)
					Components.Add(value);
			}
		}

		public override SizeF GetDesiredSize(SizeF availableSize, IGraphics graphics)
		{
			SizeF inner = new SizeF(availableSize.Width - Padding.Left - Padding.Right, availableSize.Height - Padding.Top - Padding.Bottom);
			SizeF size = Content != null && Content.Visible ? Content.GetDesiredSize(inner, graphics) : SizeF.Empty;
			return new SizeF(size.Width + Padding.Left + Padding.Right, size.Height + Padding.Top + Padding.Bottom);
		}

		public override void ArrangeComponents(RectangleF availableSpace, IGraphics graphics)
		{
			base.ArrangeComponents(availableSpace, graphics);
			if (Content != null)
				Content.ArrangeComponents(RectangleF.FromLTRB(availableSpace.Left + Padding.Left, availableSpace.Top + Padding.Top,
					Math.Max(availableSpace.Left + Padding.Left, availableSpace.Right - Padding.Right),
					Math.Max(availableSpace.Top + Padding.Top, availableSpace.Bottom - Padding.Bottom)), graphics);
		}

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			RectangleF r = Bounds;
			if (Background != null && options.EnableBackground)
				using (System.Drawing.Brush brush = Background.CreateGdiBrush(r))
					graphics.FillRectangle(brush, r);
			base.Draw(graphics, options);
			if (Pen != null)
			{
				// An inset pen keeps the whole stroke inside the bounds.
				if (Pen.Alignment == PenAlignment.Inset && Pen.Width > 0)
					r.Inflate(-Pen.Width / 2, -Pen.Width / 2);
				using (System.Drawing.Pen pen = Pen.CreateGdiPen(graphics))
				{
					pen.Alignment = PenAlignment.Center;
					graphics.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
				}
			}
		}
	}
}
