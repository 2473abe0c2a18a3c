// Stand-in for a diagram setting written from part 023's calls.
namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		public bool AlignToGrid { get; set; }
	}
}
