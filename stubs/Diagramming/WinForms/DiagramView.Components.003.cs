// Stand-in piece of the diagram library's view written for part 003 (components area, owner 025):
// a press on an interactive component of a composite node hands the mouse to that component until
// the button is released, instead of moving the node.
using System.Drawing;
using MindFusion.Diagramming.Components;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		private ComponentBase mouseComponent;

		private bool ComponentMouseDown(DiagramNode node, PointF p)
		{
			ComponentBase component = (node as CompositeNode)?.GetComponentAt(p);
			while (component != null && !component.IsInteractive)
				component = component.Parent;
			// Edit components open their text box on click (DiagramView.025.cs) and leave the press to the node.
			if (component == null || component is EditComponent)
				return false;
			SelectOnClick(node);
			mouseComponent = component;
			Capture = true;
			component.OnMouseDown(p);
			return true;
		}

		private bool ComponentMouseMove(PointF p)
		{
			mouseComponent?.OnMouseMove(p);
			return mouseComponent != null;
		}

		private bool ComponentMouseUp(PointF p)
		{
			ComponentBase component = mouseComponent;
			if (component == null)
				return false;
			mouseComponent = null;
			Capture = false;
			component.OnMouseUp(p);
			Invalidate();
			return true;
		}
	}
}
