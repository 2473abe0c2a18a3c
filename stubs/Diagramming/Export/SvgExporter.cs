// Stand-in for the diagram library's SVG exporter, written from part 018's calls: the diagram is drawn as
// in a view, through an IGraphics that writes SVG elements; each item's drawing is one group.
using System.Drawing;
using System.IO;
using System.Text;

namespace MindFusion.Diagramming.Export
{
	public class SvgExporter
	{
		/// <summary>True writes images to PNG files beside the SVG; false embeds them as data URIs.</summary>
		public bool ExternalImages { get; set; }

		/// <summary>Writes an SVG of the whole diagram (its Bounds), the background drawing included.</summary>
		public void Export(Diagram diagram, string fileName)
		{
			RectangleF b = diagram.Bounds;
			float mm = diagram.MeasureUnit.Inches * 25.4f;
			using (var svg = new SvgGraphics(diagram.MeasureUnit))
			{
				if (ExternalImages)
					svg.ExternalImagesBase = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(fileName)), Path.GetFileNameWithoutExtension(fileName));
				svg.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
				svg.Write("<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" version=\"1.1\" width=\"" +
					SvgGraphics.F(b.Width * mm) + "mm\" height=\"" + SvgGraphics.F(b.Height * mm) + "mm\" viewBox=\"" +
					SvgGraphics.F(b.X) + " " + SvgGraphics.F(b.Y) + " " + SvgGraphics.F(b.Width) + " " + SvgGraphics.F(b.Height) + "\">");
				diagram.Draw(svg, new RenderOptions(), b);
				svg.Write("</svg>");
				File.WriteAllText(fileName, svg.Text, new UTF8Encoding(false));
			}
		}
	}
}
