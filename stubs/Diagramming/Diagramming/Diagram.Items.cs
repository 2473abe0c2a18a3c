// Stand-in for the diagram library's Diagram: its Items list, which adds to and removes from the diagram.
namespace MindFusion.Diagramming
{
	/// <summary>The diagram's Items: a node or link added here joins Nodes or Links, and leaves them when removed.</summary>
	internal sealed class DiagramItemList : DiagramItemCollection
	{
		private readonly Diagram diagram;

		internal DiagramItemList(Diagram diagram)
		{
			this.diagram = diagram;
		}

		protected override void InsertItem(int index, DiagramItem item)
		{
			base.InsertItem(index, item);
			if (item is DiagramNode node && !diagram.Nodes.Contains(node))
				diagram.Nodes.Add(node);
			else if (item is DiagramLink link && !diagram.Links.Contains(link))
				diagram.Links.Add(link);
		}

		protected override void RemoveItem(int index)
		{
			DiagramItem item = this[index];
			base.RemoveItem(index);
			diagram.Remove(item);
		}
	}
}
