// Stand-in helper of the diagram library: plane geometry used by nodes, links and layouts.
using System;
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	internal static class Geometry
	{
		/// <summary>Where the line from the rectangle's centre to the point crosses its edge.</summary>
		public static PointF RectangleIntersection(RectangleF rect, PointF point)
		{
			float cx = rect.X + rect.Width / 2, cy = rect.Y + rect.Height / 2;
			float dx = point.X - cx, dy = point.Y - cy;
			if (Math.Abs(dx) < 1e-6 && Math.Abs(dy) < 1e-6)
				return new PointF(cx, cy);
			float tx = Math.Abs(dx) > 1e-6 ? (rect.Width / 2) / Math.Abs(dx) : float.MaxValue;
			float ty = Math.Abs(dy) > 1e-6 ? (rect.Height / 2) / Math.Abs(dy) : float.MaxValue;
			float t = Math.Min(Math.Min(tx, ty), 1);
			return new PointF(cx + dx * t, cy + dy * t);
		}

		/// <summary>Where the line from the ellipse's centre to the point crosses the ellipse.</summary>
		public static PointF EllipseIntersection(RectangleF rect, PointF point)
		{
			float a = rect.Width / 2, b = rect.Height / 2;
			float cx = rect.X + a, cy = rect.Y + b;
			double dx = point.X - cx, dy = point.Y - cy;
			if (a <= 0 || b <= 0 || (Math.Abs(dx) < 1e-6 && Math.Abs(dy) < 1e-6))
				return new PointF(cx, cy);
			double t = 1 / Math.Sqrt(dx * dx / (a * a) + dy * dy / (b * b));
			t = Math.Min(t, 1);
			return new PointF((float)(cx + dx * t), (float)(cy + dy * t));
		}

		public static float Distance(PointF a, PointF b)
		{
			float dx = a.X - b.X, dy = a.Y - b.Y;
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>Distance from the point to the segment a-b.</summary>
		public static float DistanceToSegment(PointF p, PointF a, PointF b)
		{
			float dx = b.X - a.X, dy = b.Y - a.Y;
			float len2 = dx * dx + dy * dy;
			if (len2 < 1e-9f)
				return Distance(p, a);
			float t = Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len2));
			return Distance(p, new PointF(a.X + t * dx, a.Y + t * dy));
		}

		/// <summary>The rectangle an image takes inside the given one by the alignment.</summary>
		public static RectangleF AlignImage(Image image, RectangleF rect, ImageAlign align, IGraphics graphics)
		{
			// The image's natural size in the current page unit.
			float scale = UnitsPerPixel(graphics);
			float w = image.Width * scale, h = image.Height * scale;
			switch (align)
			{
				case ImageAlign.Stretch:
				case ImageAlign.Tile:
					return rect;
				case ImageAlign.Fit:
					float k = Math.Min(rect.Width / w, rect.Height / h);
					w *= k; h *= k;
					return new RectangleF(rect.X + (rect.Width - w) / 2, rect.Y + (rect.Height - h) / 2, w, h);
				case ImageAlign.TopLeft:
					return new RectangleF(rect.X, rect.Y, w, h);
				case ImageAlign.TopCenter:
					return new RectangleF(rect.X + (rect.Width - w) / 2, rect.Y, w, h);
				case ImageAlign.TopRight:
					return new RectangleF(rect.Right - w, rect.Y, w, h);
				case ImageAlign.MiddleLeft:
					return new RectangleF(rect.X, rect.Y + (rect.Height - h) / 2, w, h);
				case ImageAlign.MiddleRight:
					return new RectangleF(rect.Right - w, rect.Y + (rect.Height - h) / 2, w, h);
				case ImageAlign.BottomLeft:
					return new RectangleF(rect.X, rect.Bottom - h, w, h);
				case ImageAlign.BottomCenter:
					return new RectangleF(rect.X + (rect.Width - w) / 2, rect.Bottom - h, w, h);
				case ImageAlign.BottomRight:
					return new RectangleF(rect.Right - w, rect.Bottom - h, w, h);
				default:
					return new RectangleF(rect.X + (rect.Width - w) / 2, rect.Y + (rect.Height - h) / 2, w, h);
			}
		}

		/// <summary>How many page units one pixel is on the graphics.</summary>
		public static float UnitsPerPixel(IGraphics graphics)
		{
			float dpi = graphics.DpiX > 0 ? graphics.DpiX : 96;
			float scale = graphics.PageScale > 0 ? graphics.PageScale : 1;
			switch (graphics.PageUnit)
			{
				case GraphicsUnit.Millimeter: return 25.4f / dpi / scale;
				case GraphicsUnit.Inch: return 1f / dpi / scale;
				case GraphicsUnit.Point: return 72f / dpi / scale;
				case GraphicsUnit.Document: return 300f / dpi / scale;
				default: return 1f / scale;
			}
		}
	}
}
