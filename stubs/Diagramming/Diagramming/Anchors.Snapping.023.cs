// Stand-in for the diagram library's snapping of links to anchor points and the drawing of anchor marks,
// written from part 023's calls (minimum for that part; the owner of anchors writes the full set).
using System;
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public enum SnapToAnchor
	{
		OnCreate, OnCreateOrModify
	}

	public partial class Diagram
	{
		public SnapToAnchor SnapToAnchor { get; set; } = SnapToAnchor.OnCreate;

		/// <summary>When false, a link may only join nodes at anchor points of their patterns.</summary>
		public bool AllowUnanchoredLinks { get; set; } = true;

		/// <summary>
		/// Attaches the link's ends to the anchor points nearest to where it was drawn from and to.
		/// Returns false when a node has a pattern without a fitting point and unanchored links are not allowed.
		/// </summary>
		internal bool SnapLinkToAnchors(DiagramLink link, PointF start, PointF end)
		{
			int origin = NearestAnchor(link.Origin, start, false);
			int destination = NearestAnchor(link.Destination, end, true);
			if (!AllowUnanchoredLinks && ((link.Origin.AnchorPattern != null && origin < 0) ||
				(link.Destination.AnchorPattern != null && destination < 0)))
				return false;
			link.OriginAnchor = origin;
			link.DestinationAnchor = destination;
			link.UpdateFromNodes();
			return true;
		}

		private static int NearestAnchor(DiagramNode node, PointF point, bool incoming)
		{
			return node.AnchorPattern == null ? -1 : node.AnchorPattern.GetNearest(node.Bounds, point, incoming);
		}
	}

	public abstract partial class DiagramNode
	{
		/// <summary>Marks the anchor points in diagram coordinates: a small circle in the point's colour.</summary>
		internal void DrawAnchorMarks(IGraphics graphics)
		{
			if (AnchorPattern == null)
				return;
			float size = 3 * Geometry.UnitsPerPixel(graphics) * 2;
			foreach (AnchorPoint anchor in AnchorPattern.Points)
			{
				PointF p = anchor.GetPosition(Bounds);
				using (var pen = new System.Drawing.Pen(anchor.Color, 0))
					graphics.DrawEllipse(pen, p.X - size / 2, p.Y - size / 2, size, size);
			}
		}
	}

	public partial class DiagramLink
	{
		/// <summary>
		/// Cascading points between two anchored ends: horizontal first when the origin anchor is on a side
		/// of the node, vertical first otherwise. Returns false when either end is not anchored.
		/// </summary>
		private bool SetAnchoredCascadingPoints()
		{
			PointF? start = AnchorPosition(Origin, OriginAnchor), end = AnchorPosition(Destination, DestinationAnchor);
			if (start == null || end == null)
				return false;
			PointF s = start.Value, e = end.Value;
			float ax = Origin.AnchorPattern.Points[OriginAnchor].X;
			ControlPoints.Clear();
			if (ax <= 0 || ax >= 100)
			{
				float midX = (s.X + e.X) / 2;
				ControlPoints.AddRange(new[] { s, new PointF(midX, s.Y), new PointF(midX, e.Y), e });
			}
			else
			{
				float midY = (s.Y + e.Y) / 2;
				ControlPoints.AddRange(new[] { s, new PointF(s.X, midY), new PointF(e.X, midY), e });
			}
			return true;
		}
	}
}
