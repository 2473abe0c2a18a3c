// Stand-in for the diagram library's shape node and link copy constructors, written from the parts'
// calls. A copy belongs to no diagram and is not selected until it is added.
using System.Drawing;

namespace MindFusion.Diagramming
{
	public partial class ShapeNode
	{
		/// <summary>A copy of the node: geometry, shape, appearance, text, image and tags.</summary>
		public ShapeNode(ShapeNode prototype) : base(prototype)
		{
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
		public DiagramLink(DiagramLink prototype, DiagramNode origin, DiagramNode destination) : base(prototype)
		{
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
			OriginIndex = prototype.OriginIndex;
			DestinationIndex = prototype.DestinationIndex;
			ControlPoints.AddRange(prototype.ControlPoints);
			Origin = origin;
			Destination = destination;
		}
	}
}
