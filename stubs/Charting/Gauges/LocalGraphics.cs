// Stand-in piece of the gauge library, written for part 003: the graphics a gauge draws and prepaints
// through. Its Transform is the gauge's own (translations and rotations from the gauge's top left),
// without the transform of the surface the gauge is drawn on, which is applied underneath.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using MindFusion.Drawing;

namespace MindFusion.Gauges
{
	internal class LocalGraphics : IGraphics
	{
		private readonly IGraphics g;
		private readonly Matrix surface;
		private Matrix local = new Matrix();
		private readonly Dictionary<GraphicsState, Matrix> saved = new Dictionary<GraphicsState, Matrix>();

		public LocalGraphics(IGraphics graphics)
		{
			g = graphics;
			surface = graphics.Transform;
		}

		private void Apply()
		{
			Matrix m = local.Clone();
			m.Multiply(surface, MatrixOrder.Append);
			g.Transform = m;
		}

		public Matrix Transform { get => local.Clone(); set { local = value.Clone(); Apply(); } }
		public GraphicsState Save() { GraphicsState s = g.Save(); saved[s] = local.Clone(); return s; }
		public void Restore(GraphicsState state) { g.Restore(state); if (saved.TryGetValue(state, out Matrix m)) local = m; saved.Remove(state); }
		public void TranslateTransform(float dx, float dy) { local.Translate(dx, dy); Apply(); }
		public void RotateTransform(float angle) { local.Rotate(angle); Apply(); }
		public void ScaleTransform(float sx, float sy) { local.Scale(sx, sy); Apply(); }

		public GraphicsUnit PageUnit { get => g.PageUnit; set => g.PageUnit = value; }
		public float PageScale { get => g.PageScale; set => g.PageScale = value; }
		public SmoothingMode SmoothingMode { get => g.SmoothingMode; set => g.SmoothingMode = value; }
		public TextRenderingHint TextRenderingHint { get => g.TextRenderingHint; set => g.TextRenderingHint = value; }
		public InterpolationMode InterpolationMode { get => g.InterpolationMode; set => g.InterpolationMode = value; }
		public PixelOffsetMode PixelOffsetMode { get => g.PixelOffsetMode; set => g.PixelOffsetMode = value; }
		public CompositingQuality CompositingQuality { get => g.CompositingQuality; set => g.CompositingQuality = value; }
		public CompositingMode CompositingMode { get => g.CompositingMode; set => g.CompositingMode = value; }
		public RectangleF ClipBounds => g.ClipBounds;
		public float DpiX => g.DpiX;
		public float DpiY => g.DpiY;
		public void SetClip(RectangleF rect) => g.SetClip(rect);
		public void SetClip(GraphicsPath path) => g.SetClip(path);
		public void ResetClip() => g.ResetClip();
		public void IntersectClip(RectangleF rect) => g.IntersectClip(rect);

		public void DrawLine(System.Drawing.Pen pen, float x1, float y1, float x2, float y2) => g.DrawLine(pen, x1, y1, x2, y2);
		public void DrawLine(System.Drawing.Pen pen, PointF p1, PointF p2) => g.DrawLine(pen, p1, p2);
		public void DrawLines(System.Drawing.Pen pen, PointF[] points) => g.DrawLines(pen, points);
		public void DrawRectangle(System.Drawing.Pen pen, float x, float y, float width, float height) => g.DrawRectangle(pen, x, y, width, height);
		public void FillRectangle(System.Drawing.Brush brush, float x, float y, float width, float height) => g.FillRectangle(brush, x, y, width, height);
		public void FillRectangle(System.Drawing.Brush brush, RectangleF rect) => g.FillRectangle(brush, rect);
		public void DrawEllipse(System.Drawing.Pen pen, float x, float y, float width, float height) => g.DrawEllipse(pen, x, y, width, height);
		public void DrawEllipse(System.Drawing.Pen pen, RectangleF rect) => g.DrawEllipse(pen, rect);
		public void FillEllipse(System.Drawing.Brush brush, float x, float y, float width, float height) => g.FillEllipse(brush, x, y, width, height);
		public void FillEllipse(System.Drawing.Brush brush, RectangleF rect) => g.FillEllipse(brush, rect);
		public void DrawPolygon(System.Drawing.Pen pen, PointF[] points) => g.DrawPolygon(pen, points);
		public void FillPolygon(System.Drawing.Brush brush, PointF[] points) => g.FillPolygon(brush, points);
		public void DrawPath(System.Drawing.Pen pen, GraphicsPath path) => g.DrawPath(pen, path);
		public void FillPath(System.Drawing.Brush brush, GraphicsPath path) => g.FillPath(brush, path);
		public void DrawArc(System.Drawing.Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle) => g.DrawArc(pen, x, y, width, height, startAngle, sweepAngle);
		public void DrawBezier(System.Drawing.Pen pen, PointF p1, PointF p2, PointF p3, PointF p4) => g.DrawBezier(pen, p1, p2, p3, p4);
		public void DrawString(string text, Font font, System.Drawing.Brush brush, RectangleF layout, StringFormat format) => g.DrawString(text, font, brush, layout, format);
		public void DrawString(string text, Font font, System.Drawing.Brush brush, RectangleF layout) => g.DrawString(text, font, brush, layout);
		public void DrawString(string text, Font font, System.Drawing.Brush brush, float x, float y) => g.DrawString(text, font, brush, x, y);
		public void DrawString(string text, Font font, System.Drawing.Brush brush, PointF point, StringFormat format) => g.DrawString(text, font, brush, point, format);
		public SizeF MeasureString(string text, Font font) => g.MeasureString(text, font);
		public SizeF MeasureString(string text, Font font, int width, StringFormat format) => g.MeasureString(text, font, width, format);
		public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat format) => g.MeasureString(text, font, layoutArea, format);
		public void DrawImage(Image image, float x, float y) => g.DrawImage(image, x, y);
		public void DrawImage(Image image, float x, float y, float width, float height) => g.DrawImage(image, x, y, width, height);
		public void DrawImage(Image image, RectangleF rect) => g.DrawImage(image, rect);

		/// <summary>The surface belongs to the caller.</summary>
		public void Dispose() { }
	}
}
