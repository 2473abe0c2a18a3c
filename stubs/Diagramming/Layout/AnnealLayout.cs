// Stand-in for the diagram library's annealing layout, written from the parts' calls: simulated annealing
// moves one node at a time, keeping moves that lower a cost of overlaps, crowding, link lengths, spread and link
// crossings (and some that raise it while the temperature is high); overlaps left at the end are pushed apart.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace MindFusion.Diagramming.Layout
{
	public class AnnealLayout : LayoutBase
	{
		/// <summary>The cost of each pair of crossing links.</summary>
		public double CrossingLinksCost { get; set; } = 1;

		/// <summary>The least free space kept between nodes.</summary>
		private const float Gap = 10;

		internal override void Arrange(LayoutGraph graph)
		{
			List<LayoutGraph.Node> nodes = graph.Nodes;
			int n = nodes.Count;
			if (n == 0)
				return;
			// The unit of length: the mean node size plus the gap.
			float unit = nodes.Average(v => 2 * v.Radius) + Gap;
			var random = new Random(n);

			// Start on a circle large enough for all nodes.
			double start = n * unit / Math.PI;
			for (int i = 0; i < n; i++)
				nodes[i].MoveTo(new PointF((float)(start * Math.Cos(2 * Math.PI * i / n)), (float)(start * Math.Sin(2 * Math.PI * i / n))));

			var incident = nodes.ToDictionary(v => v, v => graph.Edges.Where(e => e.A == v || e.B == v).ToList());
			double temperature = 1;
			for (int stage = 0; stage < 60; stage++, temperature *= 0.9)
			{
				for (int step = 0; step < 30 * n; step++)
				{
					LayoutGraph.Node node = nodes[random.Next(n)];
					PointF old = node.Center;
					double before = Cost(graph, node, incident[node], unit);
					double angle = random.NextDouble() * 2 * Math.PI, length = unit * 3 * temperature * random.NextDouble();
					node.MoveTo(new PointF(old.X + (float)(length * Math.Cos(angle)), old.Y + (float)(length * Math.Sin(angle))));
					double change = Cost(graph, node, incident[node], unit) - before;
					if (change > 0 && random.NextDouble() >= Math.Exp(-change / temperature))
						node.MoveTo(old);
				}
			}
			Separate(nodes);
		}

		/// <summary>The part of the cost that depends on where the node is.</summary>
		private double Cost(LayoutGraph graph, LayoutGraph.Node node, List<LayoutGraph.Edge> edges, float unit)
		{
			double cost = 0;
			PointF c = node.Center;
			foreach (LayoutGraph.Node other in graph.Nodes)
			{
				if (other == node)
					continue;
				// The free space between the two nodes' discs, in units.
				double free = (Distance(c, other.Center) - node.Radius - other.Radius) / unit;
				double least = Gap / unit;
				cost += free < least ? 1000 * (least - free) * (least - free) + 10 : 0.02 / (free * free);
			}
			// A weak pull towards the start circle's centre keeps unlinked nodes from drifting away.
			double fromCentre = Distance(c, PointF.Empty) / unit;
			cost += 0.02 * fromCentre * fromCentre;
			foreach (LayoutGraph.Edge edge in edges)
			{
				double length = (Distance(edge.A.Center, edge.B.Center) - edge.A.Radius - edge.B.Radius) / unit;
				cost += 0.1 * edge.Weight * Math.Max(0, length) * Math.Max(0, length);
				if (CrossingLinksCost > 0)
					foreach (LayoutGraph.Edge other in graph.Edges)
						if (other.A != edge.A && other.A != edge.B && other.B != edge.A && other.B != edge.B &&
							Cross(edge.A.Center, edge.B.Center, other.A.Center, other.B.Center))
							cost += CrossingLinksCost;
			}
			return cost;
		}

		/// <summary>Pushes overlapping nodes apart along the line between their centres until none overlap.</summary>
		private static void Separate(List<LayoutGraph.Node> nodes)
		{
			for (int round = 0; round < 1000; round++)
			{
				bool moved = false;
				for (int i = 0; i < nodes.Count; i++)
					for (int j = i + 1; j < nodes.Count; j++)
					{
						PointF a = nodes[i].Center, b = nodes[j].Center;
						float distance = Distance(a, b), need = nodes[i].Radius + nodes[j].Radius + Gap;
						if (distance >= need - 0.01f)
							continue;
						float dx = distance > 0 ? (b.X - a.X) / distance : 1, dy = distance > 0 ? (b.Y - a.Y) / distance : 0;
						float push = (need - distance) / 2 + 0.01f;
						nodes[i].MoveTo(new PointF(a.X - dx * push, a.Y - dy * push));
						nodes[j].MoveTo(new PointF(b.X + dx * push, b.Y + dy * push));
						moved = true;
					}
				if (!moved)
					return;
			}
		}

		private static float Distance(PointF a, PointF b) =>
			(float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));

		private static bool Cross(PointF a, PointF b, PointF c, PointF d)
		{
			double d1 = Side(c, d, a), d2 = Side(c, d, b), d3 = Side(a, b, c), d4 = Side(a, b, d);
			return d1 * d2 < 0 && d3 * d4 < 0;
		}

		private static double Side(PointF a, PointF b, PointF p) =>
			(double)(b.X - a.X) * (p.Y - a.Y) - (double)(b.Y - a.Y) * (p.X - a.X);
	}
}
