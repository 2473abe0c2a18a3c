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
	}
}
