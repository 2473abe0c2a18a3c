// Stand-in for the diagram library's selection: its Items list, which selects and deselects.
namespace MindFusion.Diagramming
{
	/// <summary>The selection's Items: adding an item here selects it, removing deselects it, as
	/// Selection.AddItem and RemoveItem do; the order of selecting is kept.</summary>
	internal sealed class SelectionItemList : DiagramItemCollection
	{
		private readonly Selection selection;
		private bool updating;

		internal SelectionItemList(Selection selection)
		{
			this.selection = selection;
		}

		/// <summary>Adds the item to the list only; Selection.AddItem does the selecting.</summary>
		internal void AddSelected(DiagramItem item)
		{
			updating = true;
			try
			{
				Add(item);
			}
			finally
			{
				updating = false;
			}
		}

		/// <summary>Removes the item from the list only; Selection.RemoveItem does the deselecting.</summary>
		internal bool RemoveSelected(DiagramItem item)
		{
			updating = true;
			try
			{
				return Remove(item);
			}
			finally
			{
				updating = false;
			}
		}

		protected override void InsertItem(int index, DiagramItem item)
		{
			if (updating)
				base.InsertItem(index, item);
			else
				selection.AddItem(item);
		}

		protected override void RemoveItem(int index)
		{
			if (updating)
				base.RemoveItem(index);
			else
				selection.RemoveItem(this[index]);
		}
	}
}
