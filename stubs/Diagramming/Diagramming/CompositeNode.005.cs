// Stand-in for the diagram library's composite node, only the type part 005 names; the part 025 helper
// writes the full node, keep theirs when joining.
namespace MindFusion.Diagramming
{
	public class CompositeNode : DiagramNode
	{
	}
}
