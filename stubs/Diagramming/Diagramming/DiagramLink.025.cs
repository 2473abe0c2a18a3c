// Stand-in piece of the diagram library's link written for part 025 (the routing owner's version may
// replace it): a cascading link whose ends sit on anchor points leaves and enters along the side
// the anchor point is on.
using System;
using System.Drawing;

namespace MindFusion.Diagramming
{
	public partial class DiagramLink
	{
		/// <summary>False when an end has no anchor point, leaving the plain cascading points.</summary>
		private bool SetAnchoredCascadingPoints()
		{
			PointF? a = Origin.GetAnchorPosition(OriginAnchor), b = Destination.GetAnchorPosition(DestinationAnchor);
			if (a == null || b == null || Origin == Destination || Origin.AnchorPattern == null || Destination.AnchorPattern == null ||
				OriginAnchor >= Origin.AnchorPattern.Points.Count || DestinationAnchor >= Destination.AnchorPattern.Points.Count)
				return false;
			PointF start = a.Value, end = b.Value;
			RectangleF o = Origin.Bounds, d = Destination.Bounds;
			AnchorPoint oa = Origin.AnchorPattern.Points[OriginAnchor], da = Destination.AnchorPattern.Points[DestinationAnchor];
			bool startSide = oa.X <= 0 || oa.X >= 100, endSide = da.X <= 0 || da.X >= 100;
			const float gap = 5;
			ControlPoints.Clear();
			ControlPoints.Add(start);
			if (!startSide && !endSide)
			{
				if (end.Y > start.Y)
				{
					float midY = (start.Y + end.Y) / 2;
					ControlPoints.Add(new PointF(start.X, midY));
					ControlPoints.Add(new PointF(end.X, midY));
				}
				else
				{
					// Back up to a node above: around the right of both nodes.
					float x = Math.Max(o.Right, d.Right) + gap;
					ControlPoints.Add(new PointF(start.X, start.Y + gap));
					ControlPoints.Add(new PointF(x, start.Y + gap));
					ControlPoints.Add(new PointF(x, end.Y - gap));
					ControlPoints.Add(new PointF(end.X, end.Y - gap));
				}
			}
			else if (startSide && !endSide)
			{
				if (end.Y > start.Y)
					ControlPoints.Add(new PointF(end.X, start.Y));
				else
				{
					float x = Math.Max(start.X, d.Right) + gap;
					ControlPoints.Add(new PointF(x, start.Y));
					ControlPoints.Add(new PointF(x, end.Y - gap));
					ControlPoints.Add(new PointF(end.X, end.Y - gap));
				}
			}
			else if (!startSide)
			{
				ControlPoints.Add(new PointF(start.X, end.Y));
			}
			else
			{
				float midX = (start.X + end.X) / 2;
				ControlPoints.Add(new PointF(midX, start.Y));
				ControlPoints.Add(new PointF(midX, end.Y));
			}
			ControlPoints.Add(end);
			return true;
		}
	}
}
