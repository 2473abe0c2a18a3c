// Stand-in for the diagram library's link: laying its points out again after they or their count change.
using System.Drawing;

namespace MindFusion.Diagramming
{
	public partial class DiagramLink
	{
		/// <summary>Takes the control points as they now are: the segment count follows them and the views repaint.</summary>
		public void UpdateFromPoints()
		{
			if (ControlPoints.Count >= 2)
				segmentCount = (short)(ControlPoints.Count - 1);
			Invalidate();
		}

		/// <summary>A cascading link of several segments is laid out from its nodes; others get SegmentCount
		/// straight segments between their ends.</summary>
		private void ResetPoints()
		{
			if (Shape == LinkShape.Cascading && segmentCount > 1 && Origin != null && Destination != null)
			{
				UpdateFromNodes();
				return;
			}
			PointF start = StartPoint, end = EndPoint;
			int segments = System.Math.Max(1, (int)segmentCount);
			ControlPoints.Clear();
			for (int i = 0; i <= segments; i++)
			{
				float t = (float)i / segments;
				ControlPoints.Add(new PointF(start.X + (end.X - start.X) * t, start.Y + (end.Y - start.Y) * t));
			}
			Invalidate();
		}
	
		/// <summary>The control point near the point.</summary>
		public override AdjustmentHandle HitTestHandle(PointF point, float distance)
		{
			for (int i = 0; i < ControlPoints.Count; i++)
				if (System.Math.Abs(ControlPoints[i].X - point.X) <= distance && System.Math.Abs(ControlPoints[i].Y - point.Y) <= distance)
					return new LinkAdjustmentHandle(i);
			return null;
		}

		/// <summary>Drawing a link starts at the origin's outline (or the point) and follows the mouse.</summary>
		protected override void StartCreate(PointF startPoint)
		{
			ControlPoints.Clear();
			PointF start = Origin != null ? Origin.GetIntersection(startPoint) : startPoint;
			ControlPoints.Add(start);
			ControlPoints.Add(startPoint);
		}

		protected override void UpdateCreate(PointF currentPoint)
		{
			EndPoint = currentPoint;
		}

		/// <summary>Ends on the node under the point, laid out between the nodes; without one the link stays loose.</summary>
		protected override void CompleteCreate(PointF endPoint)
		{
			DiagramNode target = Parent?.GetNodeAt(endPoint);
			if (target != null)
			{
				Destination = target;
				UpdateFromNodes();
			}
			else
			{
				EndPoint = endPoint;
			}
		}

		protected override void UpdateModify(PointF currentPoint, InteractionState interactionState)
		{
			if (interactionState.AdjustmentHandle is LinkAdjustmentHandle handle && handle.ControlPointIndex < ControlPoints.Count)
				ControlPoints[handle.ControlPointIndex] = currentPoint;
			Invalidate();
		}

		protected override void CompleteModify(PointF endPoint, InteractionState interactionState)
		{
			UpdateModify(endPoint, interactionState);
			UpdateFromPoints();
		}
	}
}
