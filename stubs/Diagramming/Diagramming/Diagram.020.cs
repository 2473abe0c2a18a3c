// Stand-in for a diagram setting written from part 020's calls.
namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		/// <summary>The radius of the arcs drawn where links cross.</summary>
		public float CrossingRadius { get; set; } = 1.5f;
	}
}
