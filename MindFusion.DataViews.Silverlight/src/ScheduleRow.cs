using System;
using System.Linq;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// A row of a schedule grid; its span is the span of the grid's schedule column.
	/// </summary>
	public class ScheduleRow : GridRow
	{
		private ScheduleColumn Column
		{
			get { return ParentGrid.Columns.OfType<ScheduleColumn>().First(); }
		}

		public DateTime StartTime
		{
			get { return Column.StartTime; }
		}

		public DateTime EndTime
		{
			get { return Column.EndTime; }
		}
	}

	/// <summary>
	/// The row container that a ScheduleGrid creates.
	/// </summary>
	public class ScheduleGridRow : ScheduleRow
	{
	}
}
