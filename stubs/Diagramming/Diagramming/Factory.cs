// Stand-in for the diagram library's item factory, written from the parts' calls.
using System.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>Creates items and adds them to the diagram.</summary>
	public partial class Factory
	{
		private readonly Diagram diagram;

		internal Factory(Diagram diagram)
		{
			this.diagram = diagram;
		}

		public ShapeNode CreateShapeNode(RectangleF bounds)
		{
			return Add(new ShapeNode(diagram), bounds);
		}

		/// <summary>Gives the new node its bounds and adds it to the diagram.</summary>
		private T Add<T>(T node, RectangleF bounds) where T : DiagramNode
		{
			node.Bounds = bounds;
			diagram.Nodes.Add(node);
			return node;
		}

		public ShapeNode CreateShapeNode(float x, float y, float width, float height)
		{
			return CreateShapeNode(new RectangleF(x, y, width, height));
		}

		public ShapeNode CreateShapeNode(PointF location, SizeF size)
		{
			return CreateShapeNode(new RectangleF(location, size));
		}

		public DiagramLink CreateDiagramLink(DiagramNode origin, DiagramNode destination)
		{
			var link = new DiagramLink(diagram, origin, destination);
			diagram.Links.Add(link);
			return link;
		}

		public DiagramLink CreateDiagramLink(PointF start, PointF end)
		{
			var link = new DiagramLink(diagram, start, end);
			diagram.Links.Add(link);
			return link;
		}
	}
}
