// Stand-in for the diagram library's node types and their styles that part 005's style collection names;
// only the types (the nodes draw nothing of their own here).
namespace MindFusion.Diagramming
{
	public class TreeViewNode : DiagramNode
	{
	}

	public class TreeViewNodeStyle : Style
	{
	}

	public class SvgNode : ShapeNode
	{
	}

	public class SvgNodeStyle : ShapeNodeStyle
	{
	}

	public class CompositeNodeStyle : Style
	{
	}
}

namespace MindFusion.Diagramming.WinForms
{
	/// <summary>A node that hosts a WinForms control.</summary>
	public class ControlNode : DiagramNode
	{
	}

	public class ControlNodeStyle : Style
	{
	}
}
