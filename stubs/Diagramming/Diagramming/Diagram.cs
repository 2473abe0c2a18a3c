// Stand-in for the diagram library's Diagram, written from the parts' calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>The diagram document: its nodes and links, defaults for new items, and events.</summary>
	public partial class Diagram
	{
		public Diagram()
		{
			Nodes = new DiagramNodeCollection(this);
			Links = new DiagramLinkCollection(this);
			Selection = new Selection(this);
			Factory = new Factory(this);
			Items = new DiagramItemList(this);
		}

		public DiagramNodeCollection Nodes { get; }
		public DiagramLinkCollection Links { get; }
		/// <summary>Every node and link; adding or removing here adds to or removes from the diagram.</summary>
		public DiagramItemCollection Items { get; }
		public Selection Selection { get; }
		public Factory Factory { get; }

		public RectangleF Bounds { get; set; } = new RectangleF(0, 0, 210, 297);
		public MeasureUnit MeasureUnit { get; set; } = MeasureUnit.Millimeter;
		public MindFusion.Drawing.Brush BackBrush { get; set; } = new MindFusion.Drawing.SolidBrush(Color.White);
		public Font Font { get; set; } = new Font("Microsoft Sans Serif", 10, GraphicsUnit.Point);

		public Shape DefaultShape { get; set; } = Shapes.Rectangle;
		public LinkShape LinkShape { get; set; } = LinkShape.Polyline;
		public short LinkSegments { get; set; } = 1;
		public Shape LinkHeadShape { get; set; } = ArrowHeads.Triangle;
		public float LinkHeadShapeSize { get; set; } = 5;
		public int ActiveLayer { get; set; } = -1;

		public Style Style { get; set; }
		public Theme Theme { get; set; }
		public DiagramStyle DiagramStyle { get; } = new DiagramStyle();
		public ShapeNodeStyle ShapeNodeStyle { get; } = new ShapeNodeStyle();
		public DiagramLinkStyle DiagramLinkStyle { get; } = new DiagramLinkStyle();

		public event EventHandler<NodeEventArgs> NodeCreated;
		public event EventHandler<LinkEventArgs> LinkCreated;
		public event EventHandler<NodeEventArgs> NodeSelected;
		public event EventHandler<NodeEventArgs> NodeDeselected;
		public event EventHandler<LinkEventArgs> LinkSelected;
		public event EventHandler<LinkEventArgs> LinkDeselected;
		public event EventHandler<NodeEventArgs> NodeModified;
		public event EventHandler<LinkEventArgs> LinkModified;

		/// <summary>Raised when the diagram must be painted again; the views listen to it.</summary>
		internal event EventHandler Repaint;

		/// <summary>Adds a node or a link to the diagram.</summary>
		public void Add(DiagramItem item)
		{
			if (item is DiagramNode node)
				Nodes.Add(node);
			else if (item is DiagramLink link)
				Links.Add(link);
		}

		public void Remove(DiagramItem item)
		{
			if (item is DiagramNode node)
				Nodes.Remove(node);
			else if (item is DiagramLink link)
				Links.Remove(link);
		}

		/// <summary>Removes every item.</summary>
		public virtual void ClearAll()
		{
			Selection.Clear();
			Links.Clear();
			Nodes.Clear();
		}

		internal virtual void OnItemAdded(DiagramItem item)
		{
			item.Parent = this;
			if (!Items.Contains(item))
				Items.Add(item);
			if (item is DiagramLink link)
			{
				link.Origin?.OutgoingLinks.Add(link);
				link.Destination?.IncomingLinks.Add(link);
				if (link.ControlPoints.Count == 0)
					link.UpdateFromNodes();
			}
			Invalidate();
		}

		internal virtual void OnItemRemoved(DiagramItem item)
		{
			Selection.RemoveItem(item);
			Items.Remove(item);
			if (item is DiagramNode node)
			{
				foreach (DiagramLink link in node.GetAllLinks())
					Links.Remove(link);
				OnNodeRemovedFromGroups(node);
			}
			else if (item is DiagramLink link)
			{
				link.Origin?.OutgoingLinks.Remove(link);
				link.Destination?.IncomingLinks.Remove(link);
			}
			Invalidate();
		}

		/// <summary>The topmost node under the point, or null.</summary>
		public DiagramNode GetNodeAt(PointF point)
		{
			for (int i = Nodes.Count - 1; i >= 0; i--)
				if (Nodes[i].Visible && Nodes[i].HitTest(point))
					return Nodes[i];
			return null;
		}

		public DiagramLink GetLinkAt(PointF point, float maxDistance)
		{
			return GetLinkAt(point, maxDistance, false);
		}

		/// <summary>The topmost link within the distance of the point; locked links are skipped when asked.</summary>
		public DiagramLink GetLinkAt(PointF point, float maxDistance, bool excludeLocked)
		{
			for (int i = Links.Count - 1; i >= 0; i--)
			{
				DiagramLink link = Links[i];
				if (link.Visible && !(excludeLocked && link.Locked) && link.HitTest(point, maxDistance))
					return link;
			}
			return null;
		}

		/// <summary>The topmost item under the point: nodes first, then links.</summary>
		public DiagramItem GetItemAt(PointF point, bool excludeLocked)
		{
			for (int i = Nodes.Count - 1; i >= 0; i--)
				if (Nodes[i].Visible && !(excludeLocked && Nodes[i].Locked) && Nodes[i].HitTest(point))
					return Nodes[i];
			return GetLinkAt(point, 2, excludeLocked);
		}

		/// <summary>Sets the bounds to the items' extent plus the margin.</summary>
		public bool ResizeToFitItems(float margin)
		{
			return ResizeToFitItems(margin, false);
		}

		/// <summary>The extent of all items.</summary>
		public RectangleF GetContentBounds(bool onlySelected, bool onlyVisible)
		{
			RectangleF result = RectangleF.Empty;
			foreach (DiagramItem item in Items)
			{
				if ((onlySelected && !item.Selected) || (onlyVisible && !item.Visible))
					continue;
				RectangleF r = item.GetRepaintRect(false);
				result = result.IsEmpty ? r : RectangleF.Union(result, r);
			}
			return result;
		}

		public void Invalidate()
		{
			Repaint?.Invoke(this, EventArgs.Empty);
		}

		public void Invalidate(RectangleF rect)
		{
			Invalidate();
		}

		internal Style StyleOf(DiagramItem item)
		{
			if (item is ShapeNode)
				return ShapeNodeStyle;
			if (item is TableNode)
				return TableNodeStyle;
			if (item is DiagramLink)
				return DiagramLinkStyle;
			return null;
		}

		/// <summary>The item's styles, the first asked first: its type's style, the theme's for its type, the diagram's style,
		/// then the diagram style (the theme's, then its own). Any of them may be null.</summary>
		private Style[] StylesOf(DiagramItem item) =>
			new[] { StyleOf(item), Theme?.FindStyle(item.GetType()), Style, Theme?.GetStyle(typeof(Diagram)), DiagramStyle };

		/// <summary>The first value the item's styles give.</summary>
		internal T StyleValue<T>(DiagramItem item, Func<Style, T> value) where T : class
		{
			foreach (Style style in StylesOf(item))
			{
				T result = style != null ? value(style) : null;
				if (result != null)
					return result;
			}
			return null;
		}

		internal MindFusion.Drawing.Pen StylePen(DiagramItem item)
		{
			MindFusion.Drawing.Brush stroke = StyleValue(item, s => s.Stroke);
			if (stroke == null)
				return null;
			object thickness = StyleValue(item, s => (object)s.StrokeThickness);
			object dash = StyleValue(item, s => (object)s.StrokeDashStyle);
			var pen = new MindFusion.Drawing.Pen(stroke.MainColor, thickness != null ? (float)(double)thickness : 0);
			if (dash != null)
				pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)dash;
			return pen;
		}

		internal void RaiseNodeCreated(DiagramNode node) => NodeCreated?.Invoke(this, new NodeEventArgs(node));
		internal void RaiseLinkCreated(DiagramLink link) => LinkCreated?.Invoke(this, new LinkEventArgs(link));
		internal void RaiseNodeModified(DiagramNode node) => NodeModified?.Invoke(this, new NodeEventArgs(node));
		internal void RaiseLinkModified(DiagramLink link) => LinkModified?.Invoke(this, new LinkEventArgs(link));

		internal void RaiseSelected(DiagramItem item)
		{
			if (item is DiagramNode node)
				NodeSelected?.Invoke(this, new NodeEventArgs(node));
			else if (item is DiagramLink link)
				LinkSelected?.Invoke(this, new LinkEventArgs(link));
		}

		internal void RaiseDeselected(DiagramItem item)
		{
			if (item is DiagramNode node)
				NodeDeselected?.Invoke(this, new NodeEventArgs(node));
			else if (item is DiagramLink link)
				LinkDeselected?.Invoke(this, new LinkEventArgs(link));
		}
	}
}
