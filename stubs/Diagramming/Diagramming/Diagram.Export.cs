// Stand-in for the diagram library's image export of a diagram, written from part 018's calls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		/// <summary>A new bitmap of the whole diagram (its Bounds) at screen resolution.</summary>
		public Image CreateImage()
		{
			return RenderImage(96);
		}

		/// <summary>Draws the diagram's Bounds into a new bitmap of the given resolution, as a view zoomed to that resolution paints it.</summary>
		internal Bitmap RenderImage(float dpi)
		{
			float ppu = MeasureUnit.PixelsPerUnit(dpi);
			var bitmap = new Bitmap(Math.Max(1, (int)Math.Ceiling(Bounds.Width * ppu)), Math.Max(1, (int)Math.Ceiling(Bounds.Height * ppu)));
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
				// Drawn at screen resolution and scaled like a zoomed view (libgdiplus sizes text for 96 dpi).
				g.PageUnit = MeasureUnit.GraphicsUnit;
				g.PageScale = dpi / 96;
				var m = new Matrix();
				m.Translate(-Bounds.X, -Bounds.Y);
				g.Transform = m;
				Draw(new GdiGraphics(g), new RenderOptions(), Bounds);
			}
			bitmap.SetResolution(dpi, dpi);
			return bitmap;
		}
	}
}
