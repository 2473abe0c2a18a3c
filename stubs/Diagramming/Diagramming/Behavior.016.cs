// Stand-in for the diagram library's Behavior enumeration, written from the parts' calls. The parts
// name it MindFusion.Diagramming.Behavior, so it lives in that namespace (moved from DiagramView.cs).
namespace MindFusion.Diagramming
{
	/// <summary>What mouse drags in a view do.</summary>
	public enum Behavior
	{
		LinkShapes, DrawShapes, DrawLinks, Modify, DrawTables, LinkTables, Link, DoNothing, Pan, Custom
	}
}
