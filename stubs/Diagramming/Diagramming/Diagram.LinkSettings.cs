// Stand-in for diagram settings written from part 021's calls.
namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		public bool AllowSplitLinks { get; set; }
		public bool LinkEndsMovable { get; set; } = true;
	}
}
