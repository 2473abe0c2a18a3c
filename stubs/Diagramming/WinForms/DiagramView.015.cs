// Stand-in for a member of the diagram library's WinForms view, written from part 015's calls
// (the minimum of the mouse-interaction area that part needs).
namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		public ModificationStart ModificationStart { get; set; } = ModificationStart.SelectedOnly;
	}
}
