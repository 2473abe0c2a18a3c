// Stand-in for the drawing library's hatch brush: the designer's string form, written from part 024's calls.
using System.Drawing.Drawing2D;

namespace MindFusion.Drawing
{
	public partial class HatchBrush
	{
		/// <summary>Parses "style;#foreColor;#backColor", the style being the number of a HatchStyle.</summary>
		public HatchBrush(string text)
		{
			string[] fields = text.Split(';');
			HatchStyle = (HatchStyle)int.Parse(fields[0], System.Globalization.CultureInfo.InvariantCulture);
			ForegroundColor = ParseColor(fields[1]);
			BackgroundColor = ParseColor(fields[2]);
		}
	}
}
