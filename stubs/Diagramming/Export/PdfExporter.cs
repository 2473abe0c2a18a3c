// Stand-in for the diagram library's PDF exporter, written from part 018's calls. The PDF file itself is
// written by PDFsharp: the diagram is drawn into a bitmap (the background drawing included) and that
// bitmap fills one page the size of the diagram.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace MindFusion.Diagramming.Export
{
	public class PdfExporter
	{
		/// <summary>The resolution of the diagram's picture on the page.</summary>
		public float Resolution { get; set; } = 200;

		/// <summary>Writes a one-page PDF of the whole diagram (its Bounds).</summary>
		public void Export(Diagram diagram, string fileName)
		{
			RectangleF bounds = diagram.Bounds;
			float points = diagram.MeasureUnit.Inches * 72;
			var document = new PdfDocument();
			PdfPage page = document.AddPage();
			page.Width = XUnit.FromPoint(bounds.Width * points);
			page.Height = XUnit.FromPoint(bounds.Height * points);
			using (Bitmap bitmap = diagram.RenderImage(Resolution))
			using (var stream = new MemoryStream())
			{
				bitmap.Save(stream, ImageFormat.Png);
				stream.Position = 0;
				using (XGraphics gfx = XGraphics.FromPdfPage(page))
				using (XImage image = XImage.FromStream(stream))
					gfx.DrawImage(image, 0, 0, bounds.Width * points, bounds.Height * points);
			}
			document.Save(fileName);
		}
	}
}
