// Stand-in for the diagram library's WinForms view: the end of drawing a link, with the link cursors,
// routed previews and links released away from nodes.
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		private PointF[] linkPreview;

		/// <summary>The cursor shown while a link being drawn may end under the mouse.</summary>
		public Cursor AllowLinkCursor { get; set; } = Cursors.Hand;

		/// <summary>The cursor shown while a link being drawn may not end under the mouse.</summary>
		public Cursor DisallowLinkCursor { get; set; } = Cursors.No;

		/// <summary>While a link is dragged from dragNode: shows whether it may end at the point and routes
		/// its preview when routing while creating.</summary>
		private void DragLinkTo(PointF p)
		{
			DiagramNode target = diagram.GetNodeAt(p) ?? SnapTarget(p);
			bool allowed = target != null
				? target.AllowIncomingLinks && (target != dragNode || diagram.AllowSelfLoops)
				: diagram.AllowUnconnectedLinks;
			Cursor = allowed ? AllowLinkCursor : DisallowLinkCursor;
			linkPreview = null;
			if (diagram.RouteLinks && diagram.LinkRouter != null &&
				(diagram.RoutingOptions.TriggerRerouting & RerouteLinks.WhileCreating) != 0)
			{
				var preview = new DiagramLink(diagram, dragNode, target ?? new DummyNode(diagram, p));
				if (diagram.LinkRouter.RouteLink(preview))
					linkPreview = preview.ControlPoints.ToArray();
			}
		}

		/// <summary>The rubber band of a link being drawn: its routed preview or a line to the mouse.</summary>
		private void DrawLinkPreview(IGraphics graphics, System.Drawing.Pen pen)
		{
			if (linkPreview != null && linkPreview.Length > 1)
				graphics.DrawLines(pen, linkPreview);
			else
				graphics.DrawLine(pen, dragNode.GetCenter(), dragCurrent);
		}

		private void EndLinkDrag()
		{
			Cursor = Cursors.Default;
			linkPreview = null;
		}

		/// <summary>Routes a link the user has drawn when the diagram routes new links.</summary>
		private void RouteDrawnLink(DiagramLink link)
		{
			if (!diagram.RouteLinks)
				return;
			link.AutoRoute = true;
			if ((diagram.RoutingOptions.TriggerRerouting & RerouteLinks.WhenCreated) != 0)
				link.Route();
		}

		/// <summary>A link released away from any node connects to a node within the snap distance, else,
		/// where unconnected links are allowed, ends on a DummyNode at the point.</summary>
		private void EndLinkAway(DiagramNode origin, PointF p)
		{
			if (diagram.GetNodeAt(p) != null)
				return;
			DiagramNode target = SnapTarget(p);
			if (target != null ? !target.AllowIncomingLinks || (target == origin && !diagram.AllowSelfLoops) : !diagram.AllowUnconnectedLinks)
				return;
			var link = new DiagramLink(diagram, origin, target ?? new DummyNode(diagram, p));
			diagram.Links.Add(link);
			RouteDrawnLink(link);
			diagram.RaiseLinkCreated(link);
			// The handlers may have removed the link.
			if (diagram.SelectAfterCreate && diagram.Links.Contains(link))
				diagram.Selection.Change(link);
		}

		/// <summary>The nearest node within the auto-snap distance of the point, when links snap.</summary>
		private DiagramNode SnapTarget(PointF p)
		{
			if (!diagram.AutoSnapLinks)
				return null;
			DiagramNode nearest = null;
			float best = diagram.AutoSnapDistance;
			foreach (DiagramNode node in diagram.Nodes)
			{
				RectangleF b = node.Bounds;
				float dx = System.Math.Max(0, System.Math.Max(b.Left - p.X, p.X - b.Right));
				float dy = System.Math.Max(0, System.Math.Max(b.Top - p.Y, p.Y - b.Bottom));
				float distance = (float)System.Math.Sqrt(dx * dx + dy * dy);
				if (node.Visible && distance <= best)
				{
					nearest = node;
					best = distance;
				}
			}
			return nearest;
		}
	}
}
