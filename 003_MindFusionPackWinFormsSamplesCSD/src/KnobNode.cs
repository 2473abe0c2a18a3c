using MindFusion.Diagramming;

namespace MindFusion.Pack.WinForms.Samples.CS.DiagramComponents
{
	/// <summary>
    /// A node that draws the gauge given in its assigned component.
	/// </summary>
	public class KnobNode : GenericNode
	{
		/// <summary>
		/// Initializing constructor.
		/// </summary>
		public KnobNode(Diagram diagram)
			: base(diagram)
		{
			// Each knob node creates its own KnobComponent as the border's content.
			AddChild(new KnobComponent());
		}
	}
}
