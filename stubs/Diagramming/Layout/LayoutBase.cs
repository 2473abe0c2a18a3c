// Stand-in for the diagram library's layout base class and the graph its layouts work on, written from
// the parts' calls: a layout takes the visible nodes and the links between them, moves the nodes and lays
// the links straight between them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace MindFusion.Diagramming.Layout
{
	/// <summary>The base of layouts that can stand in for each other, e.g. as the parts of a composite layout.</summary>
	public abstract class LayoutBase
	{
		/// <summary>Arranges the visible nodes of the diagram, near its top left corner.</summary>
		public virtual bool Arrange(Diagram diagram)
		{
			LayoutGraph graph = LayoutGraph.FromDiagram(diagram);
			if (graph.Nodes.Count == 0)
				return false;
			Arrange(graph);
			graph.Apply(diagram);
			return true;
		}

		/// <summary>Moves the rectangles of the graph's nodes; where the result lies does not matter.</summary>
		internal abstract void Arrange(LayoutGraph graph);
	}

	/// <summary>Nodes as rectangles and the links between them, weighted by how many there are.</summary>
	internal class LayoutGraph
	{
		internal class Node
		{
			public RectangleF Bounds;
			public DiagramNode Item;

			public PointF Center => new PointF(Bounds.X + Bounds.Width / 2, Bounds.Y + Bounds.Height / 2);

			/// <summary>Half the diagonal: the disc around the centre that holds the whole rectangle.</summary>
			public float Radius => (float)Math.Sqrt(Bounds.Width * Bounds.Width + Bounds.Height * Bounds.Height) / 2;

			public void MoveTo(PointF center)
			{
				Bounds.Location = new PointF(center.X - Bounds.Width / 2, center.Y - Bounds.Height / 2);
			}
		}

		internal class Edge
		{
			public Node A, B;
			public double Weight = 1;
		}

		public readonly List<Node> Nodes = new List<Node>();
		public readonly List<Edge> Edges = new List<Edge>();

		public IEnumerable<Node> Neighbours(Node node) =>
			Edges.Where(e => e.A == node || e.B == node).Select(e => e.A == node ? e.B : e.A);

		public static LayoutGraph FromDiagram(Diagram diagram)
		{
			var graph = new LayoutGraph();
			var map = new Dictionary<DiagramNode, Node>();
			foreach (DiagramNode item in diagram.Nodes)
				if (item.Visible)
					graph.Nodes.Add(map[item] = new Node { Bounds = item.Bounds, Item = item });
			foreach (DiagramLink link in diagram.Links)
				if (link.Origin != null && link.Destination != null && link.Origin != link.Destination &&
					map.ContainsKey(link.Origin) && map.ContainsKey(link.Destination))
					graph.Edges.Add(new Edge { A = map[link.Origin], B = map[link.Destination] });
			return graph;
		}

		/// <summary>The graph of the given nodes (the same node objects) and the edges among them.</summary>
		public LayoutGraph Subgraph(ICollection<Node> nodes)
		{
			var graph = new LayoutGraph();
			graph.Nodes.AddRange(nodes);
			graph.Edges.AddRange(Edges.Where(e => nodes.Contains(e.A) && nodes.Contains(e.B)));
			return graph;
		}

		/// <summary>The groups of nodes that edges join.</summary>
		public List<List<Node>> Components()
		{
			var result = new List<List<Node>>();
			var seen = new HashSet<Node>();
			foreach (Node start in Nodes)
			{
				if (!seen.Add(start))
					continue;
				var component = new List<Node>();
				var stack = new Stack<Node>();
				stack.Push(start);
				while (stack.Count > 0)
				{
					Node node = stack.Pop();
					component.Add(node);
					foreach (Node next in Neighbours(node))
						if (seen.Add(next))
							stack.Push(next);
				}
				result.Add(component);
			}
			return result;
		}

		public RectangleF GetBounds()
		{
			RectangleF result = Nodes[0].Bounds;
			foreach (Node node in Nodes)
				result = RectangleF.Union(result, node.Bounds);
			return result;
		}

		public void Offset(float dx, float dy)
		{
			foreach (Node node in Nodes)
				node.Bounds.Offset(dx, dy);
		}

		/// <summary>Moves the diagram's nodes to the arranged places next to the diagram's top left corner,
		/// lays their links straight and grows the diagram's bounds where the nodes reach beyond them.</summary>
		public void Apply(Diagram diagram)
		{
			RectangleF extent = GetBounds();
			Offset(diagram.Bounds.X + 5 - extent.X, diagram.Bounds.Y + 5 - extent.Y);
			RectangleF bounds = diagram.Bounds;
			var items = new HashSet<DiagramNode>(Nodes.Select(n => n.Item));
			foreach (Node node in Nodes)
			{
				node.Item.SetBounds(node.Bounds, false, true);
				bounds = RectangleF.Union(bounds, node.Bounds);
			}
			foreach (DiagramLink link in diagram.Links)
				if (items.Contains(link.Origin) || items.Contains(link.Destination))
					link.UpdateFromNodes();
			diagram.Bounds = bounds;
			diagram.Invalidate();
		}
	}
}
