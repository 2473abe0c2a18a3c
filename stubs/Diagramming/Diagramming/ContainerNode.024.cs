// Stand-in for the diagram library's container node: the child nodes it holds and moves, written from
// part 024's calls (the full container is written by the part 004 helper; join with theirs).
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MindFusion.Diagramming
{
	public abstract partial class DiagramNode
	{
		/// <summary>The container that holds this node, or null.</summary>
		public ContainerNode Container { get; internal set; }

		/// <summary>Whether layouts leave the node where it is.</summary>
		public bool IgnoreLayout { get; set; }
	}

	public partial class ContainerNode
	{
		private readonly List<DiagramNode> children = new List<DiagramNode>();

		/// <summary>The space between the children and the frame.</summary>
		public float Margin { get; set; } = 4;

		/// <summary>Puts the node in the container; it is drawn over the container and moves with it.</summary>
		public void Add(DiagramNode node)
		{
			if (node == null || node == this || children.Contains(node))
				return;
			node.Container?.children.Remove(node);
			children.Add(node);
			node.Container = this;
			Parent?.Nodes.MoveToEnd(node);
			Invalidate();
		}

		/// <summary>Fits the frame around the children: the margin on each side, the caption above.</summary>
		public void UpdateBounds()
		{
			if (children.Count == 0)
				return;
			RectangleF rect = children[0].Bounds;
			foreach (DiagramNode node in children)
				rect = RectangleF.Union(rect, node.Bounds);
			rect = RectangleF.FromLTRB(rect.Left - Margin, rect.Top - Margin - CaptionHeight, rect.Right + Margin, rect.Bottom + Margin);
			SetBounds(rect, true, false);
		}

		/// <summary>Moving the container (its size unchanged) moves the children by as much.</summary>
		protected override void OnBoundsChanged(RectangleF oldBounds, bool moveLinks, bool updateGroups)
		{
			base.OnBoundsChanged(oldBounds, moveLinks, updateGroups);
			RectangleF b = Bounds;
			if (b.Size != oldBounds.Size || b.Location == oldBounds.Location)
				return;
			foreach (DiagramNode node in children)
			{
				RectangleF c = node.Bounds;
				node.Bounds = new RectangleF(c.X + b.X - oldBounds.X, c.Y + b.Y - oldBounds.Y, c.Width, c.Height);
			}
		}
	}
}
