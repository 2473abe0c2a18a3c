// Stand-in for the diagram library's layered layout, written from the parts' calls: nodes are put in
// layers that follow the link direction (longest path from the sources), ordered in each layer by the
// barycentre of their neighbours, placed near their neighbours without overlapping, and links go from a
// layer to a lower one (with Anchoring.Reassign, ending at the nodes' nearest anchor points).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace MindFusion.Diagramming.Layout
{
	public enum Anchoring
	{
		Ignore, Keep, Reassign
	}

	public class LayeredLayout
	{
		public float LayerDistance { get; set; } = 20;
		public float NodeDistance { get; set; } = 20;
		public Orientation Orientation { get; set; } = Orientation.Vertical;
		public Anchoring Anchoring { get; set; } = Anchoring.Ignore;
		public bool EnforceLinkFlow { get; set; }
		public bool StraightenLongLinks { get; set; }
		public float XGap { get; set; } = 5;
		public float YGap { get; set; } = 5;

		/// <summary>One node of the layered graph: a diagram node, or a bend point of a long link.</summary>
		private class Vertex
		{
			public DiagramNode Node;
			public int Layer;
			public float Position;
			public double Order;
			public readonly List<Vertex> Up = new List<Vertex>();
			public readonly List<Vertex> Down = new List<Vertex>();
			public SizeF Size => Node != null ? Node.Bounds.Size : SizeF.Empty;
		}

		public bool Arrange(Diagram diagram)
		{
			List<DiagramNode> nodes = diagram.Nodes.Where(n => n.Visible).ToList();
			if (nodes.Count == 0)
				return false;
			var vertices = nodes.ToDictionary(n => n, n => new Vertex { Node = n });
			List<DiagramLink> links = diagram.Links.Where(l => l.Origin != null && l.Destination != null &&
				l.Origin != l.Destination && vertices.ContainsKey(l.Origin) && vertices.ContainsKey(l.Destination)).ToList();

			// Edges in the direction they are laid out: back edges of cycles are turned around.
			HashSet<DiagramLink> reversed = FindBackEdges(nodes, links);
			AssignLayers(nodes, links, reversed, vertices);

			// Long edges get a vertex in every layer they cross.
			var layers = new List<List<Vertex>>();
			foreach (Vertex v in vertices.Values)
				AddToLayer(layers, v);
			var chains = new Dictionary<DiagramLink, List<Vertex>>();
			foreach (DiagramLink link in links)
			{
				Vertex from = vertices[reversed.Contains(link) ? link.Destination : link.Origin];
				Vertex to = vertices[reversed.Contains(link) ? link.Origin : link.Destination];
				var chain = new List<Vertex> { from };
				for (int layer = from.Layer + 1; layer < to.Layer; layer++)
				{
					var dummy = new Vertex { Layer = layer };
					AddToLayer(layers, dummy);
					chain.Add(dummy);
				}
				chain.Add(to);
				for (int i = 0; i + 1 < chain.Count; i++)
				{
					chain[i].Down.Add(chain[i + 1]);
					chain[i + 1].Up.Add(chain[i]);
				}
				chains[link] = chain;
			}

			OrderLayers(layers);
			PlaceLayers(diagram, layers);
			RouteLinks(links, reversed, chains);
			FitBounds(diagram, nodes);
			diagram.Invalidate();
			return true;
		}

		private static void AddToLayer(List<List<Vertex>> layers, Vertex v)
		{
			while (layers.Count <= v.Layer)
				layers.Add(new List<Vertex>());
			v.Order = layers[v.Layer].Count;
			layers[v.Layer].Add(v);
		}

		/// <summary>The links that close a cycle in a depth-first walk.</summary>
		private static HashSet<DiagramLink> FindBackEdges(List<DiagramNode> nodes, List<DiagramLink> links)
		{
			var result = new HashSet<DiagramLink>();
			var state = new Dictionary<DiagramNode, int>();
			var outgoing = nodes.ToDictionary(n => n, n => links.Where(l => l.Origin == n).ToList());
			foreach (DiagramNode start in nodes.OrderBy(n => links.Count(l => l.Destination == n)))
			{
				if (state.ContainsKey(start))
					continue;
				var stack = new Stack<KeyValuePair<DiagramNode, int>>();
				stack.Push(new KeyValuePair<DiagramNode, int>(start, 0));
				state[start] = 1;
				while (stack.Count > 0)
				{
					var top = stack.Pop();
					List<DiagramLink> outs = outgoing[top.Key];
					if (top.Value >= outs.Count)
					{
						state[top.Key] = 2;
						continue;
					}
					stack.Push(new KeyValuePair<DiagramNode, int>(top.Key, top.Value + 1));
					DiagramLink link = outs[top.Value];
					int s;
					if (!state.TryGetValue(link.Destination, out s))
					{
						state[link.Destination] = 1;
						stack.Push(new KeyValuePair<DiagramNode, int>(link.Destination, 0));
					}
					else if (s == 1)
					{
						result.Add(link);
					}
				}
			}
			return result;
		}

		/// <summary>Longest path from the sources: each node sits one layer below its lowest predecessor.</summary>
		private static void AssignLayers(List<DiagramNode> nodes, List<DiagramLink> links,
			HashSet<DiagramLink> reversed, Dictionary<DiagramNode, Vertex> vertices)
		{
			var preds = nodes.ToDictionary(n => n, n => new List<DiagramNode>());
			var succs = nodes.ToDictionary(n => n, n => new List<DiagramNode>());
			foreach (DiagramLink link in links)
			{
				DiagramNode from = reversed.Contains(link) ? link.Destination : link.Origin;
				DiagramNode to = reversed.Contains(link) ? link.Origin : link.Destination;
				preds[to].Add(from);
				succs[from].Add(to);
			}
			var remaining = nodes.ToDictionary(n => n, n => preds[n].Count);
			var ready = new Queue<DiagramNode>(nodes.Where(n => remaining[n] == 0));
			while (ready.Count > 0)
			{
				DiagramNode n = ready.Dequeue();
				foreach (DiagramNode s in succs[n])
				{
					vertices[s].Layer = Math.Max(vertices[s].Layer, vertices[n].Layer + 1);
					if (--remaining[s] == 0)
						ready.Enqueue(s);
				}
			}
		}

		/// <summary>Orders each layer by the barycentre of the neighbours, sweeping down and up.</summary>
		private static void OrderLayers(List<List<Vertex>> layers)
		{
			for (int pass = 0; pass < 12; pass++)
			{
				bool down = pass % 2 == 0;
				for (int k = 0; k < layers.Count; k++)
				{
					List<Vertex> layer = layers[down ? k : layers.Count - 1 - k];
					foreach (Vertex v in layer)
					{
						List<Vertex> neighbours = down ? v.Up : v.Down;
						if (neighbours.Count > 0)
							v.Order = neighbours.Average(n => n.Order);
					}
					List<Vertex> sorted = layer.OrderBy(v => v.Order).ToList();
					layer.Clear();
					layer.AddRange(sorted);
					for (int i = 0; i < layer.Count; i++)
						layer[i].Order = i;
				}
			}
		}

		private bool Vertical => Orientation == Orientation.Vertical;

		private float Breadth(Vertex v) => v.Node == null ? 0 : (Vertical ? v.Size.Width : v.Size.Height);

		private float Depth(Vertex v) => v.Node == null ? 0 : (Vertical ? v.Size.Height : v.Size.Width);

		/// <summary>Places the layers one below another and the vertices of a layer side by side,
		/// each moved towards its neighbours' centre without overlapping.</summary>
		private void PlaceLayers(Diagram diagram, List<List<Vertex>> layers)
		{
			foreach (List<Vertex> layer in layers)
			{
				float pos = 0;
				foreach (Vertex v in layer)
				{
					v.Position = pos + Breadth(v) / 2;
					pos += Breadth(v) + NodeDistance;
				}
			}
			for (int pass = 0; pass < 8; pass++)
			{
				bool down = pass % 2 == 0;
				for (int k = 1; k < layers.Count; k++)
				{
					List<Vertex> layer = layers[down ? k : layers.Count - 1 - k];
					var wanted = new float[layer.Count];
					for (int i = 0; i < layer.Count; i++)
					{
						List<Vertex> neighbours = down ? layer[i].Up : layer[i].Down;
						wanted[i] = neighbours.Count > 0 ? neighbours.Average(n => n.Position) : layer[i].Position;
					}
					RemoveOverlaps(layer, wanted);
				}
			}
			float left = layers.SelectMany(l => l).Min(v => v.Position - Breadth(v) / 2);
			float depth = (Vertical ? diagram.Bounds.Y : diagram.Bounds.X) + (Vertical ? YGap : XGap);
			float side = (Vertical ? diagram.Bounds.X : diagram.Bounds.Y) + (Vertical ? XGap : YGap) - left;
			foreach (List<Vertex> layer in layers)
			{
				float layerDepth = layer.Count > 0 ? layer.Max(v => Depth(v)) : 0;
				foreach (Vertex v in layer)
				{
					v.Position += side;
					float centerDepth = depth + layerDepth / 2;
					if (v.Node != null)
					{
						SizeF size = v.Size;
						v.Node.SetBounds(Vertical
							? new RectangleF(v.Position - size.Width / 2, centerDepth - size.Height / 2, size.Width, size.Height)
							: new RectangleF(centerDepth - size.Width / 2, v.Position - size.Height / 2, size.Width, size.Height),
							false, true);
					}
					else
					{
						v.Order = centerDepth;
					}
				}
				depth += layerDepth + LayerDistance;
			}
		}

		/// <summary>Puts the vertices of a layer as near their wanted positions as the node distance lets
		/// them (least squares): runs of vertices that would overlap are moved as one block to their mean.
		/// Bend points of long links weigh more when they are to be straightened.</summary>
		private void RemoveOverlaps(List<Vertex> layer, float[] wanted)
		{
			// With offset[i] the least distance from the first vertex, the shifted positions must not decrease.
			var offset = new float[layer.Count];
			for (int i = 1; i < layer.Count; i++)
				offset[i] = offset[i - 1] + (Breadth(layer[i - 1]) + Breadth(layer[i])) / 2 + NodeDistance;
			var blocks = new List<float[]>(); // { mean, weight, count }
			for (int i = 0; i < layer.Count; i++)
			{
				float weight = layer[i].Node == null && StraightenLongLinks ? 4 : 1;
				blocks.Add(new[] { wanted[i] - offset[i], weight, 1 });
				while (blocks.Count > 1 && blocks[blocks.Count - 2][0] > blocks[blocks.Count - 1][0])
				{
					float[] last = blocks[blocks.Count - 1], prev = blocks[blocks.Count - 2];
					float w = prev[1] + last[1];
					prev[0] = (prev[0] * prev[1] + last[0] * last[1]) / w;
					prev[1] = w;
					prev[2] += last[2];
					blocks.RemoveAt(blocks.Count - 1);
				}
			}
			int index = 0;
			foreach (float[] block in blocks)
				for (int j = 0; j < block[2]; j++, index++)
					layer[index].Position = block[0] + offset[index];
		}

		/// <summary>Each link leaves the origin's lower side, bends at its long-edge vertices and enters the destination's upper side.</summary>
		private void RouteLinks(List<DiagramLink> links, HashSet<DiagramLink> reversed, Dictionary<DiagramLink, List<Vertex>> chains)
		{
			foreach (DiagramLink link in links)
			{
				List<Vertex> chain = chains[link];
				var points = new List<PointF>();
				RectangleF from = chain[0].Node.Bounds, to = chain[chain.Count - 1].Node.Bounds;
				points.Add(Vertical ? new PointF(from.X + from.Width / 2, from.Bottom) : new PointF(from.Right, from.Y + from.Height / 2));
				for (int i = 1; i + 1 < chain.Count; i++)
					points.Add(Vertical ? new PointF(chain[i].Position, (float)chain[i].Order) : new PointF((float)chain[i].Order, chain[i].Position));
				points.Add(Vertical ? new PointF(to.X + to.Width / 2, to.Top) : new PointF(to.Left, to.Y + to.Height / 2));
				if (reversed.Contains(link))
					points.Reverse();
				if (Anchoring == Anchoring.Reassign)
				{
					int anchor;
					points[0] = NearestAnchor(link.Origin, points[0], false, out anchor);
					link.OriginAnchor = anchor;
					points[points.Count - 1] = NearestAnchor(link.Destination, points[points.Count - 1], true, out anchor);
					link.DestinationAnchor = anchor;
				}
				link.SegmentCount = (short)(points.Count - 1);
				link.ControlPoints.Clear();
				link.ControlPoints.AddRange(points);
				link.Shape = LinkShape.Polyline;
			}
		}

		/// <summary>The node's anchor point nearest to the routed end that takes the link, and its index;
		/// the end itself and -1 when there is none.</summary>
		private static PointF NearestAnchor(DiagramNode node, PointF end, bool incoming, out int anchor)
		{
			anchor = node.GetNearestAnchor(end, incoming);
			return node.GetAnchorPosition(anchor) ?? end;
		}

		/// <summary>Grows the diagram's bounds where the arranged nodes reach beyond them.</summary>
		private static void FitBounds(Diagram diagram, List<DiagramNode> nodes)
		{
			RectangleF bounds = diagram.Bounds;
			foreach (DiagramNode node in nodes)
				bounds = RectangleF.Union(bounds, node.Bounds);
			diagram.Bounds = bounds;
		}
	}
}
