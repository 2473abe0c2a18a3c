// Stand-in for the diagram library's grid router, written from the parts' calls: a least-cost search on a
// grid over the diagram that pays for length, turns, crossings and nearness to nodes.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>Routes links as orthogonal paths between grid cells, around the nodes.</summary>
	public class GridRouter : ILinkRouter
	{
		private const int MaxCells = 400000;
		private static readonly int[] StepX = { 1, 0, -1, 0 }, StepY = { 0, 1, 0, -1 };

		public bool RouteLink(DiagramLink link)
		{
			// Ends on an anchor point or a table row are where the route leaves and enters.
			PointF[] points = FindRoute(link.Parent, link.Origin, link.Destination, link,
				Fixed(link.Origin, link.OriginAnchor, link.OriginIndex) ? link.StartPoint : (PointF?)null,
				Fixed(link.Destination, link.DestinationAnchor, link.DestinationIndex) ? link.EndPoint : (PointF?)null);
			if (points == null)
				return false;
			// End points that the caller placed on the side of a node the route leaves or enters stay where they are.
			var route = new List<PointF>(points);
			if (link.ControlPoints.Count >= 2)
			{
				if (OnSide(link.Origin.Bounds, link.StartPoint, route[0], route[1]))
					KeepEnd(route, link.StartPoint, 0, 1);
				if (OnSide(link.Destination.Bounds, link.EndPoint, route[route.Count - 1], route[route.Count - 2]))
					KeepEnd(route, link.EndPoint, route.Count - 1, route.Count - 2);
			}
			link.ControlPoints.Clear();
			link.ControlPoints.AddRange(route);
			return true;
		}

		private static bool OnOutline(RectangleF r, PointF p)
		{
			const float e = 0.01f;
			bool inside = p.X >= r.Left - e && p.X <= r.Right + e && p.Y >= r.Top - e && p.Y <= r.Bottom + e;
			return inside && (Math.Abs(p.X - r.Left) < e || Math.Abs(p.X - r.Right) < e ||
				Math.Abs(p.Y - r.Top) < e || Math.Abs(p.Y - r.Bottom) < e);
		}

		/// <summary>Whether a link end on the node sits on an anchor point or a table row.</summary>
		private static bool Fixed(DiagramNode node, int anchor, int row) =>
			node.GetAnchorPosition(anchor) != null || (row >= 0 && node is TableNode);

		/// <summary>The step direction out of the rectangle through the side the point lies on, or -1 off the outline.</summary>
		private static int Side(RectangleF r, PointF p)
		{
			const float e = 0.01f;
			if (!OnOutline(r, p))
				return -1;
			return Math.Abs(p.X - r.Right) < e ? 0 : Math.Abs(p.Y - r.Bottom) < e ? 1 : Math.Abs(p.X - r.Left) < e ? 2 : 3;
		}

		/// <summary>Whether the point lies on the side of the rectangle that the route crosses from its end to the next point.</summary>
		private static bool OnSide(RectangleF r, PointF p, PointF end, PointF next)
		{
			const float e = 0.01f;
			if (!OnOutline(r, p))
				return false;
			if (Math.Abs(end.Y - next.Y) < 0.001f)
				return Math.Abs(p.X - (next.X > end.X ? r.Right : r.Left)) < e;
			return Math.Abs(p.Y - (next.Y > end.Y ? r.Bottom : r.Top)) < e;
		}

		/// <summary>Moves the route's end to the point, keeping its first segment horizontal or vertical.</summary>
		private static void KeepEnd(List<PointF> route, PointF point, int end, int next)
		{
			PointF a = route[end], b = route[next];
			bool horizontal = Math.Abs(a.Y - b.Y) < 0.001f;
			if (route.Count == 2)
			{
				// A straight route gets a step in its middle, when the point is off its line, so that it stays
				// orthogonal and off the nodes' edges.
				if (horizontal ? Math.Abs(point.Y - a.Y) > 0.001f : Math.Abs(point.X - a.X) > 0.001f)
				{
					float mx = (a.X + b.X) / 2, my = (a.Y + b.Y) / 2;
					var nearOther = horizontal ? new PointF(mx, b.Y) : new PointF(b.X, my);
					var nearEnd = horizontal ? new PointF(mx, point.Y) : new PointF(point.X, my);
					route.InsertRange(1, end > next ? new[] { nearOther, nearEnd } : new[] { nearEnd, nearOther });
					if (end > next)
						end = 3;
				}
			}
			else
			{
				route[next] = horizontal ? new PointF(b.X, point.Y) : new PointF(point.X, b.Y);
			}
			route[end] = point;
		}

		[Flags]
		private enum Cell : byte
		{
			Blocked = 1, Vicinity = 2, Crossing = 4, Origin = 8, Destination = 16
		}

		/// <summary>The least-cost route from the origin to the destination as a polyline from outline to
		/// outline, or null when the destination cannot be reached. The ignored link's own points do not
		/// count as crossings. A route with a leave or enter point on an end node's outline crosses the
		/// outline there, at right angles.</summary>
		internal static PointF[] FindRoute(Diagram diagram, DiagramNode origin, DiagramNode destination, DiagramLink ignored,
			PointF? leave, PointF? enter)
		{
			RoutingOptions options = diagram.RoutingOptions;
			RectangleF area = RectangleF.Union(diagram.Bounds, RectangleF.Union(origin.Bounds, destination.Bounds));
			float g = options.GridSize > 0 ? options.GridSize : 2;
			if (area.Width * area.Height / (g * g) > MaxCells)
				g = (float)Math.Sqrt(area.Width * area.Height / MaxCells);
			area.Inflate(2 * g, 2 * g);
			int cols = (int)Math.Ceiling(area.Width / g), rows = (int)Math.Ceiling(area.Height / g);
			var cells = new Cell[cols * rows];

			// Other nodes block the cells over them; the cells around every node cost more, so that routes
			// keep off the end nodes' sides too.
			foreach (DiagramNode node in diagram.Nodes)
			{
				if (!node.Visible || !node.Obstacle || node is DummyNode)
					continue;
				RectangleF blocked = node.Bounds;
				blocked.Inflate(g / 2 + 0.001f, g / 2 + 0.001f);
				RectangleF near = blocked;
				near.Inflate(options.NodeVicinitySize, options.NodeVicinitySize);
				Mark(cells, area, g, cols, rows, near, c => c | Cell.Vicinity);
				if (node != origin && node != destination)
					Mark(cells, area, g, cols, rows, blocked, c => c | Cell.Blocked);
			}
			// Cells that other links pass through count as crossings.
			foreach (DiagramLink other in diagram.Links)
			{
				if (other == ignored || !other.Visible)
					continue;
				for (int i = 0; i + 1 < other.ControlPoints.Count; i++)
				{
					PointF a = other.ControlPoints[i], b = other.ControlPoints[i + 1];
					int steps = (int)Math.Ceiling(Geometry.Distance(a, b) / (g / 4)) + 1;
					for (int s = 0; s <= steps; s++)
					{
						int index = IndexOf(area, g, cols, rows, new PointF(a.X + (b.X - a.X) * s / steps, a.Y + (b.Y - a.Y) * s / steps));
						if (index >= 0)
							cells[index] |= Cell.Crossing;
					}
				}
			}
			// The end nodes' own cells are free; their centre cells always belong to them.
			Mark(cells, area, g, cols, rows, origin.Bounds, c => (c & ~Cell.Blocked) | Cell.Origin);
			Mark(cells, area, g, cols, rows, destination.Bounds, c => (c & ~Cell.Blocked) | Cell.Destination);
			int start = IndexOf(area, g, cols, rows, origin.GetCenter());
			int goal = IndexOf(area, g, cols, rows, destination.GetCenter());
			cells[start] = (cells[start] & ~Cell.Blocked) | Cell.Origin;
			cells[goal] = (cells[goal] & ~Cell.Blocked) | Cell.Destination;
			if ((cells[start] & Cell.Destination) != 0)
				return null;

			int leaveStep = Crossing(cells, area, g, cols, rows, origin, leave, Cell.Origin, false);
			int enterStep = Crossing(cells, area, g, cols, rows, destination, enter, Cell.Destination, true);
			List<int> path = Search(cells, cols, rows, start, options, leaveStep, enterStep);
			return path == null ? null : ToPoints(path, cells, area, g, cols, origin, destination);
		}

		/// <summary>The step (cell * 4 + direction) that crosses the node's outline at the point: out of the
		/// node's first cell inside it there, or into that cell; -1 for any.</summary>
		private static int Crossing(Cell[] cells, RectangleF area, float g, int cols, int rows, DiagramNode node, PointF? point,
			Cell kind, bool into)
		{
			int side = point == null ? -1 : Side(node.Bounds, point.Value);
			for (float inset = 0.01f; side >= 0 && inset < 2 * g; inset += g)
			{
				int cell = IndexOf(area, g, cols, rows, new PointF(point.Value.X - StepX[side] * inset, point.Value.Y - StepY[side] * inset));
				if (cell >= 0 && (cells[cell] & kind) != 0)
					return into ? cell * 4 + (side + 2) % 4 : cell * 4 + side;
			}
			return -1;
		}

		/// <summary>A* over (cell, direction) states; returns the cells from the start to the first
		/// destination cell. Leave and enter are the only steps out of the origin and into the destination
		/// (cell * 4 + direction: the cell stepped from, or to), -1 for any.</summary>
		private static List<int> Search(Cell[] cells, int cols, int rows, int start, RoutingOptions options, int leave, int enter)
		{
			// The bounding cells of the destination give the heuristic: every step costs at least LengthCost.
			int minX = cols, minY = rows, maxX = -1, maxY = -1;
			for (int i = 0; i < cells.Length; i++)
			{
				if ((cells[i] & Cell.Destination) == 0)
					continue;
				minX = Math.Min(minX, i % cols); maxX = Math.Max(maxX, i % cols);
				minY = Math.Min(minY, i / cols); maxY = Math.Max(maxY, i / cols);
			}
			var cost = new long[cells.Length * 4];
			var previous = new int[cells.Length * 4];
			for (int i = 0; i < cost.Length; i++)
				cost[i] = long.MaxValue;
			var open = new Heap();
			cost[start * 4] = 0;
			previous[start * 4] = -1;
			open.Push(0, start * 4);
			while (open.Count > 0)
			{
				long key;
				int state = open.Pop(out key);
				int cell = state / 4, dir = state % 4;
				int x = cell % cols, y = cell / cols;
				if (key - Estimate(x, y, minX, minY, maxX, maxY, options) > cost[state])
					continue;
				if ((cells[cell] & Cell.Destination) != 0)
					return Trace(previous, state);
				bool inEnd = (cells[cell] & (Cell.Origin | Cell.Destination)) != 0;
				for (int d = 0; d < 4; d++)
				{
					// Outside the end nodes a route never turns back on itself.
					if (!inEnd && d == (dir + 2) % 4)
						continue;
					int nx = x + StepX[d], ny = y + StepY[d];
					if (nx < 0 || ny < 0 || nx >= cols || ny >= rows)
						continue;
					int next = ny * cols + nx;
					Cell kind = cells[next];
					if ((kind & Cell.Blocked) != 0)
						continue;
					bool leaves = (cells[cell] & Cell.Origin) != 0 && (kind & Cell.Origin) == 0;
					bool enters = (cells[cell] & Cell.Destination) == 0 && (kind & Cell.Destination) != 0;
					if (!options.AllowsStep(leaves, enters, StepY[d]) || (leaves && leave >= 0 && cell * 4 + d != leave) ||
						(enters && enter >= 0 && next * 4 + d != enter))
						continue;
					long step = options.LengthCost;
					bool nextInEnd = (kind & (Cell.Origin | Cell.Destination)) != 0;
					if (!nextInEnd && (kind & Cell.Vicinity) != 0)
						step += options.NodeVicinityCost;
					if (!nextInEnd && (kind & Cell.Crossing) != 0)
						step += options.CrossingCost;
					// Turns inside the end nodes are cut off with the route's ends, so they are free.
					if (!inEnd && d != dir)
						step += options.TurnCost;
					int nextState = next * 4 + d;
					long total = cost[state] + step;
					if (total < cost[nextState])
					{
						cost[nextState] = total;
						previous[nextState] = state;
						open.Push(total + Estimate(nx, ny, minX, minY, maxX, maxY, options), nextState);
					}
				}
			}
			return null;
		}

		private static long Estimate(int x, int y, int minX, int minY, int maxX, int maxY, RoutingOptions options)
		{
			int dx = x < minX ? minX - x : x > maxX ? x - maxX : 0;
			int dy = y < minY ? minY - y : y > maxY ? y - maxY : 0;
			return (long)(dx + dy) * options.LengthCost;
		}

		private static List<int> Trace(int[] previous, int state)
		{
			var path = new List<int>();
			for (int s = state; s >= 0; s = previous[s])
				path.Add(s / 4);
			path.Reverse();
			return path;
		}

		/// <summary>Keeps the part of the cell path between the end nodes, starting and ending on their
		/// outlines, with one point per turn.</summary>
		private static PointF[] ToPoints(List<int> path, Cell[] cells, RectangleF area, float g, int cols,
			DiagramNode origin, DiagramNode destination)
		{
			int last = path.FindLastIndex(c => (cells[c] & Cell.Origin) != 0);
			int first = path.FindIndex(last, c => (cells[c] & Cell.Destination) != 0);
			if (first <= last)
				return null;
			Func<int, PointF> centre = c => new PointF(area.X + (c % cols + 0.5f) * g, area.Y + (c / cols + 0.5f) * g);
			var points = new List<PointF> { Outline(origin, centre(path[last]), centre(path[last + 1])) };
			for (int i = last + 1; i < first; i++)
				points.Add(centre(path[i]));
			points.Add(Outline(destination, centre(path[first]), centre(path[first - 1])));
			for (int i = points.Count - 2; i > 0; i--)
			{
				PointF a = points[i - 1], b = points[i], c = points[i + 1];
				if ((Math.Abs(a.X - b.X) < 0.001f && Math.Abs(b.X - c.X) < 0.001f) ||
					(Math.Abs(a.Y - b.Y) < 0.001f && Math.Abs(b.Y - c.Y) < 0.001f))
					points.RemoveAt(i);
			}
			return points.ToArray();
		}

		/// <summary>Where the step from a cell of the node to a cell outside it crosses the node's outline.</summary>
		private static PointF Outline(DiagramNode node, PointF inside, PointF outside)
		{
			RectangleF r = node.Bounds;
			if (r.Width <= 0 || r.Height <= 0)
				return node.GetCenter();
			if (Math.Abs(inside.Y - outside.Y) < 0.001f)
				return new PointF(outside.X > inside.X ? r.Right : r.Left, Math.Max(r.Top, Math.Min(r.Bottom, inside.Y)));
			return new PointF(Math.Max(r.Left, Math.Min(r.Right, inside.X)), outside.Y > inside.Y ? r.Bottom : r.Top);
		}

		private static int IndexOf(RectangleF area, float g, int cols, int rows, PointF p)
		{
			int x = (int)Math.Floor((p.X - area.X) / g), y = (int)Math.Floor((p.Y - area.Y) / g);
			return x < 0 || y < 0 || x >= cols || y >= rows ? -1 : y * cols + x;
		}

		/// <summary>Changes the cells whose centres lie in the rectangle.</summary>
		private static void Mark(Cell[] cells, RectangleF area, float g, int cols, int rows, RectangleF rect, Func<Cell, Cell> change)
		{
			int x0 = Math.Max(0, (int)Math.Floor((rect.Left - area.X) / g - 0.5f));
			int x1 = Math.Min(cols - 1, (int)Math.Ceiling((rect.Right - area.X) / g - 0.5f));
			int y0 = Math.Max(0, (int)Math.Floor((rect.Top - area.Y) / g - 0.5f));
			int y1 = Math.Min(rows - 1, (int)Math.Ceiling((rect.Bottom - area.Y) / g - 0.5f));
			for (int y = y0; y <= y1; y++)
			{
				float cy = area.Y + (y + 0.5f) * g;
				if (cy < rect.Top || cy > rect.Bottom)
					continue;
				for (int x = x0; x <= x1; x++)
				{
					float cx = area.X + (x + 0.5f) * g;
					if (cx >= rect.Left && cx <= rect.Right)
						cells[y * cols + x] = change(cells[y * cols + x]);
				}
			}
		}

		/// <summary>A binary min-heap of states by key.</summary>
		private class Heap
		{
			private readonly List<KeyValuePair<long, int>> items = new List<KeyValuePair<long, int>>();

			public int Count => items.Count;

			public void Push(long key, int value)
			{
				items.Add(new KeyValuePair<long, int>(key, value));
				for (int i = items.Count - 1; i > 0;)
				{
					int parent = (i - 1) / 2;
					if (items[parent].Key <= items[i].Key)
						break;
					Swap(i, parent);
					i = parent;
				}
			}

			public int Pop(out long key)
			{
				KeyValuePair<long, int> top = items[0];
				items[0] = items[items.Count - 1];
				items.RemoveAt(items.Count - 1);
				for (int i = 0; ;)
				{
					int l = 2 * i + 1, r = l + 1, min = i;
					if (l < items.Count && items[l].Key < items[min].Key)
						min = l;
					if (r < items.Count && items[r].Key < items[min].Key)
						min = r;
					if (min == i)
						break;
					Swap(i, min);
					i = min;
				}
				key = top.Key;
				return top.Value;
			}

			private void Swap(int a, int b)
			{
				KeyValuePair<long, int> t = items[a];
				items[a] = items[b];
				items[b] = t;
			}
		}
	}
}
