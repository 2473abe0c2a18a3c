// Stand-in for the diagram library's snapping of a drawn link to anchor points, written from part 023's
// calls: a node with a pattern may refuse links that find no fitting point.
using System;
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		/// <summary>When false, a link may only join nodes at anchor points of their patterns.</summary>
		public bool AllowUnanchoredLinks { get; set; } = true;

		/// <summary>
		/// Attaches the link's ends to the anchor points nearest to where it was drawn from and to.
		/// Returns false when a node has a pattern without a fitting point and unanchored links are not allowed.
		/// </summary>
		internal bool SnapLinkToAnchors(DiagramLink link, PointF start, PointF end)
		{
			int origin = link.Origin.GetNearestAnchor(start, false);
			int destination = link.Destination.GetNearestAnchor(end, true);
			if (!AllowUnanchoredLinks && ((link.Origin.AnchorPattern != null && origin < 0) ||
				(link.Destination.AnchorPattern != null && destination < 0)))
				return false;
			link.OriginAnchor = origin;
			link.DestinationAnchor = destination;
			link.UpdateFromNodes();
			return true;
		}
	}
}
