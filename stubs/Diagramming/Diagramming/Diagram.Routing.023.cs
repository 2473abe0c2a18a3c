// Stand-in for the diagram library's link routing settings, written from part 023's calls (minimum for
// that part: the settings are kept; the owner of routing writes the router that uses them).
namespace MindFusion.Diagramming
{
	public class RoutingOptions
	{
		public float GridSize { get; set; } = 4;
		public float NodeVicinitySize { get; set; } = 10;
	}

	public partial class Diagram
	{
		public bool RouteLinks { get; set; }
		public RoutingOptions RoutingOptions { get; } = new RoutingOptions();
	}
}
