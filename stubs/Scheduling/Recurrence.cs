// Stand-in for the scheduling library's Recurrence and its enums, written from the values that
// part 008's importer sets (the importer only fills them in; nothing here expands them).
using System;

namespace MindFusion.Scheduling
{
	/// <summary>The repeat rule of an appointment.</summary>
	public class Recurrence
	{
		public DateTime StartDate { get; set; }
		public RecurrencePattern Pattern { get; set; }
		/// <summary>The period of a FrequentlyRecurring pattern.</summary>
		public TimeSpan Interval { get; set; }
		/// <summary>The days, weeks, months or years between occurrences of a Daily, Weekly, Monthly or Yearly pattern.</summary>
		public int Days { get; set; }
		public int Weeks { get; set; }
		public int Months { get; set; }
		public int Years { get; set; }
		/// <summary>The days of a Weekly pattern.</summary>
		public DaysOfWeek DaysOfWeek { get; set; }
		public DayOfWeekType Day { get; set; }
		public MonthlyRecurrence MonthlyRecurrence { get; set; }
		public Occurrence Occurrence { get; set; }
		public YearlyRecurrence YearlyRecurrence { get; set; }
		public int DayOfMonth { get; set; }
		public int MonthOfYear { get; set; }
		public DateTime EndDate { get; set; }
		public RecurrenceEnd RecurrenceEnd { get; set; }
		public int NumOccurrences { get; set; }
	}

	public enum RecurrencePattern
	{
		FrequentlyRecurring,
		Daily,
		Weekly,
		Monthly,
		Yearly
	}

	[Flags]
	public enum DaysOfWeek
	{
		None = 0,
		Monday = 1,
		Tuesday = 2,
		Wednesday = 4,
		Thursday = 8,
		Friday = 16,
		Saturday = 32,
		Sunday = 64
	}

	public enum DayOfWeekType
	{
		Weekday,
		Monday,
		Tuesday,
		Wednesday,
		Thursday,
		Friday,
		Saturday,
		Sunday
	}

	public enum MonthlyRecurrence
	{
		NthDay
	}

	public enum Occurrence
	{
		First,
		Second,
		Third,
		Fourth,
		Last
	}

	public enum YearlyRecurrence
	{
		NthDayOfMonth,
		NthDayOfYear
	}

	public enum RecurrenceEnd
	{
		EndByDate,
		EndAfter
	}
}
