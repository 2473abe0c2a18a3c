// Stand-in for the diagram library's event arguments, written from the parts' calls.
using System;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public class DiagramEventArgs : System.EventArgs
	{
		public DiagramEventArgs()
		{
		}

		public DiagramEventArgs(PointF mousePosition, MouseButtons mouseButton)
		{
			MousePosition = mousePosition;
			MouseButton = mouseButton;
		}

		public DiagramEventArgs(IGraphics graphics, RectangleF clipRect)
		{
			Graphics = graphics;
			ClipRect = clipRect;
		}

		public PointF MousePosition { get; }
		public MouseButtons MouseButton { get; }
		public IGraphics Graphics { get; }
		public RectangleF ClipRect { get; }
	}

	public class NodeEventArgs : System.EventArgs
	{
		public NodeEventArgs(DiagramNode node)
		{
			Node = node;
		}

		public NodeEventArgs(DiagramNode node, PointF mousePosition, MouseButtons mouseButton) : this(node)
		{
			MousePosition = mousePosition;
			MouseButton = mouseButton;
		}

		public DiagramNode Node { get; }
		public PointF MousePosition { get; }
		public MouseButtons MouseButton { get; }
	}

	public class LinkEventArgs : System.EventArgs
	{
		public LinkEventArgs(DiagramLink link)
		{
			Link = link;
		}

		public LinkEventArgs(DiagramLink link, PointF mousePosition, MouseButtons mouseButton) : this(link)
		{
			MousePosition = mousePosition;
			MouseButton = mouseButton;
		}

		public DiagramLink Link { get; }
		public PointF MousePosition { get; }
		public MouseButtons MouseButton { get; }
	}

	public class NodeValidationEventArgs : NodeEventArgs
	{
		public NodeValidationEventArgs(DiagramNode node) : base(node)
		{
		}

		public bool Cancel { get; set; }
	}

	public class LinkValidationEventArgs : LinkEventArgs
	{
		public LinkValidationEventArgs(DiagramLink link) : base(link)
		{
		}

		public DiagramNode Origin => Link.Origin;
		public DiagramNode Destination => Link.Destination;

		public bool Cancel { get; set; }
	}
}
