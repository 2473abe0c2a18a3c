// Stand-in for the scheduling library's Schedule, Appointment and Style, written from the calls
// of parts 008 (the calendar importer) and 026 (the drag-and-drop sample).
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace MindFusion.Scheduling
{
	/// <summary>Holds the items of a calendar.</summary>
	public class Schedule
	{
		private readonly ItemCollection items = new ItemCollection();

		public ItemCollection Items
		{
			get { return items; }
		}
	}

	/// <summary>A list that tells its owner when it changes; Accept checks or adjusts each item put in.</summary>
	public abstract class NotifyingCollection<T> : Collection<T>
	{
		internal event EventHandler Changed;

		protected virtual T Accept(T item)
		{
			return item;
		}

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, Accept(item));
			OnChanged();
		}

		protected override void SetItem(int index, T item)
		{
			base.SetItem(index, Accept(item));
			OnChanged();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			OnChanged();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			OnChanged();
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}

	/// <summary>The items of a schedule; tells its listeners when it changes.</summary>
	public class ItemCollection : NotifyingCollection<Appointment>
	{
		protected override Appointment Accept(Appointment item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
			return item;
		}
	}

	/// <summary>A calendar item with a time span, texts and a look.</summary>
	public class Appointment
	{
		private Style style = new Style();

		/// <summary>The text shown in the item's header; the Subject is shown when it is empty.</summary>
		public string HeaderText { get; set; }

		/// <summary>The text shown in the item's body; the Details are shown when it is empty.</summary>
		public string DescriptionText { get; set; }

		public string Subject { get; set; }

		public string Details { get; set; }

		public DateTime StartTime { get; set; }

		public DateTime EndTime { get; set; }

		public bool AllDayEvent { get; set; }

		/// <summary>The repeat rule of the item, or null when it happens once.</summary>
		public Recurrence Recurrence { get; set; }

		/// <summary>The item's look; colours left empty and a null brush take the calendar theme's.</summary>
		public Style Style
		{
			get { return style; }
			set { style = value ?? new Style(); }
		}
	}

	/// <summary>Colours and fill of an item. Empty colours mean "use the theme".</summary>
	public class Style
	{
		public Color TextColor { get; set; }
		public Color HeaderTextColor { get; set; }
		public Color BorderTopColor { get; set; }
		public Color BorderLeftColor { get; set; }
		public Color BorderBottomColor { get; set; }
		public Color BorderRightColor { get; set; }
		/// <summary>The line between an item's header and its description.</summary>
		public Color LineColor { get; set; }
		/// <summary>The fill used when no Brush is set.</summary>
		public Color FillColor { get; set; }
		public MindFusion.Drawing.Brush Brush { get; set; }
	}

	/// <summary>An on/off setting.</summary>
	public enum State
	{
		True,
		False
	}
}
