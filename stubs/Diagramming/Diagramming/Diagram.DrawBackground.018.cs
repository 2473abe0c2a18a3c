// Stand-in for the diagram library's DrawBackground event, written from part 018's calls (the same as
// the one the part 002 helper writes in Diagram.Interaction.cs; keep one when joining).
using System;
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		/// <summary>Raised on every paint and export after the background brush, under the items.</summary>
		public event EventHandler<DiagramEventArgs> DrawBackground;

		partial void DrawBackgroundOverlay(IGraphics graphics, RectangleF clip)
		{
			DrawBackground?.Invoke(this, new DiagramEventArgs(graphics, clip));
		}
	}
}
