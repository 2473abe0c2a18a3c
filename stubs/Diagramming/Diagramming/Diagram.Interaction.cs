// Stand-in for the diagram library's Diagram: the rules and events of the user's interaction
// (clicks, creation, deletion, text editing, background drawing), written from the parts' calls.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		/// <summary>Whether the user may draw a link from a node to itself.</summary>
		public bool AllowSelfLoops { get; set; } = true;

		/// <summary>Whether the user may draw a second link between the same origin and destination.</summary>
		public bool AllowLinksRepeat { get; set; } = true;

		public HandlesStyle ShapeHandlesStyle { get; set; } = HandlesStyle.SquareHandles;
		public HandlesStyle LinkHandlesStyle { get; set; } = HandlesStyle.SquareHandles;

		/// <summary>Whether the handles a node does not allow are drawn (grey) when it is selected.</summary>
		public bool ShowDisabledHandles { get; set; } = true;

		public event EventHandler<DiagramEventArgs> Clicked;
		public event EventHandler<DiagramEventArgs> DoubleClicked;
		public event EventHandler<NodeEventArgs> NodeClicked;
		public event EventHandler<NodeEventArgs> NodeDoubleClicked;
		public event EventHandler<LinkEventArgs> LinkClicked;
		public event EventHandler<LinkEventArgs> LinkDoubleClicked;
		public event EventHandler<NodeValidationEventArgs> NodeCreating;
		public event EventHandler<LinkValidationEventArgs> LinkCreating;
		public event EventHandler<NodeValidationEventArgs> NodeDeleting;
		public event EventHandler<LinkValidationEventArgs> LinkDeleting;
		public event EventHandler<NodeEventArgs> NodeDeleted;
		public event EventHandler<LinkEventArgs> LinkDeleted;
		public event EventHandler<NodeValidationEventArgs> NodeTextEditing;
		public event EventHandler<LinkValidationEventArgs> LinkTextEditing;
		public event EventHandler<EditNodeTextEventArgs> NodeTextEdited;
		public event EventHandler<EditLinkTextEventArgs> LinkTextEdited;

		/// <summary>Raised on every paint after the background brush, under the items.</summary>
		public event EventHandler<DiagramEventArgs> DrawBackground;

		partial void DrawBackgroundOverlay(IGraphics graphics, RectangleF clip)
		{
			DrawBackground?.Invoke(this, new DiagramEventArgs(graphics, clip));
		}

		/// <summary>Whether a link from the origin to the destination obeys the diagram's rules.</summary>
		internal bool LinkAllowed(DiagramNode origin, DiagramNode destination)
		{
			if (origin == null || destination == null || !origin.AllowOutgoingLinks || !destination.AllowIncomingLinks)
				return false;
			if (origin == destination && !AllowSelfLoops)
				return false;
			if (!AllowLinksRepeat && origin.OutgoingLinks.Any(l => l.Destination == destination))
				return false;
			return true;
		}

		internal void RaiseClicked(DiagramItem item, PointF point, MouseButtons button)
		{
			if (item is DiagramNode node)
				NodeClicked?.Invoke(this, new NodeEventArgs(node, point, button));
			else if (item is DiagramLink link)
				LinkClicked?.Invoke(this, new LinkEventArgs(link, point, button));
			else
				Clicked?.Invoke(this, new DiagramEventArgs(point, button));
		}

		internal void RaiseDoubleClicked(DiagramItem item, PointF point, MouseButtons button)
		{
			if (item is DiagramNode node)
				NodeDoubleClicked?.Invoke(this, new NodeEventArgs(node, point, button));
			else if (item is DiagramLink link)
				LinkDoubleClicked?.Invoke(this, new LinkEventArgs(link, point, button));
			else
				DoubleClicked?.Invoke(this, new DiagramEventArgs(point, button));
		}

		/// <summary>Asks the handlers whether the node may be created; true when none cancels.</summary>
		internal bool ConfirmNodeCreating(DiagramNode node) => Confirm(NodeCreating, new NodeValidationEventArgs(node));

		internal bool ConfirmLinkCreating(DiagramLink link) => Confirm(LinkCreating, new LinkValidationEventArgs(link));

		internal bool ConfirmTextEditing(DiagramItem item)
		{
			if (item is DiagramNode node)
				return Confirm(NodeTextEditing, new NodeValidationEventArgs(node));
			if (item is DiagramLink link)
				return Confirm(LinkTextEditing, new LinkValidationEventArgs(link));
			return true;
		}

		internal void RaiseTextEdited(DiagramItem item, string oldText, string newText)
		{
			if (item is DiagramNode node)
				NodeTextEdited?.Invoke(this, new EditNodeTextEventArgs(node, oldText, newText));
			else if (item is DiagramLink link)
				LinkTextEdited?.Invoke(this, new EditLinkTextEventArgs(link, oldText, newText));
		}

		/// <summary>Removes the item as the user's Delete does: asks the Deleting handlers, then raises Deleted.</summary>
		internal bool DeleteByUser(DiagramItem item)
		{
			if (item.Locked || !Items.Contains(item))
				return false;
			if (item is DiagramNode node)
			{
				if (!Confirm(NodeDeleting, new NodeValidationEventArgs(node)))
					return false;
				Remove(node);
				NodeDeleted?.Invoke(this, new NodeEventArgs(node));
			}
			else if (item is DiagramLink link)
			{
				if (!Confirm(LinkDeleting, new LinkValidationEventArgs(link)))
					return false;
				Remove(link);
				LinkDeleted?.Invoke(this, new LinkEventArgs(link));
			}
			return true;
		}

		private bool Confirm<T>(EventHandler<T> handler, T args) where T : EventArgs
		{
			handler?.Invoke(this, args);
			return !((args as NodeValidationEventArgs)?.Cancel ?? (args as LinkValidationEventArgs)?.Cancel ?? false);
		}
	}

	public class EditNodeTextEventArgs : NodeEventArgs
	{
		public EditNodeTextEventArgs(DiagramNode node, string oldText, string newText) : base(node)
		{
			OldText = oldText;
			NewText = newText;
		}

		public string OldText { get; }
		public string NewText { get; }
	}

	public class EditLinkTextEventArgs : LinkEventArgs
	{
		public EditLinkTextEventArgs(DiagramLink link, string oldText, string newText) : base(link)
		{
			OldText = oldText;
			NewText = newText;
		}

		public string OldText { get; }
		public string NewText { get; }
	}
}
