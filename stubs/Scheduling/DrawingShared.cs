// Stand-in for the drawing library's Brush and LinearGradientBrush, written from part 026's calls
// (a style's brush made from two colours and an angle). Kept apart so that it can be joined with
// the other stand-ins' drawing types.
using System.Drawing;

namespace MindFusion.Drawing
{
	/// <summary>A fill that can be turned into a GDI+ brush for a given area.</summary>
	public abstract class Brush
	{
		public abstract System.Drawing.Brush CreateGdiBrush(RectangleF bounds);
	}

	/// <summary>A two-colour linear gradient; the angle is in degrees, 90 running top to bottom.</summary>
	public class LinearGradientBrush : Brush
	{
		private readonly Color color1;
		private readonly Color color2;
		private readonly float angle;

		public LinearGradientBrush(Color color1, Color color2, float angle)
		{
			this.color1 = color1;
			this.color2 = color2;
			this.angle = angle;
		}

		public override System.Drawing.Brush CreateGdiBrush(RectangleF bounds)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return new SolidBrush(color1);
			return new System.Drawing.Drawing2D.LinearGradientBrush(bounds, color1, color2, angle);
		}
	}
}
