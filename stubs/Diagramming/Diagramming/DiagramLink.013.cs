// Stand-in for the diagram library's link: UpdateFromPoints, which part 013 calls. A stopgap until the
// view interaction of part 002's helper (DiagramLink.Interaction.cs, which has its own) is merged; then this file goes.
namespace MindFusion.Diagramming
{
	public partial class DiagramLink
	{
		/// <summary>Takes the control points as they now are: the segment count follows them and the views repaint.</summary>
		public void UpdateFromPoints()
		{
			if (ControlPoints.Count >= 2)
				SegmentCount = (short)(ControlPoints.Count - 1);
			Invalidate();
		}
	}
}
