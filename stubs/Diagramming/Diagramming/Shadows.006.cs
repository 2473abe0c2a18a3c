// Stand-in for the diagram library's shadow setting, written from part 006's call (the least that part
// needs; the shadows themselves belong to the shadow and effects stand-in).
namespace MindFusion.Diagramming
{
	public enum ShadowsStyle
	{
		None, OneLevel, ZOrder
	}

	public partial class Diagram
	{
		public ShadowsStyle ShadowsStyle { get; set; } = ShadowsStyle.OneLevel;
	}
}
