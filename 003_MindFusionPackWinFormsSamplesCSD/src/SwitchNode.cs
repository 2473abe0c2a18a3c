using MindFusion.Diagramming;

namespace MindFusion.Pack.WinForms.Samples.CS.DiagramComponents
{
	/// <summary>
	/// Represents a node built from the Switch Component
	/// </summary>
	public class SwitchNode : GenericNode
	{
		public SwitchNode(Diagram diagram) : base(diagram)
		{
			// Each node hosts its own SwitchComponent as a child, so switches on different nodes
			// hold separate values.
			AddChild(new SwitchComponent());
		}
	}
}
