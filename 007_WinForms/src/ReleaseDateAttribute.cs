using System;

namespace MindFusion.Barcodes.WinForms
{
	/// <summary>
	/// The release date of the assembly, which the licence check compares with the licence key.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class ReleaseDateAttribute : Attribute
	{
		public ReleaseDateAttribute(int year, int month, int day)
		{
			this.year = year;
			this.month = month;
			this.day = day;
		}

		public DateTime ToDateTime()
		{
			return new DateTime(year, month, day);
		}

		int year;
		int month;
		int day;
	}
}
