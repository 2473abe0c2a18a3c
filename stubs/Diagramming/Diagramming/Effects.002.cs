// Stand-in for the diagram library's node effects: only what part 002 needs to compile (the diagram's
// NodeEffects list and the glass effect's settings). The effects' drawing belongs to the effects stand-in.
using System.Collections.ObjectModel;

namespace MindFusion.Diagramming
{
	public abstract class NodeEffect
	{
	}

	public enum GlassEffectType
	{
		Type1, Type2, Type3, Type4
	}

	public class GlassEffect : NodeEffect
	{
		public GlassEffectType Type { get; set; } = GlassEffectType.Type1;
	}

	public class NodeEffectCollection : Collection<NodeEffect>
	{
	}

	public partial class Diagram
	{
		public NodeEffectCollection NodeEffects { get; } = new NodeEffectCollection();
	}
}
