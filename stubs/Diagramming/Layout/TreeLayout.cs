// Stand-in for the diagram library's tree layout, written from part 024's calls: the links make a tree
// (a link runs from parent to child); roots stand on top, each node's children spread in a row below it,
// one level per depth; separate trees stand side by side.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace MindFusion.Diagramming.Layout
{
	/// <summary>Where a parent stands over its children.</summary>
	public enum TreeLayoutType
	{
		/// <summary>Centred over the row of its children.</summary>
		Centered,
		/// <summary>Over the left end of the row of its children, so the tree steps down to the right.</summary>
		Cascading
	}

	/// <summary>How the layout lays the links.</summary>
	public enum TreeLayoutLinkType
	{
		/// <summary>One straight segment from the parent's bottom to the child's top.</summary>
		Straight,
		/// <summary>Down from the parent, across above the children, and straight down into each child.</summary>
		StraightChildConnections
	}

	public class TreeLayout
	{
		public TreeLayoutType Type { get; set; } = TreeLayoutType.Centered;
		public TreeLayoutLinkType LinkStyle { get; set; } = TreeLayoutLinkType.Straight;
		/// <summary>The vertical space between levels.</summary>
		public float LevelDistance { get; set; } = 15;
		/// <summary>The horizontal space between neighbouring nodes and trees.</summary>
		public float NodeDistance { get; set; } = 5;
		/// <summary>Whether nodes in a container stay where they are in it (they move with the container).</summary>
		public bool KeepGroupLayout { get; set; }

		private Dictionary<DiagramNode, List<DiagramNode>> children;
		private Dictionary<DiagramNode, float> widths;
		private List<float> levelTops;

		/// <summary>Arranges the visible nodes that do not ignore layout, from the diagram's top left corner.</summary>
		public bool Arrange(Diagram diagram)
		{
			var nodes = diagram.Nodes.Where(n => n.Visible && !n.IgnoreLayout && !(KeepGroupLayout && n.Container != null)).ToList();
			if (nodes.Count == 0)
				return false;

			// The first link into a node makes its parent; later ones and cycles are left out of the tree.
			var set = new HashSet<DiagramNode>(nodes);
			children = nodes.ToDictionary(n => n, n => new List<DiagramNode>());
			var parent = new Dictionary<DiagramNode, DiagramNode>();
			var treeLinks = new List<DiagramLink>();
			foreach (DiagramLink link in diagram.Links)
			{
				DiagramNode from = link.Origin, to = link.Destination;
				if (from == null || to == null || from == to || !set.Contains(from) || !set.Contains(to) || parent.ContainsKey(to))
					continue;
				for (DiagramNode p = from; p != null; p = parent.TryGetValue(p, out DiagramNode up) ? up : null)
					if (p == to)
						goto NextLink;
				parent[to] = from;
				children[from].Add(to);
				treeLinks.Add(link);
			NextLink:;
			}

			// Widths of the subtrees, and the height of each level.
			widths = new Dictionary<DiagramNode, float>();
			var levelHeights = new List<float>();
			List<DiagramNode> roots = nodes.Where(n => !parent.ContainsKey(n)).ToList();
			foreach (DiagramNode root in roots)
				Measure(root, 0, levelHeights);
			levelTops = new List<float>();
			float y = diagram.Bounds.Y + 5;
			foreach (float height in levelHeights)
			{
				levelTops.Add(y);
				y += height + LevelDistance;
			}

			float x = diagram.Bounds.X + 5;
			foreach (DiagramNode root in roots)
			{
				Place(root, x, 0);
				x += widths[root] + NodeDistance;
			}

			foreach (DiagramLink link in treeLinks)
				LayLink(link);
			RectangleF extent = diagram.Bounds;
			foreach (DiagramNode node in nodes)
				extent = RectangleF.Union(extent, node.Bounds);
			diagram.Bounds = extent;
			diagram.Invalidate();
			return true;
		}

		private float Measure(DiagramNode node, int level, List<float> levelHeights)
		{
			if (levelHeights.Count <= level)
				levelHeights.Add(0);
			levelHeights[level] = Math.Max(levelHeights[level], node.Bounds.Height);
			float row = 0;
			foreach (DiagramNode child in children[node])
				row += Measure(child, level + 1, levelHeights) + NodeDistance;
			row = Math.Max(0, row - NodeDistance);
			return widths[node] = Math.Max(node.Bounds.Width, row);
		}

		private void Place(DiagramNode node, float left, int level)
		{
			float width = widths[node];
			float row = children[node].Sum(c => widths[c]) + NodeDistance * Math.Max(0, children[node].Count - 1);
			RectangleF b = node.Bounds;
			float x = Type == TreeLayoutType.Centered ? left + (width - b.Width) / 2 : left;
			node.Bounds = new RectangleF(x, levelTops[level], b.Width, b.Height);
			float childLeft = Type == TreeLayoutType.Centered ? left + (width - row) / 2 : left;
			foreach (DiagramNode child in children[node])
			{
				Place(child, childLeft, level + 1);
				childLeft += widths[child] + NodeDistance;
			}
		}

		/// <summary>Lays the link from the parent's bottom to the child's top, at their anchor points where they have them.</summary>
		private void LayLink(DiagramLink link)
		{
			RectangleF o = link.Origin.Bounds, d = link.Destination.Bounds;
			link.OriginAnchor = link.Origin.GetNearestAnchor(new PointF(o.X + o.Width / 2, o.Bottom), false);
			link.DestinationAnchor = link.Destination.GetNearestAnchor(new PointF(d.X + d.Width / 2, d.Top), true);
			PointF start = link.Origin.GetAnchorPosition(link.OriginAnchor) ?? new PointF(o.X + o.Width / 2, o.Bottom);
			PointF end = link.Destination.GetAnchorPosition(link.DestinationAnchor) ?? new PointF(d.X + d.Width / 2, d.Top);
			link.ControlPoints.Clear();
			if (LinkStyle == TreeLayoutLinkType.StraightChildConnections)
			{
				// The cascading shape keeps the down-across-down form when the nodes move later.
				link.Shape = LinkShape.Cascading;
				float midY = end.Y - LevelDistance / 2;
				link.ControlPoints.AddRange(new[] { start, new PointF(start.X, midY), new PointF(end.X, midY), end });
			}
			else
			{
				link.Shape = LinkShape.Polyline;
				link.ControlPoints.AddRange(new[] { start, end });
			}
		}
	}
}
