// Stand-in for the diagram library's anchor points on nodes: where they are, how they are drawn,
// and which one a link end snaps to.
using System;
using System.Collections.Generic;
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>When the view draws the nodes' anchor points.</summary>
	public enum ShowAnchors
	{
		/// <summary>On the node under the mouse, on selected nodes and on the ends of a link being drawn.</summary>
		Auto,
		/// <summary>Only the points that links are connected to.</summary>
		Connected,
		Never,
		/// <summary>On every node.</summary>
		Always,
		/// <summary>On selected nodes.</summary>
		Selected
	}

	/// <summary>When link ends snap to the nearest anchor point.</summary>
	public enum SnapToAnchor
	{
		OnCreate, OnCreateOrModify
	}

	public partial class Diagram
	{
		public ShowAnchors ShowAnchors { get; set; } = ShowAnchors.Auto;
		public SnapToAnchor SnapToAnchor { get; set; } = SnapToAnchor.OnCreate;
	}

	public abstract partial class DiagramNode
	{
		/// <summary>The node's anchor points with their positions in diagram coordinates; a link's anchor index points into this list.</summary>
		internal virtual List<KeyValuePair<AnchorPoint, PointF>> GetAnchors()
		{
			var anchors = new List<KeyValuePair<AnchorPoint, PointF>>();
			if (AnchorPattern != null)
				foreach (AnchorPoint point in AnchorPattern.Points)
					anchors.Add(new KeyValuePair<AnchorPoint, PointF>(point, point.GetPosition(Bounds)));
			return anchors;
		}

		/// <summary>The position of the anchor with the index, or null when there is none.</summary>
		internal PointF? GetAnchorPosition(int anchor)
		{
			if (anchor < 0)
				return null;
			List<KeyValuePair<AnchorPoint, PointF>> anchors = GetAnchors();
			return anchor < anchors.Count ? anchors[anchor].Value : (PointF?)null;
		}

		/// <summary>The index of the anchor nearest to the point that takes links in the direction, or -1.</summary>
		internal int GetNearestAnchor(PointF point, bool incoming)
		{
			List<KeyValuePair<AnchorPoint, PointF>> anchors = GetAnchors();
			int best = -1;
			float bestDistance = float.MaxValue;
			for (int i = 0; i < anchors.Count; i++)
			{
				AnchorPoint anchor = anchors[i].Key;
				if (incoming ? !anchor.AllowIncoming : !anchor.AllowOutgoing)
					continue;
				float distance = Geometry.Distance(anchors[i].Value, point);
				if (distance < bestDistance)
				{
					bestDistance = distance;
					best = i;
				}
			}
			return best;
		}

		/// <summary>Draws the anchor marks; with onlyConnected, only those that links end at.</summary>
		internal void DrawAnchors(IGraphics graphics, float markSize, bool onlyConnected)
		{
			List<KeyValuePair<AnchorPoint, PointF>> anchors = GetAnchors();
			for (int i = 0; i < anchors.Count; i++)
			{
				if (onlyConnected && !IsAnchorConnected(i))
					continue;
				DrawMark(graphics, anchors[i].Key, anchors[i].Value, markSize);
			}
		}

		private bool IsAnchorConnected(int anchor)
		{
			foreach (DiagramLink link in OutgoingLinks)
				if (link.OriginAnchor == anchor)
					return true;
			foreach (DiagramLink link in IncomingLinks)
				if (link.DestinationAnchor == anchor)
					return true;
			return false;
		}

		/// <summary>Mark styles by number: 0 cross, 1 diagonal cross, 2 circle, 3 rectangle, others none.</summary>
		private static void DrawMark(IGraphics graphics, AnchorPoint anchor, PointF p, float size)
		{
			float h = size / 2;
			using (var pen = new System.Drawing.Pen(anchor.Color, 0))
			{
				switch (anchor.MarkStyle)
				{
					case 0:
						graphics.DrawLine(pen, p.X - h, p.Y, p.X + h, p.Y);
						graphics.DrawLine(pen, p.X, p.Y - h, p.X, p.Y + h);
						break;
					case 1:
						graphics.DrawLine(pen, p.X - h, p.Y - h, p.X + h, p.Y + h);
						graphics.DrawLine(pen, p.X - h, p.Y + h, p.X + h, p.Y - h);
						break;
					case 2:
						graphics.DrawEllipse(pen, p.X - h, p.Y - h, size, size);
						break;
					case 3:
						graphics.DrawRectangle(pen, p.X - h, p.Y - h, size, size);
						break;
				}
			}
		}
	}
}
