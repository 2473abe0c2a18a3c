// Stand-in for the diagram library's click and creation events and interaction settings, written from
// part 023's calls (minimum for that part; the owner of mouse interaction writes the full set).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming
{
	/// <summary>Which adjustment handles of a node the user may drag.</summary>
	[Flags]
	public enum AdjustmentHandles
	{
		None = 0, ResizeTopLeft = 1, ResizeTopRight = 2, ResizeBottomRight = 4, ResizeBottomLeft = 8,
		ResizeTopCenter = 16, ResizeMiddleRight = 32, ResizeBottomCenter = 64, ResizeMiddleLeft = 128,
		Move = 256, Rotate = 512, All = 1023
	}

	public partial class Diagram
	{
		/// <summary>Raised when the user clicks an empty spot of the diagram.</summary>
		public event EventHandler<DiagramEventArgs> Clicked;
		public event EventHandler<NodeEventArgs> NodeClicked;
		/// <summary>Raised before a node drawn with the mouse is added; Cancel refuses it.</summary>
		public event EventHandler<NodeValidationEventArgs> NodeCreating;

		public float AdjustmentHandlesSize { get; set; } = 2;
		public bool AlignToGrid { get; set; }
		public bool AllowLinksRepeat { get; set; } = true;

		internal void RaiseClicked(PointF point, MouseButtons button) => Clicked?.Invoke(this, new DiagramEventArgs(point, button));
		internal void RaiseNodeClicked(DiagramNode node, PointF point, MouseButtons button) =>
			NodeClicked?.Invoke(this, new NodeEventArgs(node, point, button));

		/// <summary>Whether the handlers let the node be created.</summary>
		internal bool ValidateNodeCreating(DiagramNode node)
		{
			var args = new NodeValidationEventArgs(node);
			NodeCreating?.Invoke(this, args);
			return !args.Cancel;
		}

		/// <summary>Whether a link drawn from the origin to the destination is allowed by the diagram's rules.</summary>
		internal bool AllowsLink(DiagramNode origin, DiagramNode destination)
		{
			if (origin == destination && !AllowSelfLoops)
				return false;
			if (!AllowLinksRepeat)
				foreach (DiagramLink link in origin.OutgoingLinks)
					if (link.Destination == destination)
						return false;
			return true;
		}
	}

	public abstract partial class DiagramNode
	{
		public AdjustmentHandles EnabledHandles { get; set; } = AdjustmentHandles.All;
	}
}
