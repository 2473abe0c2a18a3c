// Stand-in for the diagram library's composite layout, written from the parts' calls: the graph is split
// into communities, each is arranged by the subgraph layout, the master layout places the communities
// (each as one round node with a node per linked pair) and the subgraphs are moved (and turned) there.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MindFusion.Layout;

namespace MindFusion.Diagramming.Layout
{
	public class CompositeLayout : LayoutBase
	{
		/// <summary>Whether each subgraph is turned so that its links to the others are short.</summary>
		public bool RotateSubgraphs { get; set; }
		public PartitionMethod PartitionMethod { get; set; } = PartitionMethod.Louvain;
		public LayoutBase SubgraphLayout { get; set; } = new CircularLayout();
		public LayoutBase MasterLayout { get; set; } = new AnnealLayout();

		internal override void Arrange(LayoutGraph graph)
		{
			// Communities.
			var index = new Dictionary<LayoutGraph.Node, int>();
			foreach (LayoutGraph.Node node in graph.Nodes)
				index[node] = index.Count;
			int[] community = Partition.Louvain(graph.Nodes.Count,
				graph.Edges.Select(e => new KeyValuePair<int, int>(index[e.A], index[e.B])));
			List<List<LayoutGraph.Node>> groups = graph.Nodes.GroupBy(n => community[index[n]]).Select(g => g.ToList()).ToList();
			int[] groupOf = new int[graph.Nodes.Count];
			for (int g = 0; g < groups.Count; g++)
				foreach (LayoutGraph.Node node in groups[g])
					groupOf[index[node]] = g;

			// Each community arranged on its own; it stands in the master graph as the disc holding it.
			var master = new LayoutGraph();
			var parts = new List<LayoutGraph>();
			foreach (List<LayoutGraph.Node> group in groups)
			{
				LayoutGraph part = graph.Subgraph(group);
				SubgraphLayout.Arrange(part);
				parts.Add(part);
				PointF centre = Centre(part);
				float radius = part.Nodes.Max(n => Distance(n.Center, centre) + n.Radius);
				master.Nodes.Add(new LayoutGraph.Node { Bounds = new RectangleF(centre.X - radius, centre.Y - radius, 2 * radius, 2 * radius) });
			}
			var between = new List<LayoutGraph.Edge>();
			foreach (LayoutGraph.Edge edge in graph.Edges)
			{
				int a = groupOf[index[edge.A]], b = groupOf[index[edge.B]];
				if (a == b)
					continue;
				between.Add(edge);
				LayoutGraph.Edge joined = master.Edges.FirstOrDefault(e =>
					(e.A == master.Nodes[a] && e.B == master.Nodes[b]) || (e.A == master.Nodes[b] && e.B == master.Nodes[a]));
				if (joined != null)
					joined.Weight++;
				else
					master.Edges.Add(new LayoutGraph.Edge { A = master.Nodes[a], B = master.Nodes[b] });
			}
			MasterLayout.Arrange(master);

			for (int g = 0; g < parts.Count; g++)
			{
				PointF from = Centre(parts[g]), to = master.Nodes[g].Center;
				parts[g].Offset(to.X - from.X, to.Y - from.Y);
			}
			if (RotateSubgraphs)
				for (int round = 0; round < 2; round++)
					for (int g = 0; g < parts.Count; g++)
						Rotate(parts[g], between.Where(e => groupOf[index[e.A]] == g || groupOf[index[e.B]] == g).ToList(),
							n => groupOf[index[n]] == g);
		}

		/// <summary>Turns the subgraph about its centre to the angle (of 72 tried) where its links to other
		/// subgraphs are shortest.</summary>
		private static void Rotate(LayoutGraph part, List<LayoutGraph.Edge> links, Func<LayoutGraph.Node, bool> inside)
		{
			if (links.Count == 0)
				return;
			PointF centre = Centre(part);
			var start = part.Nodes.ToDictionary(n => n, n => n.Center);
			double bestAngle = 0, bestLength = double.MaxValue;
			for (int k = 0; k < 72; k++)
			{
				double angle = k * Math.PI / 36, length = 0;
				foreach (LayoutGraph.Edge e in links)
				{
					PointF a = inside(e.A) ? Turn(start[e.A], centre, angle) : e.A.Center;
					PointF b = inside(e.B) ? Turn(start[e.B], centre, angle) : e.B.Center;
					length += Distance(a, b);
				}
				if (length < bestLength - 1e-3)
				{
					bestLength = length;
					bestAngle = angle;
				}
			}
			foreach (LayoutGraph.Node node in part.Nodes)
				node.MoveTo(Turn(start[node], centre, bestAngle));
		}

		private static PointF Turn(PointF p, PointF centre, double angle)
		{
			double cos = Math.Cos(angle), sin = Math.Sin(angle), x = p.X - centre.X, y = p.Y - centre.Y;
			return new PointF((float)(centre.X + x * cos - y * sin), (float)(centre.Y + x * sin + y * cos));
		}

		/// <summary>The mean of the node centres.</summary>
		private static PointF Centre(LayoutGraph part) =>
			new PointF(part.Nodes.Average(n => n.Center.X), part.Nodes.Average(n => n.Center.Y));

		private static float Distance(PointF a, PointF b) =>
			(float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
	}
}
