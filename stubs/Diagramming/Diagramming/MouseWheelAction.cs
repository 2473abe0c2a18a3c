// Stand-in for the diagram library's mouse wheel setting of the view, written from the parts' calls
// (part 018 writes it as MindFusion.Diagramming.MouseWheelAction).
namespace MindFusion.Diagramming
{
	/// <summary>What the wheel does in a DiagramView: Scroll; Zoom; ScrollOrZoomWithoutKey scrolls with no
	/// key held and zooms with Ctrl.</summary>
	public enum MouseWheelAction
	{
		Scroll, Zoom, ScrollOrZoomWithoutKey, None
	}
}
