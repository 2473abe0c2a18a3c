// Stand-in for the diagram library's link appearance, written from the parts' calls: the brush of a
// link, its own or from its style or theme, fills its arrowheads.
using System.Drawing;

namespace MindFusion.Diagramming
{
	public partial class DiagramLink
	{
		/// <summary>The arrowhead fill: the link's brush, else its styles' brush, else the pen colour.</summary>
		private System.Drawing.Brush HeadFill(RectangleF bounds, Color penColor)
		{
			MindFusion.Drawing.Brush brush = Brush ?? Parent?.StyleValue(this, s => s.Brush);
			return brush != null ? brush.CreateGdiBrush(bounds) : new System.Drawing.SolidBrush(penColor);
		}
	}
}
