// Stand-in for the diagram library's item copy constructors, written from the parts' calls. A copy
// belongs to no diagram and is not selected until it is added.
using System.Drawing;

namespace MindFusion.Diagramming
{
	public abstract partial class DiagramItem
	{
		/// <summary>Takes the prototype's text, appearance, tags and flags.</summary>
		internal void CopyItemProperties(DiagramItem prototype)
		{
			Text = prototype.Text;
			ToolTip = prototype.ToolTip;
			Tag = prototype.Tag;
			Id = prototype.Id;
			Locked = prototype.Locked;
			Visible = prototype.Visible;
			ZIndex = prototype.ZIndex;
			Pen = prototype.Pen;
			Brush = prototype.Brush;
			TextBrush = prototype.TextBrush;
			ShadowBrush = prototype.ShadowBrush;
			Font = prototype.Font;
		}
	}

	public abstract partial class DiagramNode
	{
		/// <summary>Takes the prototype's item properties, bounds, anchors and link permissions.</summary>
		internal void CopyNodeProperties(DiagramNode prototype)
		{
			CopyItemProperties(prototype);
			SetBounds(prototype.Bounds, false, false);
			AnchorPattern = prototype.AnchorPattern;
			Obstacle = prototype.Obstacle;
			AllowIncomingLinks = prototype.AllowIncomingLinks;
			AllowOutgoingLinks = prototype.AllowOutgoingLinks;
		}
	}

	public partial class ShapeNode
	{
		/// <summary>A copy of the node: geometry, shape, appearance, text, image and tags.</summary>
		public ShapeNode(ShapeNode prototype)
		{
			CopyNodeProperties(prototype);
			Shape = prototype.Shape;
			Image = prototype.Image;
			ImageAlign = prototype.ImageAlign;
			TextFormat = (StringFormat)prototype.TextFormat?.Clone();
			Transparent = prototype.Transparent;
		}
	}

	public partial class DiagramLink
	{
		/// <summary>A copy of the link with the same points and appearance, joining the given nodes.</summary>
		public DiagramLink(DiagramLink prototype, DiagramNode origin, DiagramNode destination) : this((Diagram)null)
		{
			CopyItemProperties(prototype);
			Shape = prototype.Shape;
			SegmentCount = prototype.SegmentCount;
			HeadShape = prototype.HeadShape;
			HeadShapeSize = prototype.HeadShapeSize;
			BaseShape = prototype.BaseShape;
			BaseShapeSize = prototype.BaseShapeSize;
			HeadPen = prototype.HeadPen;
			AutoRoute = prototype.AutoRoute;
			OriginAnchor = prototype.OriginAnchor;
			DestinationAnchor = prototype.DestinationAnchor;
			ControlPoints.AddRange(prototype.ControlPoints);
			Origin = origin;
			Destination = destination;
		}
	}
}
