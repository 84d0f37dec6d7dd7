using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// The column of a schedule grid that draws the row item's schedule items, the property
	/// that the column shows, as bars between StartTime and EndTime. It maps dates linearly onto
	/// its width and lists the weekend days of its span as non-working ranges. Its header is a
	/// Timeline over the span.
	/// </summary>
	public class ScheduleColumn : GridColumn
	{
		private readonly ObservableCollection<CalendarDateRange> weekendOverlayCollection = new ObservableCollection<CalendarDateRange>();
		private DateTime startTime = DateTime.Today;
		private DateTime endTime = DateTime.Today.AddDays(7);

		public ScheduleColumn(PropertyInfo propertyInfo)
			: base(propertyInfo)
		{
			Width = new GridLength(1, GridUnitType.Star);
			UpdateSpan();
			Timeline timeline = new Timeline { DataContext = this, Settings = new TimelineLevel() };
			NowRectChanged += (s, e) => timeline.Rebuild();
			Header = timeline;
		}

		/// <summary>
		/// Raised when the span changes, so that the today marker is drawn again.
		/// </summary>
		public event EventHandler NowRectChanged;

		public DateTime StartTime
		{
			get { return startTime; }
			set
			{
				startTime = value;
				UpdateSpan();
			}
		}

		public DateTime EndTime
		{
			get { return endTime; }
			set
			{
				endTime = value;
				UpdateSpan();
			}
		}

		/// <summary>
		/// Gets the non-working ranges of the span: a range for each Saturday and Sunday.
		/// </summary>
		public ObservableCollection<CalendarDateRange> WeekendOverlayCollection
		{
			get { return weekendOverlayCollection; }
		}

		private void UpdateSpan()
		{
			weekendOverlayCollection.Clear();
			for (DateTime day = startTime.Date; day < endTime; day = day.AddDays(1))
			{
				if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
					weekendOverlayCollection.Add(new CalendarDateRange(day, day.AddDays(1)));
			}
			if (NowRectChanged != null)
				NowRectChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Gets the x of a date within the column's arranged width.
		/// </summary>
		public double GetHorizontalOffset(DateTime date)
		{
			return (double)(date - startTime).Ticks / (endTime - startTime).Ticks * ArrangeWidth;
		}

		public double DateToPosition(DateTime date)
		{
			return GetHorizontalOffset(date);
		}

		internal override GridCell CreateCell()
		{
			return new ScheduleGridCell();
		}

		/// <summary>
		/// A panel with a presenter for each schedule item of the row item, following the
		/// items as they are added and removed.
		/// </summary>
		protected internal override FrameworkElement CreateViewer(object rowData)
		{
			ScheduleRowPanel panel = new ScheduleRowPanel();
			IEnumerable items = rowData != null ? RowItems(rowData) : null;
			if (items != null)
			{
				AddPresenters(panel, items);
				INotifyCollectionChanged notify = items as INotifyCollectionChanged;
				if (notify != null)
					notify.CollectionChanged += (s, e) => AddPresenters(panel, items);
			}
			return panel;
		}

		private static void AddPresenters(Panel panel, IEnumerable items)
		{
			panel.Children.Clear();
			foreach (IItemViewModel item in items)
				panel.Children.Add(new BasePresenter(item));
		}
	}
}
