using System;

namespace MindFusion.Scheduling
{
	/// <summary>
	/// How often a recurring event occurs.
	/// </summary>
	public enum RecurrencePattern
	{
		Daily,
		Weekly,
		Monthly,
		Yearly,
		ByTimeInterval
	}

	/// <summary>
	/// Days of the week, one flag each; 0 is no day.
	/// </summary>
	[Flags]
	public enum DaysOfWeek
	{
		Monday = 1,
		Tuesday = 2,
		Wednesday = 4,
		Thursday = 8,
		Friday = 16,
		Saturday = 32,
		Sunday = 64
	}

	/// <summary>
	/// When a recurrence stops.
	/// </summary>
	public enum RecurrenceEnd
	{
		NoEndDate,
		AfterCount,
		AtDate
	}
}
