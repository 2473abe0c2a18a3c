// Stand-in for the diagram library's Diagram: fitting the bounds to the items, written from the parts' calls.
using System.Drawing;

namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		/// <summary>Sets the bounds to the extent of the items (only the visible ones when asked) plus the margin.</summary>
		public bool ResizeToFitItems(float margin, bool onlyVisible)
		{
			RectangleF rect = GetContentBounds(false, onlyVisible);
			if (rect.IsEmpty)
				return false;
			rect.Inflate(margin, margin);
			Bounds = rect;
			Invalidate();
			return true;
		}
	}
}
