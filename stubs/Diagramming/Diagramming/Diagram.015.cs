// Stand-in for members of the diagram library's Diagram and handle styles, written from part 015's calls
// (the minimum of the mouse-interaction area that part needs).
namespace MindFusion.Diagramming
{
	/// <summary>How selection handles look and what they allow.</summary>
	public enum HandlesStyle
	{
		SquareHandles, MoveOnly, HatchHandles2
	}

	/// <summary>How modifying a node with the mouse starts.</summary>
	public enum ModificationStart
	{
		SelectedOnly, AutoHandles
	}

	public partial class Diagram
	{
		public bool AllowSelfLoops { get; set; } = true;
		public bool SelectAfterCreate { get; set; } = true;
		public bool DynamicLinks { get; set; }
		public HandlesStyle ShapeHandlesStyle { get; set; } = HandlesStyle.SquareHandles;

		/// <summary>Whether a link released near a node connects to it.</summary>
		public bool AutoSnapLinks { get; set; }

		/// <summary>How near, in diagram units, a link must be released to a node to connect to it.</summary>
		public float AutoSnapDistance { get; set; } = 10;
	}

	public partial class ShapeNode
	{
		public HandlesStyle HandlesStyle { get; set; } = HandlesStyle.SquareHandles;
		public bool PolygonalTextLayout { get; set; }
	}
}
