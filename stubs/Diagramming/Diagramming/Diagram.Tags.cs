// Stand-in for the diagram library's look-up of items by tag, written from the parts' calls.
namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		/// <summary>The first node whose Tag equals the given value, or null.</summary>
		public DiagramNode FindNode(object tag)
		{
			foreach (DiagramNode node in Nodes)
				if (Equals(node.Tag, tag))
					return node;
			return null;
		}
	}
}
