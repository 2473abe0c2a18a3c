// Stand-in for the diagram library's decision (flowchart) layout, written from the parts' calls.
// Rows: each node sits one row below its lowest predecessor on the paths from the start node (links
// that close a loop are left out of that count). Columns: from the start node, each node's first new
// successor continues its column downwards (the main path); a decision's further new successors
// open columns to the right of everything placed so far (the branches go sideways). Links are then
// set as polylines: down along the column, right into a branch's column, and, for links that join
// a node placed elsewhere or loop back, along the free lane beside the column and the gap above the
// target's row.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace MindFusion.Diagramming.Layout
{
	public class DecisionLayout
	{
		public float HorizontalPadding { get; set; } = 10;
		public float VerticalPadding { get; set; } = 10;

		/// <summary>Where the flowchart begins; when null, a node without incoming links is taken.</summary>
		public DiagramNode StartNode { get; set; }

		private class Cell
		{
			public int Row, Column;
		}

		public bool Arrange(Diagram diagram)
		{
			List<DiagramNode> nodes = diagram.Nodes.Where(n => n.Visible).ToList();
			if (nodes.Count == 0)
				return false;
			var set = new HashSet<DiagramNode>(nodes);
			List<DiagramLink> links = diagram.Links.Where(l => l.Origin != null && l.Destination != null &&
				set.Contains(l.Origin) && set.Contains(l.Destination)).ToList();
			Func<DiagramNode, IEnumerable<DiagramLink>> outgoing = n => links.Where(l => l.Origin == n);

			// The start node first, then every node not yet reached that has no incoming links, then the rest.
			DiagramNode start = StartNode != null && set.Contains(StartNode) ? StartNode
				: nodes.FirstOrDefault(n => !links.Any(l => l.Destination == n && l.Origin != n)) ?? nodes[0];
			var roots = new List<DiagramNode> { start };
			roots.AddRange(nodes.Where(n => n != start && !links.Any(l => l.Destination == n && l.Origin != n)));
			roots.AddRange(nodes.Where(n => !roots.Contains(n)));

			HashSet<DiagramLink> back = FindBackLinks(roots, outgoing);
			Dictionary<DiagramNode, int> rows = AssignRows(nodes, links, back);

			// Columns: the main path keeps its column, side branches open new ones.
			var cells = new Dictionary<DiagramNode, Cell>();
			var mainLinks = new HashSet<DiagramLink>();
			var sideLinks = new HashSet<DiagramLink>();
			int columns = 0;
			foreach (DiagramNode root in roots)
			{
				if (cells.ContainsKey(root))
					continue;
				PlaceColumn(root, columns++, rows, cells, mainLinks, sideLinks, outgoing, back, ref columns);
			}

			// Uniform cells: as wide and high as the largest node plus the padding.
			float cellWidth = nodes.Max(n => n.Bounds.Width) + HorizontalPadding;
			float cellHeight = nodes.Max(n => n.Bounds.Height) + VerticalPadding;
			float left = diagram.Bounds.X + HorizontalPadding, top = diagram.Bounds.Y + VerticalPadding;
			Func<int, float> columnCenter = c => left + c * cellWidth + cellWidth / 2;
			Func<int, float> rowTop = r => top + r * cellHeight;
			foreach (DiagramNode node in nodes)
			{
				Cell cell = cells[node];
				SizeF size = node.Bounds.Size;
				float y = rowTop(cell.Row) + (cellHeight - VerticalPadding - size.Height) / 2;
				node.SetBounds(new RectangleF(columnCenter(cell.Column) - size.Width / 2, y, size.Width, size.Height), false, true);
			}

			foreach (DiagramLink link in links)
			{
				DiagramNode from = link.Origin, to = link.Destination;
				RectangleF a = from.Bounds, b = to.Bounds;
				PointF center = new PointF(a.X + a.Width / 2, a.Y + a.Height / 2);
				float toX = b.X + b.Width / 2;
				var points = new List<PointF>();
				float laneX = columnCenter(cells[from].Column) + cellWidth / 2;
				float gapY = b.Top - VerticalPadding / 2;
				if (from == to)
				{
					// A loop on one node: out of its right side, round over it into its top.
					points.Add(new PointF(a.Right, center.Y));
					points.Add(new PointF(laneX, center.Y));
					points.Add(new PointF(laneX, gapY));
					points.Add(new PointF(toX, gapY));
					points.Add(new PointF(toX, b.Top));
				}
				else if (mainLinks.Contains(link))
				{
					// The main path: straight down the column.
					points.Add(new PointF(center.X, a.Bottom));
					points.Add(new PointF(toX, b.Top));
				}
				else if (sideLinks.Contains(link))
				{
					// A side branch: right along the origin's row, then down into the branch's column.
					points.Add(new PointF(a.Right, center.Y));
					points.Add(new PointF(toX, center.Y));
					points.Add(new PointF(toX, b.Top));
				}
				else if (!mainLinks.Any(l => l.Origin == from) && cells[to].Row > cells[from].Row)
				{
					// Nothing below the origin in its column: down to the gap above the target's row.
					points.Add(new PointF(center.X, a.Bottom));
					points.Add(new PointF(center.X, gapY));
					points.Add(new PointF(toX, gapY));
					points.Add(new PointF(toX, b.Top));
				}
				else
				{
					// Joins and loops: out to the free lane right of the column, along it to the gap
					// above the target's row, across and down into the target.
					points.Add(new PointF(a.Right, center.Y));
					points.Add(new PointF(laneX, center.Y));
					points.Add(new PointF(laneX, gapY));
					points.Add(new PointF(toX, gapY));
					points.Add(new PointF(toX, b.Top));
				}
				link.SegmentCount = (short)(points.Count - 1);
				link.ControlPoints.Clear();
				link.ControlPoints.AddRange(points);
				link.Shape = LinkShape.Polyline;
			}

			RectangleF bounds = diagram.Bounds;
			foreach (DiagramNode node in nodes)
				bounds = RectangleF.Union(bounds, RectangleF.Inflate(node.Bounds, HorizontalPadding, VerticalPadding));
			diagram.Bounds = bounds;
			diagram.Invalidate();
			return true;
		}

		/// <summary>Walks the main path of the column down from the node; each node's further new
		/// successors open columns after it.</summary>
		private static void PlaceColumn(DiagramNode head, int column, Dictionary<DiagramNode, int> rows,
			Dictionary<DiagramNode, Cell> cells, HashSet<DiagramLink> mainLinks, HashSet<DiagramLink> sideLinks,
			Func<DiagramNode, IEnumerable<DiagramLink>> outgoing, HashSet<DiagramLink> back, ref int columns)
		{
			var path = new List<DiagramNode>();
			for (DiagramNode node = head; node != null;)
			{
				cells[node] = new Cell { Row = rows[node], Column = column };
				path.Add(node);
				DiagramLink main = outgoing(node).FirstOrDefault(l => !back.Contains(l) && !cells.ContainsKey(l.Destination));
				if (main != null)
					mainLinks.Add(main);
				node = main?.Destination;
			}
			// Branches of the lower nodes first, so that a higher branch passes right of them.
			for (int i = path.Count - 1; i >= 0; i--)
			{
				foreach (DiagramLink link in outgoing(path[i]).Where(l => !back.Contains(l)).ToList())
				{
					if (cells.ContainsKey(link.Destination))
						continue;
					sideLinks.Add(link);
					PlaceColumn(link.Destination, columns++, rows, cells, mainLinks, sideLinks, outgoing, back, ref columns);
				}
			}
		}

		/// <summary>The links that close a loop in a depth-first walk from the roots.</summary>
		private static HashSet<DiagramLink> FindBackLinks(List<DiagramNode> roots, Func<DiagramNode, IEnumerable<DiagramLink>> outgoing)
		{
			var back = new HashSet<DiagramLink>();
			var state = new Dictionary<DiagramNode, int>();
			foreach (DiagramNode root in roots)
			{
				if (state.ContainsKey(root))
					continue;
				var stack = new Stack<KeyValuePair<DiagramNode, List<DiagramLink>>>();
				state[root] = 1;
				stack.Push(new KeyValuePair<DiagramNode, List<DiagramLink>>(root, outgoing(root).ToList()));
				while (stack.Count > 0)
				{
					var top = stack.Peek();
					if (top.Value.Count == 0)
					{
						state[top.Key] = 2;
						stack.Pop();
						continue;
					}
					DiagramLink link = top.Value[0];
					top.Value.RemoveAt(0);
					if (!state.TryGetValue(link.Destination, out int s))
					{
						state[link.Destination] = 1;
						stack.Push(new KeyValuePair<DiagramNode, List<DiagramLink>>(link.Destination, outgoing(link.Destination).ToList()));
					}
					else if (s == 1)
					{
						back.Add(link);
					}
				}
			}
			return back;
		}

		/// <summary>Longest path over the links that are not loops: a node sits one row below its lowest predecessor.</summary>
		private static Dictionary<DiagramNode, int> AssignRows(List<DiagramNode> nodes, List<DiagramLink> links, HashSet<DiagramLink> back)
		{
			var forward = links.Where(l => !back.Contains(l) && l.Origin != l.Destination).ToList();
			var rows = nodes.ToDictionary(n => n, n => 0);
			var remaining = nodes.ToDictionary(n => n, n => forward.Count(l => l.Destination == n));
			var ready = new Queue<DiagramNode>(nodes.Where(n => remaining[n] == 0));
			while (ready.Count > 0)
			{
				DiagramNode node = ready.Dequeue();
				foreach (DiagramLink link in forward.Where(l => l.Origin == node))
				{
					rows[link.Destination] = Math.Max(rows[link.Destination], rows[node] + 1);
					if (--remaining[link.Destination] == 0)
						ready.Enqueue(link.Destination);
				}
			}
			return rows;
		}
	}
}
