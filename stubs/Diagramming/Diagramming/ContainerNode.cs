// Stand-in for the diagram library's container node, written from the parts' calls: a captioned box
// that holds child nodes, moves them with it and fits itself around them.
using System;
using System.Collections.Generic;
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public class ContainerNodeStyle : Style
	{
	}

	/// <summary>A node with a caption band over an area that holds other nodes; its children move with it
	/// and are drawn over it.</summary>
	public partial class ContainerNode : DiagramNode
	{
		// The space kept between the children and the container's edges by UpdateBounds.
		private const float Margin = 2;
		private readonly List<DiagramNode> children = new List<DiagramNode>();

		public ContainerNode() : this(null)
		{
		}

		public ContainerNode(Diagram parent) : base(parent)
		{
			// Links between the children cross their container, so the router does not go around it.
			Obstacle = false;
		}

		public string Caption { get; set; } = "";
		public float CaptionHeight { get; set; } = 6;
		/// <summary>The colour of the caption text.</summary>
		public MindFusion.Drawing.Brush CaptionBrush { get; set; }
		/// <summary>The fill of the caption band; without it the container's brush shows through.</summary>
		public MindFusion.Drawing.Brush CaptionBackBrush { get; set; }
		/// <summary>Whether the user may put nodes into the container.</summary>
		public bool AllowAddChildren { get; set; } = true;
		/// <summary>Whether UpdateBounds enlarges the container to hold its children.</summary>
		public bool AutoGrow { get; set; } = true;
		/// <summary>Whether UpdateBounds makes the container smaller to fit its children closely.</summary>
		public bool AutoShrink { get; set; }
		/// <summary>Whether the container shows a fold button (folding is not drawn here).</summary>
		public bool Foldable { get; set; }

		/// <summary>Puts the node into the container (taking it out of any other), adding it to the diagram
		/// when it is not there yet, and draws it over the container.</summary>
		public void Add(DiagramNode node)
		{
			if (node == null || node == this || node.Container == this)
				return;
			node.Container?.Remove(node);
			children.Add(node);
			node.Container = this;
			if (Parent == null)
				return;
			if (!Parent.Nodes.Contains(node))
				Parent.Nodes.Add(node);
			else if (Parent.Nodes.IndexOf(node) < Parent.Nodes.IndexOf(this))
				Parent.Nodes.MoveToEnd(node);
			Invalidate();
		}

		/// <summary>Takes the node out of the container; it stays on the diagram.</summary>
		public void Remove(DiagramNode node)
		{
			if (node != null && children.Remove(node))
				node.Container = null;
		}

		/// <summary>Fits the bounds to the children plus a margin and the caption: larger with AutoGrow,
		/// smaller with AutoShrink.</summary>
		public void UpdateBounds()
		{
			RectangleF content = RectangleF.Empty;
			foreach (DiagramNode child in Children())
				content = content.IsEmpty ? child.Bounds : RectangleF.Union(content, child.Bounds);
			if (content.IsEmpty)
				return;
			RectangleF need = RectangleF.FromLTRB(content.Left - Margin, content.Top - Margin - CaptionHeight,
				content.Right + Margin, content.Bottom + Margin);
			RectangleF b = Bounds;
			float l = b.Left, t = b.Top, r = b.Right, btm = b.Bottom;
			if (AutoGrow)
			{
				l = Math.Min(l, need.Left); t = Math.Min(t, need.Top);
				r = Math.Max(r, need.Right); btm = Math.Max(btm, need.Bottom);
			}
			if (AutoShrink)
			{
				l = Math.Max(l, need.Left); t = Math.Max(t, need.Top);
				r = Math.Min(r, need.Right); btm = Math.Min(btm, need.Bottom);
			}
			// Only the container changes here; its children stay where they are.
			SetBounds(RectangleF.FromLTRB(l, t, r, btm), true, false);
		}

		/// <summary>The children still on the container's diagram.</summary>
		private List<DiagramNode> Children()
		{
			children.RemoveAll(child => Parent != null && !Parent.Nodes.Contains(child));
			return new List<DiagramNode>(children);
		}

		/// <summary>A moved container takes its children along by the move of its top left corner.</summary>
		protected override void OnBoundsChanged(RectangleF oldBounds, bool moveLinks, bool updateGroups)
		{
			base.OnBoundsChanged(oldBounds, moveLinks, updateGroups);
			float dx = Bounds.X - oldBounds.X, dy = Bounds.Y - oldBounds.Y;
			if (!updateGroups || (dx == 0 && dy == 0))
				return;
			foreach (DiagramNode child in Children())
			{
				RectangleF c = child.Bounds;
				child.Bounds = new RectangleF(c.X + dx, c.Y + dy, c.Width, c.Height);
			}
		}

		/// <summary>Draws the body, the caption band with its text, and the outline.</summary>
		public override void DrawLocal(IGraphics graphics, RenderOptions options)
		{
			RectangleF rect = GetLocalBounds();
			using (System.Drawing.Brush fill = EffectiveBrush.CreateGdiBrush(rect))
				graphics.FillRectangle(fill, rect);
			var caption = new RectangleF(0, 0, rect.Width, Math.Min(CaptionHeight, rect.Height));
			if (CaptionBackBrush != null && caption.Height > 0)
				using (System.Drawing.Brush fill = CaptionBackBrush.CreateGdiBrush(caption))
					graphics.FillRectangle(fill, caption);
			if (options.EnableText && !string.IsNullOrEmpty(Caption) && caption.Height > 0)
			{
				using (var brush = new System.Drawing.SolidBrush(CaptionBrush?.MainColor ?? TextColor))
				using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center,
					Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap })
					graphics.DrawString(Caption, EffectiveFont, brush, caption, format);
			}
			using (System.Drawing.Pen pen = EffectivePen.CreateGdiPen(graphics))
			{
				graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
				if (caption.Height > 0 && caption.Height < rect.Height)
					graphics.DrawLine(pen, 0, caption.Height, rect.Width, caption.Height);
			}
		}
	}

	public abstract partial class DiagramNode
	{
		/// <summary>The container that holds this node, or null.</summary>
		public ContainerNode Container { get; internal set; }

		/// <summary>Whether the point lies on the node.</summary>
		public bool ContainsPoint(PointF point) => HitTest(point);
	}

	public partial class Factory
	{
		public ContainerNode CreateContainerNode(float x, float y, float width, float height)
		{
			return Add(new ContainerNode(diagram), new RectangleF(x, y, width, height));
		}
	}
}
