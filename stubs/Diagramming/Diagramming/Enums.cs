// Stand-in for enumerations of the diagram library, written from the parts' calls.
namespace MindFusion.Diagramming
{
	public enum Orientation
	{
		Horizontal, Vertical, Auto
	}
}
