// Stand-in for the diagram library's item collections and selection, written from the parts' calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MindFusion.Diagramming
{
	/// <summary>A list of items; the diagram's own lists add and remove the items from the diagram.</summary>
	public partial class ItemCollection<T> : Collection<T> where T : DiagramItem
	{
		private readonly Diagram owner;

		public ItemCollection()
		{
		}

		public ItemCollection(IEnumerable<T> items)
		{
			foreach (T item in items)
				Add(item);
		}

		internal ItemCollection(Diagram owner)
		{
			this.owner = owner;
		}

		public T[] ToArray()
		{
			var array = new T[Count];
			CopyTo(array, 0);
			return array;
		}

		public void AddRange(IEnumerable<T> items)
		{
			foreach (T item in items)
				Add(item);
		}

		/// <summary>Moves a listed item to the end (drawn last, hit first) without removing it from the diagram.</summary>
		internal void MoveToEnd(T item)
		{
			if (Items.Remove(item))
				Items.Add(item);
		}

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			if (owner != null)
				owner.OnItemAdded(item);
		}

		protected override void RemoveItem(int index)
		{
			T item = this[index];
			base.RemoveItem(index);
			if (owner != null)
				owner.OnItemRemoved(item);
		}

		protected override void ClearItems()
		{
			while (Count > 0)
				RemoveItem(Count - 1);
		}
	}

	public class DiagramItemCollection : ItemCollection<DiagramItem>
	{
		public DiagramItemCollection()
		{
		}

		public DiagramItemCollection(IEnumerable<DiagramItem> items) : base(items)
		{
		}
	}

	public class DiagramNodeCollection : ItemCollection<DiagramNode>
	{
		public DiagramNodeCollection()
		{
		}

		public DiagramNodeCollection(IEnumerable<DiagramNode> nodes) : base(nodes)
		{
		}

		internal DiagramNodeCollection(Diagram owner) : base(owner)
		{
		}
	}

	public class DiagramLinkCollection : ItemCollection<DiagramLink>
	{
		public DiagramLinkCollection()
		{
		}

		public DiagramLinkCollection(IEnumerable<DiagramLink> links) : base(links)
		{
		}

		internal DiagramLinkCollection(Diagram owner) : base(owner)
		{
		}
	}

	/// <summary>The selected items, in the order they were selected.</summary>
	public partial class Selection
	{
		private readonly Diagram diagram;
		private readonly SelectionItemList items;

		internal Selection(Diagram diagram)
		{
			this.diagram = diagram;
			items = new SelectionItemList(this);
		}

		/// <summary>Adding an item here selects it, removing deselects it.</summary>
		public DiagramItemCollection Items => items;

		public DiagramNodeCollection Nodes => new DiagramNodeCollection(Items.OfType<DiagramNode>());

		public DiagramLinkCollection Links => new DiagramLinkCollection(Items.OfType<DiagramLink>());

		public DiagramItem ActiveItem { get; set; }

		public void AddItem(DiagramItem item)
		{
			if (Items.Contains(item))
				return;
			items.AddSelected(item);
			ActiveItem = item;
			item.SetSelected(true);
			diagram.RaiseSelected(item);
		}

		public void RemoveItem(DiagramItem item)
		{
			if (!items.RemoveSelected(item))
				return;
			if (ActiveItem == item)
				ActiveItem = Items.Count > 0 ? Items[Items.Count - 1] : null;
			item.SetSelected(false);
			diagram.RaiseDeselected(item);
		}

		public void Clear()
		{
			foreach (DiagramItem item in Items.ToArray())
				RemoveItem(item);
		}

		public void Change(DiagramItem item)
		{
			Clear();
			if (item != null)
				AddItem(item);
		}
	}
}
