// Stand-in for the drawing library's path gradient brush, written from part 027's calls; the designer
// string "#AARRGGBB;#AARRGGBB;..." is read for its two colours.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace MindFusion.Drawing
{
	/// <summary>A gradient from the centre colour in the middle of the area to the surround colour at its edges.</summary>
	public class PathGradientBrush : Brush
	{
		public PathGradientBrush(Color centerColor, Color surroundColor)
		{
			CenterColor = centerColor;
			SurroundColor = surroundColor;
		}

		public PathGradientBrush(string spec)
		{
			string[] fields = spec.Split(';');
			CenterColor = ParseColor(fields[0]);
			SurroundColor = ParseColor(fields[1]);
		}

		public Color CenterColor { get; set; }
		public Color SurroundColor { get; set; }
		public override Color MainColor => CenterColor;

		public override System.Drawing.Brush CreateGdiBrush(RectangleF bounds)
		{
			if (CenterColor == SurroundColor || bounds.Width <= 0 || bounds.Height <= 0)
				return new System.Drawing.SolidBrush(CenterColor);
			using (var path = new GraphicsPath())
			{
				path.AddRectangle(bounds);
				return new System.Drawing.Drawing2D.PathGradientBrush(path)
					{ CenterColor = CenterColor, SurroundColors = new[] { SurroundColor } };
			}
		}
	}
}
