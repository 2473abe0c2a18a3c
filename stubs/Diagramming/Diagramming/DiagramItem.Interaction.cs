// Stand-in for the diagram library's item interaction protocol: how an item is created and modified
// with the mouse, hit-tested for handles and draws them; custom behaviours and custom items build on it.
using System;
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>What a mouse interaction does to its item.</summary>
	public enum Action
	{
		None, Create, Modify, Split
	}

	/// <summary>A place on an item that the mouse can drag.</summary>
	public abstract class AdjustmentHandle
	{
		/// <summary>The built-in work the handle stands for: a resize handle, Move, Rotate or None.</summary>
		public virtual AdjustmentHandles Kind => AdjustmentHandles.None;
	}

	/// <summary>A node's handle: 0-7 resize (corners, then edge middles clockwise from the top), 8 move, 9 rotate.</summary>
	public class NodeAdjustmentHandle : AdjustmentHandle
	{
		public NodeAdjustmentHandle(int handleType)
		{
			HandleType = handleType;
		}

		public int HandleType { get; }

		public override AdjustmentHandles Kind =>
			HandleType >= 0 && HandleType < 8 ? (AdjustmentHandles)(1 << HandleType)
			: HandleType == 8 ? AdjustmentHandles.Move : HandleType == 9 ? AdjustmentHandles.Rotate : AdjustmentHandles.None;
	}

	/// <summary>A link's control point.</summary>
	public class LinkAdjustmentHandle : AdjustmentHandle
	{
		public LinkAdjustmentHandle(int controlPointIndex)
		{
			ControlPointIndex = controlPointIndex;
		}

		public int ControlPointIndex { get; }
	}

	/// <summary>The item, handle and action of the mouse interaction under way.</summary>
	public class InteractionState
	{
		public InteractionState(DiagramItem currentItem, AdjustmentHandle adjustmentHandle, Action action)
		{
			CurrentItem = currentItem;
			AdjustmentHandle = adjustmentHandle;
			Action = action;
		}

		public DiagramItem CurrentItem { get; }
		public AdjustmentHandle AdjustmentHandle { get; }
		public Action Action { get; }

		/// <summary>Where the interaction started, and the item's bounds then.</summary>
		public PointF StartPoint { get; internal set; }
		internal RectangleF StartBounds { get; set; }
	}

	/// <summary>The look of selection handles.</summary>
	public class HandlesVisualStyle
	{
		public MindFusion.Drawing.Pen HandlePen { get; set; } = new MindFusion.Drawing.Pen(Color.Black);
		public MindFusion.Drawing.Brush HandleBrush { get; set; } = new MindFusion.Drawing.SolidBrush(Color.White);
		public MindFusion.Drawing.Brush DisabledHandleBrush { get; set; } = new MindFusion.Drawing.SolidBrush(Color.LightGray);

		/// <summary>The side of a handle in diagram units at the view's zoom.</summary>
		internal float Size { get; set; } = 2;
	}

	public partial class Diagram
	{
		private float? adjustmentHandlesSize;

		/// <summary>The side of the selection handles in diagram units: 2 mm unless set.</summary>
		public float AdjustmentHandlesSize
		{
			get { return adjustmentHandlesSize ?? 2 / 25.4f / MeasureUnit.Inches; }
			set { adjustmentHandlesSize = value; Invalidate(); }
		}
	}

	public abstract partial class DiagramItem
	{
		protected virtual bool AllowCreate(PointF currentPoint, InteractionState interactionState) => true;
		protected virtual bool AllowModify(PointF currentPoint, InteractionState interactionState) => !Locked;

		protected virtual void StartCreate(PointF startPoint) { }
		protected virtual void UpdateCreate(PointF currentPoint) { }
		protected virtual void CompleteCreate(PointF endPoint) { }
		protected virtual void StartModify(PointF startPoint, InteractionState interactionState) { }
		protected virtual void UpdateModify(PointF currentPoint, InteractionState interactionState) { }
		protected virtual void CompleteModify(PointF endPoint, InteractionState interactionState) { }

		/// <summary>The handle under the point, within the distance; null when none.</summary>
		public virtual AdjustmentHandle HitTestHandle(PointF point, float distance) => null;

		public AdjustmentHandle HitTestHandle(PointF point) =>
			HitTestHandle(point, Parent != null ? Parent.AdjustmentHandlesSize / 2 : 1);

		/// <summary>Draws the selection handles.</summary>
		public virtual void DrawHandles(IGraphics graphics, HandlesVisualStyle handlesVisualStyle, RenderOptions renderOptions) { }

		// The views drive the protected steps through these.
		internal bool DoAllowCreate(PointF p, InteractionState s) => AllowCreate(p, s);
		internal bool DoAllowModify(PointF p, InteractionState s) => AllowModify(p, s);
		internal void DoStartCreate(PointF p) => StartCreate(p);
		internal void DoUpdateCreate(PointF p) => UpdateCreate(p);
		internal void DoCompleteCreate(PointF p) => CompleteCreate(p);
		internal void DoStartModify(PointF p, InteractionState s) => StartModify(p, s);
		internal void DoUpdateModify(PointF p, InteractionState s) => UpdateModify(p, s);
		internal void DoCompleteModify(PointF p, InteractionState s) => CompleteModify(p, s);
	}
}
