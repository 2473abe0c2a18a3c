// Stand-in for the diagram library's alignment grid, written from part 009's calls (and part 024's
// grid size): the grid is painted over the background when shown.
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		public bool ShowGrid { get; set; }

		/// <summary>The grid's spacing in the diagram's unit.</summary>
		public float GridSizeX { get; set; } = 4;
		public float GridSizeY { get; set; } = 4;

		/// <summary>Draws the grid lines across the diagram's bounds.</summary>
		private void DrawGrid(IGraphics graphics)
		{
			if (!ShowGrid || GridSizeX <= 0 || GridSizeY <= 0)
				return;
			RectangleF b = Bounds;
			using (var pen = new System.Drawing.Pen(Color.FromArgb(226, 230, 236), 0))
			{
				for (float x = b.Left + GridSizeX; x < b.Right; x += GridSizeX)
					graphics.DrawLine(pen, x, b.Top, x, b.Bottom);
				for (float y = b.Top + GridSizeY; y < b.Bottom; y += GridSizeY)
					graphics.DrawLine(pen, b.Left, y, b.Right, y);
			}
		}
	}
}
