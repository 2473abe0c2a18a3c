// Stand-in for the diagram library's interaction settings and click/delete events, the minimum part 021
// needs (the mouse interaction belongs to its owner; this file gives way to it when merged).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming
{
	public enum HandlesStyle
	{
		SquareHandles, DashFrame, HatchFrame, InvisibleMove, MoveOnly, EasyMove, HatchHandles, HatchHandles2, HatchHandles3
	}

	public partial class Diagram
	{
		public bool AllowLinksRepeat { get; set; } = true;
		public bool AllowSelfLoops { get; set; } = true;
		public bool AllowSplitLinks { get; set; }
		public bool LinkEndsMovable { get; set; } = true;
		public bool SelectAfterCreate { get; set; } = true;
		public HandlesStyle ShapeHandlesStyle { get; set; } = HandlesStyle.SquareHandles;

		public event EventHandler<NodeEventArgs> NodeClicked;
		public event EventHandler<NodeValidationEventArgs> NodeDeleting;
		public event EventHandler<LinkValidationEventArgs> LinkDeleting;

		internal void RaiseNodeClicked(DiagramNode node, PointF point, MouseButtons button) =>
			NodeClicked?.Invoke(this, new NodeEventArgs(node, point, button));

		/// <summary>Asks the handlers whether the user may delete the item.</summary>
		internal bool ConfirmDelete(DiagramItem item)
		{
			if (item is DiagramNode node)
			{
				var args = new NodeValidationEventArgs(node);
				NodeDeleting?.Invoke(this, args);
				return !args.Cancel;
			}
			if (item is DiagramLink link)
			{
				var args = new LinkValidationEventArgs(link);
				LinkDeleting?.Invoke(this, args);
				return !args.Cancel;
			}
			return true;
		}

		/// <summary>Sets the bounds to the (visible) items' extent plus the margin.</summary>
		public bool ResizeToFitItems(float margin, bool onlyVisible)
		{
			RectangleF rect = GetContentBounds(false, onlyVisible);
			if (rect.IsEmpty)
				return false;
			rect.Inflate(margin, margin);
			Bounds = rect;
			Invalidate();
			return true;
		}
	}
}
