// Stand-in for the diagram library's copy constructors of items and nodes, written from the parts'
// calls (part 022's nodes, shape nodes and links copy through them): the copy takes the prototype's look and geometry, not
// its diagram, links or selection.
namespace MindFusion.Diagramming
{
	public abstract partial class DiagramItem
	{
		protected DiagramItem(DiagramItem prototype)
		{
			Tag = prototype.Tag;
			ToolTip = prototype.ToolTip;
			Id = prototype.Id;
			Locked = prototype.Locked;
			Visible = prototype.Visible;
			ZIndex = prototype.ZIndex;
			text = prototype.text;
			pen = prototype.pen;
			brush = prototype.brush;
			TextBrush = prototype.TextBrush;
			ShadowBrush = prototype.ShadowBrush;
			Font = prototype.Font;
		}
	}

	public abstract partial class DiagramNode
	{
		protected DiagramNode(DiagramNode prototype) : base(prototype)
		{
			bounds = prototype.bounds;
			handlesStyle = prototype.handlesStyle;
			EnabledHandles = prototype.EnabledHandles;
			AnchorPattern = prototype.AnchorPattern;
			Obstacle = prototype.Obstacle;
			AllowIncomingLinks = prototype.AllowIncomingLinks;
			AllowOutgoingLinks = prototype.AllowOutgoingLinks;
		}
	}
}
