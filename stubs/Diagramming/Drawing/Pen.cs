// Stand-in for the drawing library's pen, written from the parts' calls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace MindFusion.Drawing
{
	/// <summary>A pen in diagram units; width 0 draws one pixel wide.</summary>
	public class Pen
	{
		public Pen() : this(Color.Black, 0) { }
		public Pen(Color color) : this(color, 0) { }

		public Pen(Color color, float width)
		{
			Color = color;
			Width = width;
			DashStyle = DashStyle.Solid;
		}

		/// <summary>Parses the designer form "width/#AARRGGBB/dash/…"; only width, colour and dash are read.</summary>
		public Pen(string text) : this()
		{
			string[] fields = text.Split('/');
			if (fields.Length > 0 && fields[0].Length > 0)
				Width = float.Parse(fields[0], CultureInfo.InvariantCulture);
			if (fields.Length > 1 && fields[1].Length > 0)
				Color = Brush.ParseColor(fields[1]);
			if (fields.Length > 2 && fields[2].Length > 0)
				DashStyle = (DashStyle)int.Parse(fields[2], CultureInfo.InvariantCulture);
		}

		public Color Color { get; set; }
		public float Width { get; set; }
		public DashStyle DashStyle { get; set; }
		public PenAlignment Alignment { get; set; } = PenAlignment.Center;

		/// <summary>Bands across the pen's width (0 to 1) drawn as parallel lines, e.g. {0, .2, .8, 1} for a double line.</summary>
		public float[] CompoundArray { get; set; }

		public System.Drawing.Pen CreateGdiPen()
		{
			var pen = new System.Drawing.Pen(Color, Width) { DashStyle = DashStyle };
			if (CompoundArray != null && CompoundArray.Length >= 2 && CompoundArray.Length % 2 == 0)
				pen.CompoundArray = CompoundArray;
			return pen;
		}

		public System.Drawing.Pen CreateGdiPen(IGraphics graphics)
		{
			return CreateGdiPen();
		}
	}
}
