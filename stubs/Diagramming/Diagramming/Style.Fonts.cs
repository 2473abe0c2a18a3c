// Stand-in for the diagram library's style fonts, written from the parts' calls: the font family,
// size and style a style gives the text of its items.
using System.Collections.Generic;
using System.Drawing;

namespace MindFusion.Diagramming
{
	public partial class Style
	{
		public FontStyle? FontStyle { get; set; }
	}

	public partial class Diagram
	{
		private readonly Dictionary<string, Font> styleFonts = new Dictionary<string, Font>();

		/// <summary>The font the item's styles make of the diagram font, or null when they set none of it; a style's size is in its
		/// font unit (points where none is set).</summary>
		internal Font StyleFont(DiagramItem item)
		{
			string family = StyleValue(item, s => s.FontFamily);
			object size = StyleValue(item, s => (object)s.FontSize);
			object style = StyleValue(item, s => (object)s.FontStyle);
			object unit = StyleValue(item, s => (object)s.FontUnit);
			if (family == null && size == null && style == null)
				return null;
			Font font = Font ?? SystemFonts.DefaultFont;
			family = family ?? font.FontFamily.Name;
			float emSize = size != null ? (float)size : font.SizeInPoints;
			var fontUnit = size != null && unit != null ? (GraphicsUnit)unit : GraphicsUnit.Point;
			var fontStyle = style != null ? (FontStyle)style : font.Style;
			string key = family + "/" + emSize + "/" + fontStyle + "/" + fontUnit;
			Font result;
			if (!styleFonts.TryGetValue(key, out result))
				styleFonts[key] = result = new Font(family, emSize, fontStyle, fontUnit);
			return result;
		}
	}
}
