// Stand-in for the drawing library's graphics abstraction and its GDI+ implementation,
// written from the parts' calls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace MindFusion.Drawing
{
	/// <summary>The drawing surface that items draw on.</summary>
	public interface IGraphics : IDisposable
	{
		Matrix Transform { get; set; }
		GraphicsUnit PageUnit { get; set; }
		float PageScale { get; set; }
		SmoothingMode SmoothingMode { get; set; }
		TextRenderingHint TextRenderingHint { get; set; }
		InterpolationMode InterpolationMode { get; set; }
		PixelOffsetMode PixelOffsetMode { get; set; }
		CompositingQuality CompositingQuality { get; set; }
		CompositingMode CompositingMode { get; set; }
		RectangleF ClipBounds { get; }
		float DpiX { get; }
		float DpiY { get; }

		GraphicsState Save();
		void Restore(GraphicsState state);
		void TranslateTransform(float dx, float dy);
		void RotateTransform(float angle);
		void ScaleTransform(float sx, float sy);
		void SetClip(RectangleF rect);
		void SetClip(GraphicsPath path);
		void ResetClip();
		void IntersectClip(RectangleF rect);

		void DrawLine(System.Drawing.Pen pen, float x1, float y1, float x2, float y2);
		void DrawLine(System.Drawing.Pen pen, PointF p1, PointF p2);
		void DrawLines(System.Drawing.Pen pen, PointF[] points);
		void DrawRectangle(System.Drawing.Pen pen, float x, float y, float width, float height);
		void FillRectangle(System.Drawing.Brush brush, float x, float y, float width, float height);
		void FillRectangle(System.Drawing.Brush brush, RectangleF rect);
		void DrawEllipse(System.Drawing.Pen pen, float x, float y, float width, float height);
		void DrawEllipse(System.Drawing.Pen pen, RectangleF rect);
		void FillEllipse(System.Drawing.Brush brush, float x, float y, float width, float height);
		void FillEllipse(System.Drawing.Brush brush, RectangleF rect);
		void DrawPolygon(System.Drawing.Pen pen, PointF[] points);
		void FillPolygon(System.Drawing.Brush brush, PointF[] points);
		void DrawPath(System.Drawing.Pen pen, GraphicsPath path);
		void FillPath(System.Drawing.Brush brush, GraphicsPath path);
		void DrawArc(System.Drawing.Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle);
		void DrawBezier(System.Drawing.Pen pen, PointF p1, PointF p2, PointF p3, PointF p4);
		void DrawString(string text, System.Drawing.Font font, System.Drawing.Brush brush, RectangleF layout, StringFormat format);
		void DrawString(string text, System.Drawing.Font font, System.Drawing.Brush brush, RectangleF layout);
		void DrawString(string text, System.Drawing.Font font, System.Drawing.Brush brush, float x, float y);
		void DrawString(string text, System.Drawing.Font font, System.Drawing.Brush brush, PointF point, StringFormat format);
		SizeF MeasureString(string text, System.Drawing.Font font);
		SizeF MeasureString(string text, System.Drawing.Font font, int width, StringFormat format);
		SizeF MeasureString(string text, System.Drawing.Font font, SizeF layoutArea, StringFormat format);
		void DrawImage(System.Drawing.Image image, float x, float y);
		void DrawImage(System.Drawing.Image image, float x, float y, float width, float height);
		void DrawImage(System.Drawing.Image image, RectangleF rect);
	}

	/// <summary>IGraphics over a GDI+ Graphics.</summary>
	public class GdiGraphics : IGraphics
	{
		private readonly Graphics graphics;

		// libgdiplus lays text, images and gradients out without the page unit and scale. So the page
		// transform is kept here ("virtual") and folded into the world transform, and the real page unit
		// stays Pixel; text and images are sized for the virtual unit.
		private GraphicsUnit pageUnit = GraphicsUnit.Pixel;
		private float pageScale = 1;

		public GdiGraphics(Graphics graphics)
		{
			this.graphics = graphics;
			GraphicsUnit unit = graphics.PageUnit == GraphicsUnit.Display ? GraphicsUnit.Pixel : graphics.PageUnit;
			float scale = graphics.PageScale;
			graphics.PageUnit = GraphicsUnit.Pixel;
			graphics.PageScale = 1;
			SetPage(unit, scale);
		}

		private void SetPage(GraphicsUnit unit, float scale)
		{
			float factor = PixelsPerUnit(unit) * scale / (PixelsPerUnit(pageUnit) * pageScale);
			Matrix m = graphics.Transform;
			m.Scale(factor, factor, MatrixOrder.Append);
			graphics.Transform = m;
			pageUnit = unit;
			pageScale = scale;
		}

		/// <summary>Device pixels per unit.</summary>
		private float PixelsPerUnit(GraphicsUnit unit)
		{
			switch (unit)
			{
				case GraphicsUnit.Millimeter: return graphics.DpiX / 25.4f;
				case GraphicsUnit.Inch: return graphics.DpiX;
				case GraphicsUnit.Point: return graphics.DpiX / 72f;
				case GraphicsUnit.Document: return graphics.DpiX / 300f;
				default: return 1f;
			}
		}

		private float PageFactor => PixelsPerUnit(pageUnit) * pageScale;

		/// <summary>The font at the size that the world scaling brings back to its own size.</summary>
		private Font UnitFont(Font font)
		{
			float k = PixelsPerUnit(pageUnit);
			if (font.Unit == GraphicsUnit.World)
				return new Font(font.FontFamily, font.Size, font.Style, GraphicsUnit.Pixel); // its size is in the virtual unit already
			return k == 1 ? font : new Font(font.FontFamily, font.SizeInPoints / k, font.Style, GraphicsUnit.Point);
		}

		private void WithFont(Font font, Action<Font> draw)
		{
			Font unitFont = UnitFont(font);
			draw(unitFont);
			if (unitFont != font)
				unitFont.Dispose();
		}

		/// <summary>The image's own size in the virtual unit.</summary>
		private SizeF ImageSize(System.Drawing.Image image)
		{
			float k = PixelsPerUnit(pageUnit);
			float dx = image.HorizontalResolution > 0 ? image.HorizontalResolution : 96;
			float dy = image.VerticalResolution > 0 ? image.VerticalResolution : 96;
			return new SizeF(image.Width * graphics.DpiX / dx / k, image.Height * graphics.DpiY / dy / k);
		}

		/// <summary>
		/// Code that draws on this Graphics directly sees PageUnit Pixel, PageScale 1 and a
		/// Transform with the page factor folded in. It does not see the unit and scale set through
		/// this wrapper, which a plain GDI+ Graphics would report.
		/// </summary>
		public Graphics Graphics => graphics;

		public Matrix Transform
		{
			get { Matrix m = graphics.Transform; m.Scale(1 / PageFactor, 1 / PageFactor, MatrixOrder.Append); return m; }
			set { Matrix m = value.Clone(); m.Scale(PageFactor, PageFactor, MatrixOrder.Append); graphics.Transform = m; }
		}

		public GraphicsUnit PageUnit { get => pageUnit; set => SetPage(value, pageScale); }
		public float PageScale { get => pageScale; set => SetPage(pageUnit, value); }
		public SmoothingMode SmoothingMode { get => graphics.SmoothingMode; set => graphics.SmoothingMode = value; }
		public TextRenderingHint TextRenderingHint { get => graphics.TextRenderingHint; set => graphics.TextRenderingHint = value; }
		public InterpolationMode InterpolationMode { get => graphics.InterpolationMode; set => graphics.InterpolationMode = value; }
		public PixelOffsetMode PixelOffsetMode { get => graphics.PixelOffsetMode; set => graphics.PixelOffsetMode = value; }
		public CompositingQuality CompositingQuality { get => graphics.CompositingQuality; set => graphics.CompositingQuality = value; }
		public CompositingMode CompositingMode { get => graphics.CompositingMode; set => graphics.CompositingMode = value; }
		public RectangleF ClipBounds => graphics.ClipBounds;
		public float DpiX => graphics.DpiX;
		public float DpiY => graphics.DpiY;

		public GraphicsState Save() => graphics.Save();
		public void Restore(GraphicsState state) => graphics.Restore(state);
		public void TranslateTransform(float dx, float dy) => graphics.TranslateTransform(dx, dy);
		public void RotateTransform(float angle) => graphics.RotateTransform(angle);
		public void ScaleTransform(float sx, float sy) => graphics.ScaleTransform(sx, sy);
		public void SetClip(RectangleF rect) => graphics.SetClip(rect);
		public void SetClip(GraphicsPath path) => graphics.SetClip(path);
		public void ResetClip() => graphics.ResetClip();
		public void IntersectClip(RectangleF rect) => graphics.IntersectClip(rect);

		public void DrawLine(System.Drawing.Pen pen, float x1, float y1, float x2, float y2) => graphics.DrawLine(pen, x1, y1, x2, y2);
		public void DrawLine(System.Drawing.Pen pen, PointF p1, PointF p2) => graphics.DrawLine(pen, p1, p2);
		public void DrawLines(System.Drawing.Pen pen, PointF[] points) => graphics.DrawLines(pen, points);
		public void DrawRectangle(System.Drawing.Pen pen, float x, float y, float width, float height) => graphics.DrawRectangle(pen, x, y, width, height);
		public void FillRectangle(System.Drawing.Brush brush, float x, float y, float width, float height) => graphics.FillRectangle(brush, x, y, width, height);
		public void FillRectangle(System.Drawing.Brush brush, RectangleF rect) => graphics.FillRectangle(brush, rect);
		public void DrawEllipse(System.Drawing.Pen pen, float x, float y, float width, float height) => graphics.DrawEllipse(pen, x, y, width, height);
		public void DrawEllipse(System.Drawing.Pen pen, RectangleF rect) => graphics.DrawEllipse(pen, rect);
		public void FillEllipse(System.Drawing.Brush brush, float x, float y, float width, float height) => graphics.FillEllipse(brush, x, y, width, height);
		public void FillEllipse(System.Drawing.Brush brush, RectangleF rect) => graphics.FillEllipse(brush, rect);
		public void DrawPolygon(System.Drawing.Pen pen, PointF[] points) => graphics.DrawPolygon(pen, points);
		public void FillPolygon(System.Drawing.Brush brush, PointF[] points) => graphics.FillPolygon(brush, points);
		public void DrawPath(System.Drawing.Pen pen, GraphicsPath path) => graphics.DrawPath(pen, path);
		public void FillPath(System.Drawing.Brush brush, GraphicsPath path) => graphics.FillPath(brush, path);
		public void DrawArc(System.Drawing.Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle) => graphics.DrawArc(pen, x, y, width, height, startAngle, sweepAngle);
		public void DrawBezier(System.Drawing.Pen pen, PointF p1, PointF p2, PointF p3, PointF p4) => graphics.DrawBezier(pen, p1, p2, p3, p4);
		public void DrawString(string text, System.Drawing.Font font, System.Drawing.Brush brush, RectangleF layout, StringFormat format) => WithFont(font, f => graphics.DrawString(text, f, brush, layout, format));
		public void DrawString(string text, System.Drawing.Font font, System.Drawing.Brush brush, RectangleF layout) => WithFont(font, f => graphics.DrawString(text, f, brush, layout));
		public void DrawString(string text, System.Drawing.Font font, System.Drawing.Brush brush, float x, float y) => WithFont(font, f => graphics.DrawString(text, f, brush, x, y));
		public void DrawString(string text, System.Drawing.Font font, System.Drawing.Brush brush, PointF point, StringFormat format) => WithFont(font, f => graphics.DrawString(text, f, brush, point, format));
		public SizeF MeasureString(string text, System.Drawing.Font font) { SizeF size = SizeF.Empty; WithFont(font, f => size = graphics.MeasureString(text, f)); return size; }
		public SizeF MeasureString(string text, System.Drawing.Font font, int width, StringFormat format) { SizeF size = SizeF.Empty; WithFont(font, f => size = graphics.MeasureString(text, f, width, format)); return size; }
		public SizeF MeasureString(string text, System.Drawing.Font font, SizeF layoutArea, StringFormat format) { SizeF size = SizeF.Empty; WithFont(font, f => size = graphics.MeasureString(text, f, layoutArea, format)); return size; }
		public void DrawImage(System.Drawing.Image image, float x, float y) { SizeF size = ImageSize(image); graphics.DrawImage(image, x, y, size.Width, size.Height); }
		public void DrawImage(System.Drawing.Image image, float x, float y, float width, float height) => graphics.DrawImage(image, x, y, width, height);
		public void DrawImage(System.Drawing.Image image, RectangleF rect) => graphics.DrawImage(image, rect);

		public void Dispose() => graphics.Dispose();
	}

	public enum ImageAlign
	{
		Center, Fit, Stretch, Tile, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleRight,
		BottomLeft, BottomCenter, BottomRight
	}
}
