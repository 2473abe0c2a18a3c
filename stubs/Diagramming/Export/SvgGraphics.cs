// Stand-in for the diagram library's SVG drawing surface, written for part 018's SVG export: an IGraphics
// that writes each drawing call as an SVG element in diagram units. Transforms, clipping and text
// measuring are kept by a GDI+ graphics over a 1x1 bitmap.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.Export
{
	/// <summary>Lets a drawing surface mark where each item's drawing begins and ends.</summary>
	internal interface IItemGroups
	{
		void BeginItem(DiagramItem item);
		void EndItem();
	}

	internal class SvgGraphics : IGraphics, IItemGroups
	{
		private readonly StringBuilder svg = new StringBuilder();
		private readonly Bitmap bitmap = new Bitmap(1, 1);
		private readonly Graphics measure;
		private readonly GdiGraphics state;
		private readonly MeasureUnit unit;
		private readonly Dictionary<GraphicsState, string> savedClips = new Dictionary<GraphicsState, string>();
		private string clip;
		private int ids;

		public SvgGraphics(MeasureUnit unit)
		{
			this.unit = unit;
			measure = Graphics.FromImage(bitmap);
			measure.PageUnit = unit.GraphicsUnit;
			state = new GdiGraphics(measure);
		}

		public string Text => svg.ToString();

		/// <summary>When set, images are written to files beside it (named from it) instead of data URIs.</summary>
		public string ExternalImagesBase { get; set; }

		public void Write(string text) => svg.Append(text).Append('\n');

		public void BeginItem(DiagramItem item) =>
			Write("<g id=\"item" + (++ids) + "\" class=\"" + item.GetType().Name + "\">");

		public void EndItem() => Write("</g>");

		// --- state kept by the measuring graphics ---
		public Matrix Transform { get => state.Transform; set => state.Transform = value; }
		public GraphicsUnit PageUnit { get => state.PageUnit; set => state.PageUnit = value; }
		public float PageScale { get => state.PageScale; set => state.PageScale = value; }
		/// <summary>
		/// These six settings are only stored and returned. Nothing written to the SVG reads them,
		/// whereas GDI+ applies smoothing, text hinting, interpolation, pixel offset and
		/// compositing when it draws.
		/// </summary>
		public SmoothingMode SmoothingMode { get; set; }
		public TextRenderingHint TextRenderingHint { get; set; }
		public InterpolationMode InterpolationMode { get; set; }
		public PixelOffsetMode PixelOffsetMode { get; set; }
		public CompositingQuality CompositingQuality { get; set; }
		public CompositingMode CompositingMode { get; set; }
		public RectangleF ClipBounds => state.ClipBounds;
		public float DpiX => state.DpiX;
		public float DpiY => state.DpiY;

		public GraphicsState Save()
		{
			GraphicsState s = state.Save();
			savedClips[s] = clip;
			return s;
		}

		public void Restore(GraphicsState s)
		{
			state.Restore(s);
			if (savedClips.TryGetValue(s, out string saved))
				clip = saved;
		}

		public void TranslateTransform(float dx, float dy) => state.TranslateTransform(dx, dy);
		public void RotateTransform(float angle) => state.RotateTransform(angle);
		public void ScaleTransform(float sx, float sy) => state.ScaleTransform(sx, sy);

		public void SetClip(RectangleF rect) { clip = null; IntersectClip(Rect(rect)); }
		public void SetClip(GraphicsPath path) { clip = null; IntersectClip(path); }
		public void ResetClip() { clip = null; state.ResetClip(); }
		public void IntersectClip(RectangleF rect) => IntersectClip(Rect(rect));

		/// <summary>A clip path drawn in the current transform; nested in the current clip.</summary>
		private void IntersectClip(GraphicsPath path)
		{
			string id = "clip" + (++ids);
			Write("<clipPath id=\"" + id + "\"" + (clip != null ? " clip-path=\"url(#" + clip + ")\"" : "") + "><path d=\"" +
				PathData(path) + "\"" + TransformAttr() + "/></clipPath>");
			clip = id;
		}

		// --- shapes ---
		public void DrawLine(System.Drawing.Pen pen, float x1, float y1, float x2, float y2) =>
			Element("<line x1=\"" + F(x1) + "\" y1=\"" + F(y1) + "\" x2=\"" + F(x2) + "\" y2=\"" + F(y2) + "\"" + Stroke(pen));
		public void DrawLine(System.Drawing.Pen pen, PointF p1, PointF p2) => DrawLine(pen, p1.X, p1.Y, p2.X, p2.Y);
		public void DrawLines(System.Drawing.Pen pen, PointF[] points) =>
			Element("<polyline points=\"" + Points(points) + "\" fill=\"none\"" + Stroke(pen));
		public void DrawRectangle(System.Drawing.Pen pen, float x, float y, float width, float height) =>
			Element("<rect" + RectAttrs(x, y, width, height) + " fill=\"none\"" + Stroke(pen));
		public void FillRectangle(System.Drawing.Brush brush, float x, float y, float width, float height) =>
			Element("<rect" + RectAttrs(x, y, width, height) + Fill(brush, new RectangleF(x, y, width, height)));
		public void FillRectangle(System.Drawing.Brush brush, RectangleF r) => FillRectangle(brush, r.X, r.Y, r.Width, r.Height);
		public void DrawEllipse(System.Drawing.Pen pen, float x, float y, float width, float height) =>
			Element("<ellipse" + EllipseAttrs(x, y, width, height) + " fill=\"none\"" + Stroke(pen));
		public void DrawEllipse(System.Drawing.Pen pen, RectangleF r) => DrawEllipse(pen, r.X, r.Y, r.Width, r.Height);
		public void FillEllipse(System.Drawing.Brush brush, float x, float y, float width, float height) =>
			Element("<ellipse" + EllipseAttrs(x, y, width, height) + Fill(brush, new RectangleF(x, y, width, height)));
		public void FillEllipse(System.Drawing.Brush brush, RectangleF r) => FillEllipse(brush, r.X, r.Y, r.Width, r.Height);
		public void DrawPolygon(System.Drawing.Pen pen, PointF[] points) =>
			Element("<polygon points=\"" + Points(points) + "\" fill=\"none\"" + Stroke(pen));
		public void FillPolygon(System.Drawing.Brush brush, PointF[] points) =>
			Element("<polygon points=\"" + Points(points) + "\"" + Fill(brush, BoundsOf(points)));
		public void DrawPath(System.Drawing.Pen pen, GraphicsPath path) =>
			Element("<path d=\"" + PathData(path) + "\" fill=\"none\"" + Stroke(pen));
		public void FillPath(System.Drawing.Brush brush, GraphicsPath path) =>
			Element("<path d=\"" + PathData(path) + "\"" + (path.FillMode == FillMode.Alternate ? " fill-rule=\"evenodd\"" : "") +
				Fill(brush, path.PointCount > 0 ? path.GetBounds() : RectangleF.Empty));

		public void DrawArc(System.Drawing.Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			using (var path = new GraphicsPath())
			{
				path.AddArc(x, y, width, height, startAngle, sweepAngle);
				DrawPath(pen, path);
			}
		}

		public void DrawBezier(System.Drawing.Pen pen, PointF p1, PointF p2, PointF p3, PointF p4)
		{
			using (var path = new GraphicsPath())
			{
				path.AddBezier(p1, p2, p3, p4);
				DrawPath(pen, path);
			}
		}

		// --- text ---
		public void DrawString(string text, System.Drawing.Font font, System.Drawing.Brush brush, RectangleF layout, StringFormat format)
		{
			format = format ?? StringFormat.GenericDefault;
			float lineHeight = LineHeight(font);
			// Lines break only at spaces and at line breaks. A word wider than the layout stays
			// whole on its own line, and the format's Trimming is not applied, unlike GDI+, which
			// can break such a word and trim the last line.
			bool wrap = layout.Width > 0 && (format.FormatFlags & StringFormatFlags.NoWrap) == 0;
			List<string> lines = WrapLines(text, font, wrap ? layout.Width : float.MaxValue);
			float height = lines.Count * lineHeight;
			float y = layout.Height <= 0 ? layout.Y : Align(format.LineAlignment, layout.Y, layout.Height, height);
			float x = layout.Width <= 0 ? layout.X : Align(format.Alignment, layout.X, layout.Width, 0);
			string anchor = format.Alignment == StringAlignment.Center ? "middle" : format.Alignment == StringAlignment.Far ? "end" : "start";
			if (layout.Width > 0 && layout.Height > 0)
			{
				// Text is clipped to its layout rectangle, as GDI+ does unless NoClip is set.
				var saved = Save();
				if ((format.FormatFlags & StringFormatFlags.NoClip) == 0)
					IntersectClip(layout);
				WriteText(lines, font, brush, x, y, anchor, lineHeight);
				Restore(saved);
			}
			else
			{
				WriteText(lines, font, brush, x, y, anchor, lineHeight);
			}
		}

		public void DrawString(string text, System.Drawing.Font font, System.Drawing.Brush brush, RectangleF layout) =>
			DrawString(text, font, brush, layout, null);

		public void DrawString(string text, System.Drawing.Font font, System.Drawing.Brush brush, float x, float y) =>
			DrawString(text, font, brush, new RectangleF(x, y, 0, 0), null);

		/// <summary>Text aligned to the point as the format says (Near: the point is the top left).</summary>
		public void DrawString(string text, System.Drawing.Font font, System.Drawing.Brush brush, PointF point, StringFormat format)
		{
			format = format ?? StringFormat.GenericDefault;
			List<string> lines = WrapLines(text, font, float.MaxValue);
			float lineHeight = LineHeight(font);
			float height = lines.Count * lineHeight;
			float y = format.LineAlignment == StringAlignment.Center ? point.Y - height / 2 : format.LineAlignment == StringAlignment.Far ? point.Y - height : point.Y;
			string anchor = format.Alignment == StringAlignment.Center ? "middle" : format.Alignment == StringAlignment.Far ? "end" : "start";
			WriteText(lines, font, brush, point.X, y, anchor, lineHeight);
		}

		public SizeF MeasureString(string text, System.Drawing.Font font) => state.MeasureString(text, font);
		public SizeF MeasureString(string text, System.Drawing.Font font, int width, StringFormat format) => state.MeasureString(text, font, width, format);
		public SizeF MeasureString(string text, System.Drawing.Font font, SizeF layoutArea, StringFormat format) => state.MeasureString(text, font, layoutArea, format);

		private static float Align(StringAlignment alignment, float start, float extent, float size) =>
			alignment == StringAlignment.Center ? start + (extent - size) / 2 : alignment == StringAlignment.Far ? start + extent - size : start;

		/// <summary>The font's em size in diagram units.</summary>
		private float FontSize(System.Drawing.Font font)
		{
			switch (font.Unit)
			{
				case GraphicsUnit.World: return font.Size;
				case GraphicsUnit.Pixel: return font.Size / 96 / unit.Inches;
				default: return font.SizeInPoints / 72 / unit.Inches;
			}
		}

		/// <summary>The family the code asked for, then the one the system gave.</summary>
		private static string FontFamilies(System.Drawing.Font font) =>
			string.IsNullOrEmpty(font.OriginalFontName) || font.OriginalFontName == font.FontFamily.Name ? font.FontFamily.Name :
				font.OriginalFontName + ", " + font.FontFamily.Name;

		private float LineHeight(System.Drawing.Font font) =>
			FontSize(font) * font.FontFamily.GetLineSpacing(font.Style) / font.FontFamily.GetEmHeight(font.Style);

		/// <summary>The text broken into lines at its line breaks and, where too wide, between words.</summary>
		private List<string> WrapLines(string text, System.Drawing.Font font, float width)
		{
			var lines = new List<string>();
			foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
			{
				string line = "";
				foreach (string word in paragraph.Split(' '))
				{
					string next = line.Length == 0 ? word : line + " " + word;
					if (line.Length > 0 && MeasureString(next, font).Width > width)
					{
						lines.Add(line);
						line = word;
					}
					else
					{
						line = next;
					}
				}
				lines.Add(line);
			}
			return lines;
		}

		private void WriteText(List<string> lines, System.Drawing.Font font, System.Drawing.Brush brush, float x, float top, string anchor, float lineHeight)
		{
			float size = FontSize(font);
			float ascent = size * font.FontFamily.GetCellAscent(font.Style) / font.FontFamily.GetEmHeight(font.Style);
			var text = new StringBuilder("<text x=\"" + F(x) + "\" y=\"" + F(top + ascent) + "\" font-family=\"" + Escape(FontFamilies(font)) +
				"\" font-size=\"" + F(size) + "\"" + (font.Bold ? " font-weight=\"bold\"" : "") + (font.Italic ? " font-style=\"italic\"" : "") +
				(font.Underline ? " text-decoration=\"underline\"" : "") + (anchor != "start" ? " text-anchor=\"" + anchor + "\"" : "") +
				" xml:space=\"preserve\"" + Fill(brush, RectangleF.Empty) + TransformAttr() + ">");
			for (int i = 0; i < lines.Count; i++)
				text.Append(i == 0 ? "<tspan>" : "<tspan x=\"" + F(x) + "\" dy=\"" + F(lineHeight) + "\">").Append(Escape(lines[i])).Append("</tspan>");
			text.Append("</text>");
			Emit(text.ToString());
		}

		// --- images ---
		public void DrawImage(System.Drawing.Image image, float x, float y)
		{
			float dpiX = image.HorizontalResolution > 0 ? image.HorizontalResolution : 96;
			float dpiY = image.VerticalResolution > 0 ? image.VerticalResolution : 96;
			DrawImage(image, x, y, image.Width / dpiX / unit.Inches, image.Height / dpiY / unit.Inches);
		}

		public void DrawImage(System.Drawing.Image image, float x, float y, float width, float height) =>
			Element("<image" + RectAttrs(x, y, width, height) + " preserveAspectRatio=\"none\" xlink:href=\"" + ImageHref(image) + "\"");

		public void DrawImage(System.Drawing.Image image, RectangleF r) => DrawImage(image, r.X, r.Y, r.Width, r.Height);

		/// <summary>A PNG data URI of the image, or the name of a PNG file written beside the SVG.</summary>
		private string ImageHref(System.Drawing.Image image)
		{
			using (var stream = new MemoryStream())
			{
				image.Save(stream, ImageFormat.Png);
				if (ExternalImagesBase == null)
					return "data:image/png;base64," + Convert.ToBase64String(stream.ToArray());
				string file = ExternalImagesBase + "_" + (++ids) + ".png";
				File.WriteAllBytes(file, stream.ToArray());
				return Escape(Path.GetFileName(file));
			}
		}

		// --- attributes ---
		private void Element(string open) => Emit(open + TransformAttr() + "/>");

		private void Emit(string element) =>
			Write(clip != null ? "<g clip-path=\"url(#" + clip + ")\">" + element + "</g>" : element);

		private string TransformAttr()
		{
			using (Matrix m = Transform)
			{
				if (m.IsIdentity)
					return "";
				float[] e = m.Elements;
				return " transform=\"matrix(" + string.Join(" ", e.Select(F)) + ")\"";
			}
		}

		private string Stroke(System.Drawing.Pen pen)
		{
			// A pen of width 0 draws one pixel wide on screen: 1/96 inch here.
			float width = pen.Width > 0 ? pen.Width : 1 / 96f / unit.Inches;
			// Only the pen's Color and Width reach the SVG. The pen's Brush, line joins, caps and
			// CompoundArray are not written, though GDI+ draws with all of them.
			string result = " stroke=\"" + Hex(pen.Color) + "\"" + Opacity("stroke-opacity", pen.Color) + " stroke-width=\"" + F(width) + "\"";
			// DashStyle.Custom gives a solid line here because DashPattern is not read, unlike
			// GDI+, which draws that pattern. The other styles scale the GDI+ default dash lengths
			// by the width, e.g. Dash at width 0.5 gives "1.5 0.5".
			if (pen.DashStyle != DashStyle.Solid && pen.DashStyle != DashStyle.Custom)
			{
				float[] pattern = pen.DashStyle == DashStyle.Dash ? new[] { 3f, 1 } : pen.DashStyle == DashStyle.Dot ? new[] { 1f, 1 } :
					pen.DashStyle == DashStyle.DashDot ? new[] { 3f, 1, 1, 1 } : new[] { 3f, 1, 1, 1, 1, 1 };
				result += " stroke-dasharray=\"" + string.Join(" ", pattern.Select(p => F(p * width))) + "\"";
			}
			return result;
		}

		/// <summary>The fill attributes of the brush over the area: a colour, a gradient, or a pattern.</summary>
		private string Fill(System.Drawing.Brush brush, RectangleF area)
		{
			if (brush is System.Drawing.SolidBrush solid)
				return " fill=\"" + Hex(solid.Color) + "\"" + Opacity("fill-opacity", solid.Color);
			string id = "paint" + (++ids);
			// Only the brush's two end colours are written, as two stops with no stop-opacity. Any
			// InterpolationColors or Blend and any colour alpha are lost, while GDI+ draws them.
			if (brush is System.Drawing.Drawing2D.LinearGradientBrush linear)
			{
				RectangleF r = linear.Rectangle;
				Color[] colors = linear.LinearColors;
				using (Matrix m = linear.Transform)
					Write("<linearGradient id=\"" + id + "\" gradientUnits=\"userSpaceOnUse\" x1=\"" + F(r.Left) + "\" y1=\"" + F(r.Top) +
						"\" x2=\"" + F(r.Right) + "\" y2=\"" + F(r.Top) + "\" gradientTransform=\"matrix(" + string.Join(" ", m.Elements.Select(F)) + ")\">" +
						"<stop offset=\"0\" stop-color=\"" + Hex(colors[0]) + "\"/><stop offset=\"1\" stop-color=\"" + Hex(colors[1]) + "\"/></linearGradient>");
				return " fill=\"url(#" + id + ")\"";
			}
			// The brush's WrapMode is not read. The SVG pattern always tiles, so a TextureBrush
			// set to WrapMode.Clamp, which GDI+ paints once, repeats here.
			if (brush is System.Drawing.TextureBrush texture)
			{
				// One image pixel per unit, as GDI+ tiles it in world coordinates.
				System.Drawing.Image image = texture.Image;
				using (Matrix m = texture.Transform)
					Write("<pattern id=\"" + id + "\" patternUnits=\"userSpaceOnUse\" width=\"" + image.Width + "\" height=\"" + image.Height +
						"\" patternTransform=\"matrix(" + string.Join(" ", m.Elements.Select(F)) + ")\"><image width=\"" + image.Width +
						"\" height=\"" + image.Height + "\" xlink:href=\"" + ImageHref(image) + "\"/></pattern>");
				return " fill=\"url(#" + id + ")\"";
			}
			// Any other brush (hatch, path gradient) is painted into a picture of the area at 4 pixels per unit.
			if (area.Width <= 0 || area.Height <= 0)
				return " fill=\"black\"";
			const float scale = 4;
			using (var picture = new Bitmap(Math.Max(1, (int)Math.Ceiling(area.Width * scale)), Math.Max(1, (int)Math.Ceiling(area.Height * scale))))
			{
				using (Graphics g = Graphics.FromImage(picture))
				{
					g.ScaleTransform(scale, scale);
					g.TranslateTransform(-area.X, -area.Y);
					g.FillRectangle(brush, area);
				}
				Write("<pattern id=\"" + id + "\" patternUnits=\"userSpaceOnUse\" x=\"" + F(area.X) + "\" y=\"" + F(area.Y) + "\" width=\"" + F(area.Width) +
					"\" height=\"" + F(area.Height) + "\"><image width=\"" + F(area.Width) + "\" height=\"" + F(area.Height) +
					"\" preserveAspectRatio=\"none\" xlink:href=\"" + ImageHref(picture) + "\"/></pattern>");
			}
			return " fill=\"url(#" + id + ")\"";
		}

		private static string PathData(GraphicsPath path)
		{
			if (path.PointCount == 0)
				return "";
			PointF[] points = path.PathPoints;
			byte[] types = path.PathTypes;
			var d = new StringBuilder();
			for (int i = 0; i < points.Length; i++)
			{
				int type = types[i] & 7;
				if (type == 0)
					d.Append("M").Append(F(points[i].X)).Append(' ').Append(F(points[i].Y)).Append(' ');
				else if (type == 3 && i + 2 < points.Length)
				{
					d.Append("C");
					for (int k = 0; k < 3; k++)
						d.Append(F(points[i + k].X)).Append(' ').Append(F(points[i + k].Y)).Append(' ');
					i += 2;
				}
				else
					d.Append("L").Append(F(points[i].X)).Append(' ').Append(F(points[i].Y)).Append(' ');
				if ((types[i] & 0x80) != 0)
					d.Append("Z ");
			}
			return d.ToString().TrimEnd();
		}

		private static GraphicsPath Rect(RectangleF rect)
		{
			var path = new GraphicsPath();
			path.AddRectangle(rect);
			return path;
		}

		private static RectangleF BoundsOf(PointF[] points)
		{
			if (points.Length == 0)
				return RectangleF.Empty;
			float left = points.Min(p => p.X), top = points.Min(p => p.Y);
			return RectangleF.FromLTRB(left, top, points.Max(p => p.X), points.Max(p => p.Y));
		}

		private static string RectAttrs(float x, float y, float width, float height) =>
			" x=\"" + F(Math.Min(x, x + width)) + "\" y=\"" + F(Math.Min(y, y + height)) + "\" width=\"" + F(Math.Abs(width)) + "\" height=\"" + F(Math.Abs(height)) + "\"";

		private static string EllipseAttrs(float x, float y, float width, float height) =>
			" cx=\"" + F(x + width / 2) + "\" cy=\"" + F(y + height / 2) + "\" rx=\"" + F(Math.Abs(width / 2)) + "\" ry=\"" + F(Math.Abs(height / 2)) + "\"";

		private static string Points(PointF[] points) => string.Join(" ", points.Select(p => F(p.X) + "," + F(p.Y)));

		private static string Hex(Color c) => "#" + c.R.ToString("x2") + c.G.ToString("x2") + c.B.ToString("x2");

		private static string Opacity(string name, Color c) => c.A < 255 ? " " + name + "=\"" + F(c.A / 255f) + "\"" : "";

		internal static string F(float value) => value.ToString("0.###", CultureInfo.InvariantCulture);

		internal static string Escape(string text) =>
			text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");

		public void Dispose()
		{
			measure.Dispose();
			bitmap.Dispose();
		}
	}
}
