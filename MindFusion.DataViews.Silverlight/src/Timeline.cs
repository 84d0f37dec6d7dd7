using System;
using System.Windows;
using System.Windows.Controls;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// A header row over a schedule column: an item for each Settings.UnitCount units of the
	/// span of the ScheduleColumn that is its DataContext, laid out by a TimelinePanel. The labels
	/// stay in view as the grid scrolls by HorizontalOffset.
	/// </summary>
	public class Timeline : ItemsControl
	{
		public Timeline()
		{
			DefaultStyleKey = typeof(Timeline);
			Loaded += (s, e) => Rebuild();
		}

		public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register(
			"Settings", typeof(TimelineLevel), typeof(Timeline), new PropertyMetadata(null, (d, e) => ((Timeline)d).Rebuild()));

		public TimelineLevel Settings
		{
			get { return (TimelineLevel)GetValue(SettingsProperty); }
			set { SetValue(SettingsProperty, value); }
		}

		public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register(
			"HorizontalOffset", typeof(double), typeof(Timeline), new PropertyMetadata(0.0, OnHorizontalOffsetChanged));

		/// <summary>
		/// Gets or sets how far the grid is scrolled to the right.
		/// </summary>
		public double HorizontalOffset
		{
			get { return (double)GetValue(HorizontalOffsetProperty); }
			set { SetValue(HorizontalOffsetProperty, value); }
		}

		private static void OnHorizontalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			foreach (object item in ((Timeline)d).Items)
			{
				TimelineItem timelineItem = item as TimelineItem;
				if (timelineItem != null)
					timelineItem.AdjustMargin((double)e.NewValue);
			}
		}

		internal void Rebuild()
		{
			Items.Clear();
			ScheduleColumn column = DataContext as ScheduleColumn;
			if (column == null || Settings == null)
				return;
			for (DateTime date = column.StartTime; date < column.EndTime; date = date.DiscretizeEndDate(Settings.Unit, Settings.UnitCount))
			{
				TimelineItem item = new TimelineItem();
				item.Date = date;
				item.Level = Settings;
				item.Content = date.ToString(Settings.Unit <= TimeUnit.Hour ? "t" : Settings.Unit == TimeUnit.Year ? "yyyy" : "d");
				Items.Add(item);
			}
		}
	}

	/// <summary>
	/// The unit of a timeline row and how many units an item spans.
	/// </summary>
	public class TimelineLevel
	{
		public TimelineLevel()
		{
			Unit = TimeUnit.Day;
			UnitCount = 1;
		}

		public TimeUnit Unit { get; set; }

		public int UnitCount { get; set; }
	}
}
