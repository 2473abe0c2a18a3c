// Stand-in for the diagram library's measure unit, written from the parts' calls.
using System.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>The unit of a diagram's coordinates.</summary>
	public sealed class MeasureUnit
	{
		public static readonly MeasureUnit Pixel = new MeasureUnit(GraphicsUnit.Pixel, 1f / 96);
		public static readonly MeasureUnit Point = new MeasureUnit(GraphicsUnit.Point, 1f / 72);
		public static readonly MeasureUnit Inch = new MeasureUnit(GraphicsUnit.Inch, 1f);
		public static readonly MeasureUnit Millimeter = new MeasureUnit(GraphicsUnit.Millimeter, 1f / 25.4f);
		public static readonly MeasureUnit Document = new MeasureUnit(GraphicsUnit.Document, 1f / 300);

		private MeasureUnit(GraphicsUnit unit, float inches)
		{
			GraphicsUnit = unit;
			Inches = inches;
		}

		public GraphicsUnit GraphicsUnit { get; }

		/// <summary>How many inches one unit is.</summary>
		public float Inches { get; }

		/// <summary>How many screen pixels one unit is at the given resolution.</summary>
		public float PixelsPerUnit(float dpi) => Inches * dpi;
	}
}
