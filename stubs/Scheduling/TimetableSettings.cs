// Stand-in for the scheduling library's timetable settings, written from part 026's calls.
using System;

namespace MindFusion.Scheduling.WinForms
{
	/// <summary>How the calendar's timetable view is laid out: one column per date, one row per cell.</summary>
	public class TimetableSettings
	{
		private readonly DateTimeCollection dates = new DateTimeCollection();
		private int visibleColumns = 3;
		private TimeSpan cellTime = TimeSpan.FromMinutes(30);
		private int cellSize = 20;
		private State showPadding = State.True;

		internal event EventHandler Changed;

		public TimetableSettings()
		{
			dates.Changed += delegate { OnChanged(); };
		}

		/// <summary>The dates shown as columns, in order.</summary>
		public DateTimeCollection Dates
		{
			get { return dates; }
		}

		/// <summary>How many date columns are shown at once; the rest are reached by scrolling.</summary>
		public int VisibleColumns
		{
			get { return visibleColumns; }
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException("value");
				visibleColumns = value;
				OnChanged();
			}
		}

		/// <summary>The time span of one cell; a day must divide into whole cells.</summary>
		public TimeSpan CellTime
		{
			get { return cellTime; }
			set
			{
				if (value <= TimeSpan.Zero || TimeSpan.FromDays(1).Ticks % value.Ticks != 0)
					throw new ArgumentOutOfRangeException("value");
				cellTime = value;
				OnChanged();
			}
		}

		/// <summary>The height of one cell in pixels.</summary>
		public int CellSize
		{
			get { return cellSize; }
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException("value");
				cellSize = value;
				OnChanged();
			}
		}

		/// <summary>When True, a strip at the right of each column is kept free of items.</summary>
		public State ShowPadding
		{
			get { return showPadding; }
			set { showPadding = value; OnChanged(); }
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}

	/// <summary>A list of dates that tells its owner when it changes; each keeps its date only.</summary>
	public class DateTimeCollection : NotifyingCollection<DateTime>
	{
		protected override DateTime Accept(DateTime item)
		{
			return item.Date;
		}
	}
}
