// Stand-in for the diagram library's circular layout, written from the parts' calls: the nodes are put
// on a circle, neighbours next to each other, each taking an arc by its size.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace MindFusion.Diagramming.Layout
{
	public class CircularLayout : LayoutBase
	{
		/// <summary>The circle's radius; 0 makes it just large enough for the nodes.</summary>
		public float Radius { get; set; }

		/// <summary>Whether each connected part of the graph gets its own circle (placed in a row).</summary>
		public bool SplitGraph { get; set; }

		internal override void Arrange(LayoutGraph graph)
		{
			if (!SplitGraph)
			{
				PlaceOnCircle(graph, graph.Nodes);
				return;
			}
			float x = 0;
			foreach (List<LayoutGraph.Node> component in graph.Components())
			{
				LayoutGraph part = graph.Subgraph(component);
				PlaceOnCircle(part, component);
				RectangleF bounds = part.GetBounds();
				part.Offset(x - bounds.X, -bounds.Y);
				x += bounds.Width + component.Max(n => n.Bounds.Width);
			}
		}

		/// <summary>Spaces the nodes along the circle in the order of a depth-first walk of the graph.</summary>
		private void PlaceOnCircle(LayoutGraph graph, List<LayoutGraph.Node> nodes)
		{
			var order = new List<LayoutGraph.Node>();
			var seen = new HashSet<LayoutGraph.Node>();
			foreach (LayoutGraph.Node start in nodes)
			{
				var stack = new Stack<LayoutGraph.Node>();
				stack.Push(start);
				while (stack.Count > 0)
				{
					LayoutGraph.Node node = stack.Pop();
					if (!seen.Add(node))
						continue;
					order.Add(node);
					foreach (LayoutGraph.Node next in graph.Neighbours(node).Reverse())
						if (!seen.Contains(next))
							stack.Push(next);
				}
			}

			// Each node takes an arc of its larger side and half as much again for the gap.
			float[] arcs = order.Select(n => Math.Max(n.Bounds.Width, n.Bounds.Height) * 1.5f).ToArray();
			float total = arcs.Sum();
			double radius = Radius > 0 ? Radius : Math.Max(total / (2 * Math.PI), arcs.Max() / 2);
			if (order.Count == 1)
				radius = 0;
			float done = 0;
			for (int i = 0; i < order.Count; i++)
			{
				double angle = 2 * Math.PI * (done + arcs[i] / 2) / total - Math.PI / 2;
				order[i].MoveTo(new PointF((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle))));
				done += arcs[i];
			}
		}
	}
}
