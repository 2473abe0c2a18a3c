// Stand-in for the diagram library's Z order of nodes, written from part 014's call (part 025 calls it too).
namespace MindFusion.Diagramming
{
	public abstract partial class DiagramNode
	{
		/// <summary>Moves the node to the top of the drawing order; with changeGroup its attached nodes follow it.</summary>
		public void ZTop(bool changeGroup)
		{
			if (Parent == null)
				return;
			DiagramNodeCollection nodes = Parent.Nodes;
			int index = nodes.IndexOf(this);
			if (index < 0)
				return;
			// The indexer replaces in place, so the node keeps its links and group.
			for (int i = index; i < nodes.Count - 1; i++)
				nodes[i] = nodes[i + 1];
			nodes[nodes.Count - 1] = this;
			if (changeGroup && SubordinateGroup != null)
				foreach (DiagramNode attached in SubordinateGroup.AttachedNodes.ToArray())
					attached.ZTop(true);
			Invalidate();
		}
	}
}
