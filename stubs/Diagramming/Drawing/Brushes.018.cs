// Stand-in for the drawing library's hatch and texture brushes, written from part 018's calls.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MindFusion.Drawing
{
	/// <summary>A two-colour hatch pattern.</summary>
	public partial class HatchBrush : Brush
	{
		public HatchBrush(HatchStyle hatchStyle, Color foreColor, Color backColor)
		{
			HatchStyle = hatchStyle;
			ForegroundColor = foreColor;
			BackgroundColor = backColor;
		}

		public HatchStyle HatchStyle { get; set; }
		public Color ForegroundColor { get; set; }
		public Color BackgroundColor { get; set; }
		public override Color MainColor => BackgroundColor;

		public override System.Drawing.Brush CreateGdiBrush(RectangleF bounds)
		{
			return new System.Drawing.Drawing2D.HatchBrush(HatchStyle, ForegroundColor, BackgroundColor);
		}
	}

	/// <summary>An image repeated over the area, one image pixel per diagram unit.</summary>
	public class TextureBrush : Brush
	{
		public TextureBrush(Image image)
		{
			Image = image;
		}

		public Image Image { get; set; }
		public WrapMode WrapMode { get; set; } = WrapMode.Tile;
		public override Color MainColor => Color.White;

		public override System.Drawing.Brush CreateGdiBrush(RectangleF bounds)
		{
			if (Image == null)
				return new System.Drawing.SolidBrush(MainColor);
			var brush = new System.Drawing.TextureBrush(Image, WrapMode);
			brush.TranslateTransform(bounds.X, bounds.Y);
			return brush;
		}
	}
}
