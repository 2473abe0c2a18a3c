// Stand-in for the diagram library's link routing: only what part 002 needs (the diagram's routing
// options and a link's Route), written plainly: an orthogonal path that leaves and enters the nodes in
// the asked orientations and goes around the nodes in its way. The full router belongs to the routing stand-in.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace MindFusion.Diagramming
{
	public class RoutingOptions
	{
		private Orientation? start, end;

		/// <summary>The direction in which routed links leave their origin; unset, the side the link starts on decides.</summary>
		public Orientation StartOrientation { get { return start ?? Orientation.Horizontal; } set { start = value; } }
		public Orientation EndOrientation { get { return end ?? Orientation.Horizontal; } set { end = value; } }

		internal Orientation? StartSet => start;
		internal Orientation? EndSet => end;
	}

	public partial class Diagram
	{
		public RoutingOptions RoutingOptions { get; } = new RoutingOptions();
	}

	public partial class DiagramLink
	{
		/// <summary>Lays the link out as an orthogonal path from its start point to its end point around the nodes.</summary>
		public void Route()
		{
			if (Origin == null || Destination == null)
				return;
			if (ControlPoints.Count < 2)
				UpdateFromNodes();
			PointF start = StartPoint, end = EndPoint;
			RoutingOptions options = Parent != null ? Parent.RoutingOptions : new RoutingOptions();
			PointF outS = Outward(Origin.Bounds, start, options.StartSet);
			PointF outE = Outward(Destination.Bounds, end, options.EndSet);
			float gap = Math.Max(1, Math.Min(Math.Min(Origin.Bounds.Width, Origin.Bounds.Height),
				Math.Min(Destination.Bounds.Width, Destination.Bounds.Height)) / 4);
			var s1 = new PointF(start.X + outS.X * gap, start.Y + outS.Y * gap);
			var e1 = new PointF(end.X + outE.X * gap, end.Y + outE.Y * gap);

			// Candidate joints: a vertical run at some X or a horizontal run at some Y between the stubs.
			var xs = new List<float> { (s1.X + e1.X) / 2, s1.X, e1.X };
			var ys = new List<float> { (s1.Y + e1.Y) / 2, s1.Y, e1.Y };
			foreach (RectangleF r in new[] { Origin.Bounds, Destination.Bounds })
			{
				xs.Add(r.Left - gap); xs.Add(r.Right + gap);
				ys.Add(r.Top - gap); ys.Add(r.Bottom + gap);
			}
			RectangleF o = Origin.Bounds, d = Destination.Bounds;
			if (o.Bottom < d.Top) ys.Insert(0, (o.Bottom + d.Top) / 2);
			if (d.Bottom < o.Top) ys.Insert(0, (d.Bottom + o.Top) / 2);
			if (o.Right < d.Left) xs.Insert(0, (o.Right + d.Left) / 2);
			if (d.Right < o.Left) xs.Insert(0, (d.Right + o.Left) / 2);

			var candidates = new List<PointF[]>();
			foreach (float x in xs)
				candidates.Add(new[] { start, s1, new PointF(x, s1.Y), new PointF(x, e1.Y), e1, end });
			foreach (float y in ys)
				candidates.Add(new[] { start, s1, new PointF(s1.X, y), new PointF(e1.X, y), e1, end });
			PointF[] best = candidates.OrderBy(c => Crossings(c)).ThenBy(Length).First();

			ControlPoints.Clear();
			ControlPoints.AddRange(Simplify(best));
			UpdateFromPoints();
		}

		/// <summary>The unit step away from the node at the point, in the asked orientation or by the nearest side.</summary>
		private static PointF Outward(RectangleF r, PointF p, Orientation? orientation)
		{
			float cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
			bool horizontal = orientation.HasValue ? orientation.Value == Orientation.Horizontal
				: Math.Min(Math.Abs(p.X - r.Left), Math.Abs(p.X - r.Right)) <= Math.Min(Math.Abs(p.Y - r.Top), Math.Abs(p.Y - r.Bottom));
			return horizontal ? new PointF(p.X < cx ? -1 : 1, 0) : new PointF(0, p.Y < cy ? -1 : 1);
		}

		/// <summary>How many node interiors the path's segments pass through.</summary>
		private int Crossings(PointF[] path)
		{
			int count = 0;
			IEnumerable<DiagramNode> nodes = Parent != null ? Parent.Nodes.Where(n => n.Obstacle && n.Visible)
				: new[] { Origin, Destination };
			foreach (DiagramNode node in nodes)
			{
				RectangleF r = node.Bounds;
				r.Inflate(-0.01f, -0.01f);
				for (int i = 0; i + 1 < path.Length; i++)
					if (SegmentCrosses(path[i], path[i + 1], r))
						count++;
			}
			return count;
		}

		/// <summary>Whether an axis-parallel segment passes through the rectangle.</summary>
		private static bool SegmentCrosses(PointF a, PointF b, RectangleF r)
		{
			float x1 = Math.Min(a.X, b.X), x2 = Math.Max(a.X, b.X), y1 = Math.Min(a.Y, b.Y), y2 = Math.Max(a.Y, b.Y);
			return x1 < r.Right && x2 > r.Left && y1 < r.Bottom && y2 > r.Top;
		}

		private static float Length(PointF[] path)
		{
			float sum = 0;
			for (int i = 0; i + 1 < path.Length; i++)
				sum += Math.Abs(path[i + 1].X - path[i].X) + Math.Abs(path[i + 1].Y - path[i].Y);
			return sum;
		}

		/// <summary>Drops repeated points and points in the middle of a straight run.</summary>
		private static List<PointF> Simplify(PointF[] path)
		{
			var result = new List<PointF>();
			foreach (PointF p in path)
			{
				if (result.Count > 0 && Geometry.Distance(result[result.Count - 1], p) < 1e-4f)
					continue;
				if (result.Count >= 2)
				{
					PointF a = result[result.Count - 2], b = result[result.Count - 1];
					bool straight = (Math.Abs(a.X - b.X) < 1e-4f && Math.Abs(b.X - p.X) < 1e-4f) ||
						(Math.Abs(a.Y - b.Y) < 1e-4f && Math.Abs(b.Y - p.Y) < 1e-4f);
					if (straight)
						result.RemoveAt(result.Count - 1);
				}
				result.Add(p);
			}
			return result;
		}
	}
}
