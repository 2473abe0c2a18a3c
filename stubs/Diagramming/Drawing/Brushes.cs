// Stand-in for the drawing library's brushes, written from the parts' calls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace MindFusion.Drawing
{
	/// <summary>A brush that makes a GDI+ brush for the area it fills.</summary>
	public abstract class Brush
	{
		public abstract System.Drawing.Brush CreateGdiBrush(RectangleF bounds);

		/// <summary>The colour that stands for the brush where one colour is needed.</summary>
		public abstract Color MainColor { get; }

		/// <summary>Parses "#AARRGGBB" or "#RRGGBB".</summary>
		internal static Color ParseColor(string text)
		{
			text = text.Trim().TrimStart('#');
			uint value = uint.Parse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			if (text.Length <= 6)
				value |= 0xFF000000;
			return Color.FromArgb(unchecked((int)value));
		}
	}

	public class SolidBrush : Brush
	{
		public SolidBrush() : this(Color.Black) { }
		public SolidBrush(Color color) { Color = color; }
		public SolidBrush(string color) { Color = ParseColor(color); }

		public Color Color { get; set; }
		public override Color MainColor => Color;

		public override System.Drawing.Brush CreateGdiBrush(RectangleF bounds)
		{
			return new System.Drawing.SolidBrush(Color);
		}
	}

	public partial class LinearGradientBrush : Brush
	{
		private ColorBlend interpolationColors;

		public LinearGradientBrush(Color color1, Color color2) : this(color1, color2, 0) { }

		public LinearGradientBrush(Color color1, Color color2, float angle)
		{
			StartColor = color1;
			EndColor = color2;
			Angle = angle;
		}

		/// <summary>Parses the designer form "angle;#color1;#color2;…"; the rest is ignored.</summary>
		public LinearGradientBrush(string text)
		{
			string[] fields = text.Split(';');
			Angle = float.Parse(fields[0], CultureInfo.InvariantCulture);
			StartColor = ParseColor(fields[1]);
			EndColor = ParseColor(fields[2]);
		}

		public Color StartColor { get; set; }
		public Color EndColor { get; set; }
		public float Angle { get; set; }
		public override Color MainColor => StartColor;

		/// <summary>The blend of more than two colours; filled by the callers through this getter.</summary>
		public ColorBlend InterpolationColors
		{
			get { return interpolationColors ?? (interpolationColors = new ColorBlend()); }
			set { interpolationColors = value; }
		}

		public override System.Drawing.Brush CreateGdiBrush(RectangleF bounds)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
				bounds = new RectangleF(bounds.X, bounds.Y, Math.Max(bounds.Width, 1), Math.Max(bounds.Height, 1));
			var brush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, StartColor, EndColor, Angle);
			if (interpolationColors != null && interpolationColors.Colors.Length >= 2 &&
				interpolationColors.Colors.Length == interpolationColors.Positions.Length)
				brush.InterpolationColors = interpolationColors;
			return brush;
		}
	}
}
