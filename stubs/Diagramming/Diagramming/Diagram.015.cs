// Stand-in for members of the diagram library's Diagram and ShapeNode, written from part 015's calls.
namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		public bool SelectAfterCreate { get; set; } = true;
		public bool DynamicLinks { get; set; }

		/// <summary>Whether a link released near a node connects to it.</summary>
		public bool AutoSnapLinks { get; set; }

		/// <summary>How near, in diagram units, a link must be released to a node to connect to it.</summary>
		public float AutoSnapDistance { get; set; } = 10;
	}

	public partial class ShapeNode
	{
		public bool PolygonalTextLayout { get; set; }
	}
}
