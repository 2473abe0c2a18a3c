// Stand-in for the diagram library's node base class, written from the parts' calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>A node: an item with bounds that links connect.</summary>
	public abstract partial class DiagramNode : DiagramItem
	{
		private RectangleF bounds;

		protected DiagramNode()
		{
		}

		protected DiagramNode(Diagram parent) : base(parent)
		{
		}

		public DiagramLinkCollection IncomingLinks { get; } = new DiagramLinkCollection();
		public DiagramLinkCollection OutgoingLinks { get; } = new DiagramLinkCollection();

		public AnchorPattern AnchorPattern { get; set; }
		public bool Obstacle { get; set; } = true;
		public bool AllowIncomingLinks { get; set; } = true;
		public bool AllowOutgoingLinks { get; set; } = true;

		/// <summary>The node's rectangle; setting it moves the ends of its links.</summary>
		public virtual RectangleF Bounds
		{
			get { return bounds; }
			set { SetBounds(value, true, true); }
		}

		public virtual void SetBounds(RectangleF rect, bool moveLinks, bool updateGroups)
		{
			RectangleF old = bounds;
			bounds = rect;
			OnBoundsChanged(old, moveLinks, updateGroups);
			if (updateGroups)
				UpdateGroup();
			Invalidate();
		}

		/// <summary>Called when the bounds change: the link ends on the node follow it, to their anchor points or
		/// to the same place in the new bounds, and the other points stay; cascading, routed and self links,
		/// and links without points yet, are laid out again from their nodes.</summary>
		protected virtual void OnBoundsChanged(RectangleF oldBounds, bool moveLinks, bool updateGroups)
		{
			if (!moveLinks)
				return;
			foreach (DiagramLink link in GetAllLinks())
			{
				if (link.Shape == LinkShape.Cascading || link.AutoRoute || link.Origin == link.Destination || link.ControlPoints.Count < 2)
				{
					link.UpdateFromNodes();
					continue;
				}
				if (link.Origin == this)
					link.StartPoint = GetAnchorPosition(link.OriginAnchor) ?? Follow(link.StartPoint, oldBounds);
				if (link.Destination == this)
					link.EndPoint = GetAnchorPosition(link.DestinationAnchor) ?? Follow(link.EndPoint, oldBounds);
			}
		}

		/// <summary>The point that lies in the bounds where the point lay in the old bounds.</summary>
		private PointF Follow(PointF point, RectangleF old)
		{
			float kx = old.Width > 0 ? bounds.Width / old.Width : 1, ky = old.Height > 0 ? bounds.Height / old.Height : 1;
			return new PointF(bounds.X + (point.X - old.X) * kx, bounds.Y + (point.Y - old.Y) * ky);
		}

		public void Move(float x, float y)
		{
			Bounds = new RectangleF(x, y, bounds.Width, bounds.Height);
		}

		public void Resize(float width, float height)
		{
			Bounds = new RectangleF(bounds.X, bounds.Y, width, height);
		}

		public PointF GetCenter()
		{
			return new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
		}

		public List<DiagramLink> GetAllLinks()
		{
			var links = new List<DiagramLink>(IncomingLinks);
			foreach (DiagramLink link in OutgoingLinks)
				if (!links.Contains(link))
					links.Add(link);
			return links;
		}

		/// <summary>The node's rectangle in its own coordinates, with (0, 0) at its top left.</summary>
		public RectangleF GetLocalBounds()
		{
			return new RectangleF(0, 0, bounds.Width, bounds.Height);
		}

		public override RectangleF GetBounds() => bounds;

		public override bool HitTest(PointF point) => bounds.Contains(point);

		/// <summary>The point where a line from the node's centre towards the given point leaves its outline.</summary>
		public virtual PointF GetIntersection(PointF outside)
		{
			return Geometry.RectangleIntersection(bounds, outside);
		}

		/// <summary>Draws in diagram coordinates: moves the origin to the node's corner and draws locally.</summary>
		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			var state = graphics.Save();
			graphics.TranslateTransform(bounds.X, bounds.Y);
			DrawLocal(graphics, options);
			graphics.Restore(state);
		}

		public override void DrawShadow(IGraphics graphics, RenderOptions options)
		{
			var state = graphics.Save();
			graphics.TranslateTransform(bounds.X, bounds.Y);
			DrawShadowLocal(graphics, options);
			graphics.Restore(state);
		}

		/// <summary>Draws the node in its own coordinates (see GetLocalBounds).</summary>
		public virtual void DrawLocal(IGraphics graphics, RenderOptions options)
		{
		}

		public virtual void DrawShadowLocal(IGraphics graphics, RenderOptions options)
		{
		}
	}
}
