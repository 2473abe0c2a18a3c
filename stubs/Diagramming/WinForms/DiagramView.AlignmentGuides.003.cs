// Stand-in piece of the diagram library's view written for part 003: while a node is moved, lines in the
// diagram's AlignmentGuidePen show where its edges or centre line up (within a pixel or two) with
// another node's.
using System;
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		private void DrawAlignmentGuides(IGraphics graphics, DiagramNode moved)
		{
			if (diagram.AlignmentGuidePen == null || moved == null)
				return;
			float tolerance = 1.5f / Scale;
			RectangleF a = moved.Bounds;
			using (System.Drawing.Pen pen = diagram.AlignmentGuidePen.CreateGdiPen(graphics))
				foreach (DiagramNode other in diagram.Nodes)
				{
					RectangleF b = other.Bounds;
					if (other == moved)
						continue;
					foreach (float x in new[] { a.Left, a.X + a.Width / 2, a.Right })
						foreach (float x2 in new[] { b.Left, b.X + b.Width / 2, b.Right })
							if (Math.Abs(x - x2) <= tolerance)
								graphics.DrawLine(pen, x2, Math.Min(a.Top, b.Top), x2, Math.Max(a.Bottom, b.Bottom));
					foreach (float y in new[] { a.Top, a.Y + a.Height / 2, a.Bottom })
						foreach (float y2 in new[] { b.Top, b.Y + b.Height / 2, b.Bottom })
							if (Math.Abs(y - y2) <= tolerance)
								graphics.DrawLine(pen, Math.Min(a.Left, b.Left), y2, Math.Max(a.Right, b.Right), y2);
				}
		}
	}
}
