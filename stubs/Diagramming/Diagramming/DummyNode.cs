// Stand-in for the diagram library's DummyNode, written from the parts' calls: the invisible end of a
// link released away from any node.
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>A point-sized node that is not part of the diagram's nodes; an unconnected link ends on it.</summary>
	public class DummyNode : DiagramNode
	{
		public DummyNode(Diagram parent) : base(parent)
		{
			Visible = false;
			Obstacle = false;
		}

		internal DummyNode(Diagram parent, PointF point) : this(parent)
		{
			Bounds = new RectangleF(point, SizeF.Empty);
		}

		public override PointF GetIntersection(PointF outside) => GetCenter();

		public override bool HitTest(PointF point) => false;
	}
}

namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		/// <summary>Whether a link drawn to empty space is kept, ending on a DummyNode.</summary>
		public bool AllowUnconnectedLinks { get; set; }
	}
}
