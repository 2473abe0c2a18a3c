// Stand-in for members of the diagram library's Diagram that part 023 calls and no other area holds:
// the default link base shape.
namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		/// <summary>The shape drawn at the start of new links, or null for none.</summary>
		public Shape LinkBaseShape { get; set; }

	}
}
