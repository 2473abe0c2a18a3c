// Stand-in for the diagram library's link, written from the parts' calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public enum LinkShape
	{
		Bezier, Polyline, Cascading, Spline
	}

	/// <summary>Arrowhead shapes: tip at (50, 0), base towards y = 100.</summary>
	public static class ArrowHeads
	{
		public static readonly Shape None = new Shape(new ElementTemplate[0], FillMode.Winding, null);
		public static readonly Shape Triangle = new Shape(new ElementTemplate[]
			{ new LineTemplate(50, 0, 100, 100), new LineTemplate(100, 100, 0, 100), new LineTemplate(0, 100, 50, 0) },
			FillMode.Winding, null);
		public static readonly Shape PointerArrow = new Shape(new ElementTemplate[]
			{
				new LineTemplate(50, 0, 100, 100), new LineTemplate(100, 100, 50, 70),
				new LineTemplate(50, 70, 0, 100), new LineTemplate(0, 100, 50, 0)
			}, FillMode.Winding, null);
		public static readonly Shape Arrow = PointerArrow;
	}

	/// <summary>The points of a link.</summary>
	public class PointCollection : List<PointF>
	{
		public PointCollection()
		{
		}

		public PointCollection(IEnumerable<PointF> points) : base(points)
		{
		}

		public PointF[] GetArray() => ToArray();
	}

	/// <summary>A link from an origin node to a destination node, drawn as a polyline with an arrowhead.</summary>
	public partial class DiagramLink : DiagramItem
	{
		public DiagramLink(Diagram parent) : base(parent)
		{
			if (parent != null)
			{
				Shape = parent.LinkShape;
				SegmentCount = parent.LinkSegments;
				HeadShape = parent.LinkHeadShape;
				HeadShapeSize = parent.LinkHeadShapeSize;
				BaseShape = parent.LinkBaseShape;
				BaseShapeSize = parent.LinkBaseShapeSize;
				CascadeOrientation = parent.LinkCascadeOrientation;
			}
		}

		public DiagramLink(Diagram parent, DiagramNode origin, DiagramNode destination) : this(parent)
		{
			Origin = origin;
			Destination = destination;
			UpdateFromNodes();
		}

		public DiagramLink(Diagram parent, PointF start, PointF end) : this(parent)
		{
			ControlPoints.Add(start);
			ControlPoints.Add(end);
		}

		public DiagramNode Origin { get; set; }
		public DiagramNode Destination { get; set; }
		public PointCollection ControlPoints { get; } = new PointCollection();
		public LinkShape Shape { get; set; } = LinkShape.Polyline;
		private short segmentCount = 1;

		/// <summary>Setting another count lays the points out again: straight between the ends, or cascading.</summary>
		public short SegmentCount
		{
			get { return segmentCount; }
			set
			{
				bool changed = value != segmentCount;
				segmentCount = value;
				if (changed && ControlPoints.Count >= 2)
					ResetPoints();
			}
		}
		public Shape HeadShape { get; set; } = ArrowHeads.Triangle;
		public float HeadShapeSize { get; set; } = 5;
		public Shape BaseShape { get; set; }
		public float BaseShapeSize { get; set; } = 5;
		public MindFusion.Drawing.Pen HeadPen { get; set; }
		public bool AutoRoute { get; set; }

		/// <summary>The index of the origin's anchor point the link starts at, or -1 for none.</summary>
		public int OriginAnchor { get; set; } = -1;
		public int DestinationAnchor { get; set; } = -1;

		/// <summary>The row of a table origin the link starts at, or -1 for the whole table.</summary>
		public int OriginIndex { get; set; } = -1;
		public int DestinationIndex { get; set; } = -1;

		public PointF StartPoint
		{
			get { return ControlPoints.Count > 0 ? ControlPoints[0] : PointF.Empty; }
			set { if (ControlPoints.Count > 0) ControlPoints[0] = value; else ControlPoints.Add(value); }
		}

		public PointF EndPoint
		{
			get { return ControlPoints.Count > 0 ? ControlPoints[ControlPoints.Count - 1] : PointF.Empty; }
			set { if (ControlPoints.Count > 1) ControlPoints[ControlPoints.Count - 1] = value; else ControlPoints.Add(value); }
		}

		/// <summary>Places the end points on the nodes' outlines and spreads the inner points by the shape.</summary>
		public virtual void UpdateFromNodes()
		{
			if (Origin == null || Destination == null)
				return;
			PointF c1 = Origin.GetCenter(), c2 = Destination.GetCenter();
			if (Shape == LinkShape.Cascading)
			{
				if (!SetAnchoredCascadingPoints())
					SetCascadingPoints(c1, c2);
				return;
			}
			PointF start = FixedEnd(Origin, OriginAnchor, OriginIndex, c2) ?? Origin.GetIntersection(c2);
			PointF end = FixedEnd(Destination, DestinationAnchor, DestinationIndex, c1) ?? Destination.GetIntersection(c1);
			if (Origin == Destination)
			{
				RectangleF b = Origin.Bounds;
				start = new PointF(b.Right, b.Y + b.Height / 2);
				end = new PointF(b.X + b.Width / 2, b.Y);
				ControlPoints.Clear();
				ControlPoints.AddRange(new[] { start, new PointF(b.Right + b.Width / 4, start.Y),
					new PointF(b.Right + b.Width / 4, b.Y - b.Height / 4), new PointF(end.X, b.Y - b.Height / 4), end });
				return;
			}
			int segments = Math.Max(1, (int)SegmentCount);
			ControlPoints.Clear();
			for (int i = 0; i <= segments; i++)
			{
				float t = (float)i / segments;
				ControlPoints.Add(new PointF(start.X + (end.X - start.X) * t, start.Y + (end.Y - start.Y) * t));
			}
		}

		/// <summary>Where the link's end on the node is fixed: its anchor point, else the side of its table row that
		/// faces the point; null for neither.</summary>
		private static PointF? FixedEnd(DiagramNode node, int anchor, int row, PointF toward) =>
			node.GetAnchorPosition(anchor) ?? (node as TableNode)?.GetRowEnd(row, toward);

		private void SetCascadingPoints(PointF c1, PointF c2)
		{
			RectangleF o = Origin.Bounds, d = Destination.Bounds;
			ControlPoints.Clear();
			bool vertical = CascadeOrientation == Orientation.Auto ? Math.Abs(c2.Y - c1.Y) >= Math.Abs(c2.X - c1.X)
				: CascadeOrientation == Orientation.Vertical;
			PointF? a1 = FixedEnd(Origin, OriginAnchor, OriginIndex, c2), a2 = FixedEnd(Destination, DestinationAnchor, DestinationIndex, c1);
			if (a1 != null || a2 != null)
			{
				// Anchored ends leave their side: horizontally from a left or right edge, else vertically.
				PointF a = a1 ?? a2.Value;
				RectangleF n = a1 != null ? o : d;
				vertical = Math.Abs(a.X - n.Left) > 0.01f && Math.Abs(a.X - n.Right) > 0.01f;
			}
			if (vertical)
			{
				PointF start = a1 ?? new PointF(c1.X, c2.Y > c1.Y ? o.Bottom : o.Top);
				PointF end = a2 ?? new PointF(c2.X, c2.Y > c1.Y ? d.Top : d.Bottom);
				float midY = (start.Y + end.Y) / 2;
				ControlPoints.AddRange(new[] { start, new PointF(start.X, midY), new PointF(end.X, midY), end });
			}
			else
			{
				PointF start = a1 ?? new PointF(c2.X > c1.X ? o.Right : o.Left, c1.Y);
				PointF end = a2 ?? new PointF(c2.X > c1.X ? d.Left : d.Right, c2.Y);
				float midX = (start.X + end.X) / 2;
				ControlPoints.AddRange(new[] { start, new PointF(midX, start.Y), new PointF(midX, end.Y), end });
			}
		}

		public override RectangleF GetBounds()
		{
			if (ControlPoints.Count == 0)
				return RectangleF.Empty;
			float x1 = float.MaxValue, y1 = float.MaxValue, x2 = float.MinValue, y2 = float.MinValue;
			foreach (PointF p in ControlPoints)
			{
				x1 = Math.Min(x1, p.X); y1 = Math.Min(y1, p.Y);
				x2 = Math.Max(x2, p.X); y2 = Math.Max(y2, p.Y);
			}
			return RectangleF.FromLTRB(x1, y1, x2, y2);
		}

		public override RectangleF GetRepaintRect(bool includeConnected)
		{
			RectangleF rect = GetBounds();
			rect.Inflate(HeadShapeSize + 2, HeadShapeSize + 2);
			return rect;
		}

		public override bool HitTest(PointF point) => HitTest(point, 2);

		/// <summary>Whether the point lies within the distance of a segment.</summary>
		public bool HitTest(PointF point, float distance)
		{
			for (int i = 0; i + 1 < ControlPoints.Count; i++)
				if (Geometry.DistanceToSegment(point, ControlPoints[i], ControlPoints[i + 1]) <= distance)
					return true;
			return false;
		}

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			if (ControlPoints.Count < 2)
				return;
			PointF[] points = ControlPoints.ToArray();
			using (System.Drawing.Pen pen = EffectivePen.CreateGdiPen(graphics))
			{
				if (Shape == LinkShape.Bezier && points.Length == 4)
					graphics.DrawBezier(pen, points[0], points[1], points[2], points[3]);
				else
					graphics.DrawLines(pen, points);
			}
			MindFusion.Drawing.Pen headPen = HeadPen ?? EffectivePen;
			DrawHead(graphics, HeadShape, HeadDirectionFrom(points, points.Length - 1, -1), points[points.Length - 1], headPen, HeadShapeSize);
			DrawHead(graphics, BaseShape, HeadDirectionFrom(points, 0, 1), points[0], headPen, BaseShapeSize);
			if (options.EnableText && !string.IsNullOrEmpty(Text) && !DrawFollowingText(graphics, points))
			{
				int i = (points.Length - 1) / 2;
				var mid = new PointF((points[i].X + points[i + 1].X) / 2, (points[i].Y + points[i + 1].Y) / 2);
				using (var brush = new System.Drawing.SolidBrush(TextColor))
				using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far })
					graphics.DrawString(Text, EffectiveFont, brush, mid, format);
			}
		}

		/// <summary>Draws an arrowhead at the tip, pointing from the given point to it.</summary>
		private void DrawHead(IGraphics graphics, Shape shape, PointF from, PointF tip, MindFusion.Drawing.Pen pen, float size)
		{
			if (shape == null || shape.Outline.Length == 0 || size <= 0)
				return;
			float angle = (float)(Math.Atan2(tip.Y - from.Y, tip.X - from.X) * 180 / Math.PI) + 90;
			var state = graphics.Save();
			graphics.TranslateTransform(tip.X, tip.Y);
			graphics.RotateTransform(angle);
			using (GraphicsPath path = shape.CreatePath(new RectangleF(-size / 2, 0, size, size)))
			using (System.Drawing.Pen gdiPen = pen.CreateGdiPen(graphics))
			using (System.Drawing.Brush fill = HeadFill(path.GetBounds(), pen.Color))
			{
				graphics.FillPath(fill, path);
				graphics.DrawPath(gdiPen, path);
			}
			graphics.Restore(state);
		}
	}
}
