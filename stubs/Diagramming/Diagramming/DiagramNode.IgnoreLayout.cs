// Stand-in for the diagram library's layout exclusion of a node, written from part 024's calls.
namespace MindFusion.Diagramming
{
	public abstract partial class DiagramNode
	{
		/// <summary>Whether layouts leave the node where it is.</summary>
		public bool IgnoreLayout { get; set; }
	}
}
