// Stand-in for the diagram library's cascading links, written from the parts' calls: the direction of
// a cascading link's first segment.
namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		/// <summary>The CascadeOrientation of new links.</summary>
		public Orientation LinkCascadeOrientation { get; set; } = Orientation.Auto;
	}

	public partial class DiagramLink
	{
		/// <summary>The direction in which a cascading link leaves its origin: Auto takes the longer
		/// distance between the nodes' centres.</summary>
		public Orientation CascadeOrientation { get; set; } = Orientation.Auto;
	}
}
