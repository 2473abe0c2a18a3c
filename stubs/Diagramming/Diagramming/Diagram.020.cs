// Stand-in for the diagram library's link routing settings, written from part 020's calls (the minimum
// it needs; routing itself belongs with the link router).
namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		/// <summary>Whether new links are routed around nodes.</summary>
		public bool RouteLinks { get; set; }

		/// <summary>The radius of the arcs drawn where links cross.</summary>
		public float CrossingRadius { get; set; } = 1.5f;
	}
}
