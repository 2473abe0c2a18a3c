// Stand-in for members of the diagram library's Diagram that part 022 calls and no other area holds:
// the changed-flag and the node hit test with a tolerance.
using System.Drawing;

namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		/// <summary>Whether the diagram changed since the application last cleared the flag; the
		/// stand-in leaves setting it to the application.</summary>
		public bool Dirty { get; set; }

		/// <summary>The topmost node under the point or within the distance of its bounds, or null.</summary>
		public DiagramNode GetNodeAt(PointF point, float distance)
		{
			for (int i = Nodes.Count - 1; i >= 0; i--)
			{
				DiagramNode node = Nodes[i];
				if (node.Visible && (node.HitTest(point) || RectangleF.Inflate(node.Bounds, distance, distance).Contains(point)))
					return node;
			}
			return null;
		}
	}
}
