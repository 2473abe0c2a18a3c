// Stand-in piece of the diagram library's Diagram written for part 003: the pen of the alignment guides
// that the view shows while a node is moved (DiagramView.AlignmentGuides.003.cs).
namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		/// <summary>Null shows no guides.</summary>
		public MindFusion.Drawing.Pen AlignmentGuidePen { get; set; }
	}
}
