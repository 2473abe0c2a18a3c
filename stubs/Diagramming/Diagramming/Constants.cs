// Stand-in for the diagram library's Constants helper, written from the parts' calls.
namespace MindFusion.Diagramming
{
	/// <summary>Unit helpers.</summary>
	public static class Constants
	{
		/// <summary>One screen pixel (at 96 dpi, the resolution of new bitmaps) in the given unit.</summary>
		public static float GetPixel(MeasureUnit unit)
		{
			return 1 / unit.PixelsPerUnit(96);
		}
	}
}
