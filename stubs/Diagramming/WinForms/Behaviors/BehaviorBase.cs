// Stand-in for the diagram library's behaviour classes: a behaviour receives the view's mouse input,
// decides by StartDraw what a press does (create or modify which item) and drives the item through it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Behaviors
{
	/// <summary>The base of custom behaviours; set one as DiagramView.CustomBehavior.</summary>
	public abstract class BehaviorBase
	{
		private InteractionState current;

		protected BehaviorBase(DiagramView diagramView)
		{
			DiagramView = diagramView;
		}

		public DiagramView DiagramView { get; }
		public Diagram Diagram => DiagramView.Diagram;

		/// <summary>The interaction under way, or null.</summary>
		public InteractionState CurrentInteraction => current;

		/// <summary>The cursor for the point, and whether a press there starts an interaction.</summary>
		public virtual CursorHint SetMouseCursor(PointF currentPoint, out bool startInteraction)
		{
			startInteraction = true;
			InteractionState state = HandleAt(currentPoint);
			if (state != null)
				return CursorFor(state.AdjustmentHandle);
			DiagramItem item = Diagram.GetItemAt(currentPoint, true);
			return item is DiagramNode node && node.AllowOutgoingLinks ? CursorHint.AllowLink : CursorHint.Pointer;
		}

		/// <summary>What a press at the point does; the default modifies a selected item by its handle.</summary>
		public virtual InteractionState StartDraw(PointF startPoint)
		{
			return HandleAt(startPoint) ?? new InteractionState(null, null, Action.None);
		}

		/// <summary>The selected item's handle under the point as a Modify state, or null.</summary>
		protected InteractionState HandleAt(PointF point)
		{
			float distance = DiagramView.HandleSize;
			foreach (DiagramItem item in Diagram.Selection.Items)
			{
				AdjustmentHandle handle = item.Locked ? null : item.HitTestHandle(point, distance);
				if (handle != null)
					return new InteractionState(item, handle, Action.Modify);
			}
			return null;
		}

		/// <summary>The behaviour's cursor for the point; where it starts no interaction there, the
		/// selected item's handle under the point (the press modifies that item, StartDraw decides otherwise).</summary>
		private InteractionState HandleIfNotStarting(PointF point, out CursorHint hint)
		{
			bool start;
			hint = SetMouseCursor(point, out start);
			return start ? null : HandleAt(point);
		}

		internal static CursorHint CursorFor(AdjustmentHandle handle)
		{
			switch (handle?.Kind ?? AdjustmentHandles.None)
			{
				case AdjustmentHandles.ResizeTopLeft: case AdjustmentHandles.ResizeBottomRight: return CursorHint.SizeNWSE;
				case AdjustmentHandles.ResizeTopRight: case AdjustmentHandles.ResizeBottomLeft: return CursorHint.SizeNESW;
				case AdjustmentHandles.ResizeTopCenter: case AdjustmentHandles.ResizeBottomCenter: return CursorHint.SizeNS;
				case AdjustmentHandles.ResizeMiddleLeft: case AdjustmentHandles.ResizeMiddleRight: return CursorHint.SizeWE;
				case AdjustmentHandles.Rotate: return CursorHint.Rotate;
				default: return CursorHint.Move;
			}
		}

		public virtual void OnMouseDown(PointF point, MouseButtons button)
		{
			current = null;
			if (button != MouseButtons.Left)
				return;
			CursorHint hint;
			InteractionState state = HandleIfNotStarting(point, out hint) ?? StartDraw(point);
			DiagramItem item = state?.CurrentItem;
			if (state == null || state.Action == Action.None || item == null)
			{
				DiagramItem hit = Diagram.GetItemAt(point, false);
				if (hit != null)
					Diagram.Selection.Change(hit);
				else
					Diagram.Selection.Clear();
				return;
			}
			state.StartPoint = point;
			state.StartBounds = item.GetBounds();
			if (state.Action == Action.Create)
			{
				if (item.Parent == null)
					item.Parent = Diagram;
				if (!item.DoAllowCreate(point, state))
					return;
				item.DoStartCreate(point);
			}
			else if (state.Action == Action.Modify)
			{
				if (!item.Selected)
					Diagram.Selection.Change(item);
				if (!item.DoAllowModify(point, state))
					return;
				item.DoStartModify(point, state);
			}
			current = state;
			DiagramView.Invalidate();
		}

		public virtual void OnMouseMove(PointF point, MouseButtons button)
		{
			if (current == null)
			{
				CursorHint hint;
				InteractionState own = HandleIfNotStarting(point, out hint);
				DiagramView.Cursor = DiagramView.CursorOf(own != null ? CursorFor(own.AdjustmentHandle) : hint);
				return;
			}
			DiagramItem item = current.CurrentItem;
			if (current.Action == Action.Create && item.DoAllowCreate(point, current))
				item.DoUpdateCreate(point);
			else if (current.Action == Action.Modify && item.DoAllowModify(point, current))
				item.DoUpdateModify(point, current);
			if (current.Action == Action.Create && item is DiagramLink link && link.Origin != null)
			{
				DiagramNode target = Diagram.GetNodeAt(point);
				DiagramView.Cursor = DiagramView.CursorOf(target == null || target == link.Origin && !Diagram.AllowSelfLoops ||
					Diagram.LinkAllowed(link.Origin, target) ? CursorHint.AllowLink : CursorHint.DisallowLink);
			}
			DiagramView.Invalidate();
		}

		public virtual void OnMouseUp(PointF point, MouseButtons button)
		{
			InteractionState state = current;
			current = null;
			if (state == null)
				return;
			DiagramItem item = state.CurrentItem;
			if (state.Action == Action.Create)
			{
				// A click without a drag draws nothing; on a node it selects the node, on empty canvas it clears
				// the selection, as the default behaviours do.
				if (Geometry.Distance(state.StartPoint, point) <= DiagramView.HandleSize)
				{
					if (item is DiagramLink clicked && clicked.Origin != null)
						Diagram.Selection.Change(clicked.Origin);
					else if (Diagram.GetItemAt(point, false) == null)
						Diagram.Selection.Clear();
				}
				else if (item.DoAllowCreate(point, state))
				{
					item.DoCompleteCreate(point);
					CompleteCreation(item);
				}
			}
			else if (state.Action == Action.Modify)
			{
				if (item.DoAllowModify(point, state))
					item.DoCompleteModify(point, state);
				if (item is DiagramNode node)
					Diagram.RaiseNodeModified(node);
				else if (item is DiagramLink link)
					Diagram.RaiseLinkModified(link);
			}
			DiagramView.Invalidate();
		}

		/// <summary>Adds the drawn item: a node of some size, or a link whose ends obey the diagram's rules.</summary>
		private void CompleteCreation(DiagramItem item)
		{
			if (item is DiagramNode node)
			{
				RectangleF b = node.Bounds;
				if (b.Width > 0 || b.Height > 0)
					DiagramView.AddCreatedNode(node);
			}
			else if (item is DiagramLink link)
			{
				if (link.Origin == null || link.Destination == null || !Diagram.LinkAllowed(link.Origin, link.Destination))
					return;
				if (!Diagram.ConfirmLinkCreating(link))
					return;
				Diagram.Links.Add(link);
				Diagram.RaiseLinkCreated(link);
				Diagram.Selection.Change(link);
			}
		}

		/// <summary>Draws the item being created, which is not yet in the diagram.</summary>
		internal void DrawInteraction(MindFusion.Drawing.IGraphics graphics)
		{
			if (current != null && current.Action == Action.Create && current.CurrentItem != null)
				current.CurrentItem.Draw(graphics, new RenderOptions());
		}
	}

	/// <summary>Drag on empty space creates a node made by the factory; drag from a node draws a link.</summary>
	public class LinkNodesBehavior<T> : BehaviorBase where T : DiagramNode
	{
		private readonly Func<Diagram, T> createNode;

		public LinkNodesBehavior(DiagramView diagramView, Func<Diagram, T> createNode) : base(diagramView)
		{
			this.createNode = createNode;
		}

		public override InteractionState StartDraw(PointF startPoint)
		{
			InteractionState handle = HandleAt(startPoint);
			if (handle != null)
				return handle;
			DiagramItem hit = Diagram.GetItemAt(startPoint, false);
			if (hit is DiagramNode node)
				return node.AllowOutgoingLinks && !node.Locked
					? new InteractionState(new DiagramLink(Diagram) { Origin = node }, null, Action.Create)
					: new InteractionState(null, null, Action.None);
			if (hit != null)
				return new InteractionState(null, null, Action.None);
			T created = createNode(Diagram);
			return created != null ? new InteractionState(created, null, Action.Create) : new InteractionState(null, null, Action.None);
		}
	}
}
