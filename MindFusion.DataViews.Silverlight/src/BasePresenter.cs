using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// The bar of a schedule item, between the StartTime and EndTime of the item's model. A
	/// ScheduleRowPanel places it on the line of the item's Index.
	/// </summary>
	public class BasePresenter : Control
	{
		public BasePresenter(IItemViewModel itemVM)
		{
			DefaultStyleKey = typeof(BasePresenter);
			ItemVM = itemVM;
			DataContext = itemVM;
			SetBinding(StartTimeProperty, new Binding("Model.StartTime"));
			SetBinding(EndTimeProperty, new Binding("Model.EndTime"));
		}

		public IItemViewModel ItemVM { get; private set; }

		public static readonly DependencyProperty StartTimeProperty = DependencyProperty.Register(
			"StartTime", typeof(DateTime), typeof(BasePresenter), new PropertyMetadata(DateTime.MinValue, OnTimeChanged));

		public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register(
			"EndTime", typeof(DateTime), typeof(BasePresenter), new PropertyMetadata(DateTime.MinValue, OnTimeChanged));

		private static void OnTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			UIElement parent = System.Windows.Media.VisualTreeHelper.GetParent(d) as UIElement;
			if (parent != null)
				parent.InvalidateMeasure();
		}

		public DateTime StartTime
		{
			get { return (DateTime)GetValue(StartTimeProperty); }
			set { SetValue(StartTimeProperty, value); }
		}

		public DateTime EndTime
		{
			get { return (DateTime)GetValue(EndTimeProperty); }
			set { SetValue(EndTimeProperty, value); }
		}

		public TimeSpan Duration
		{
			get { return EndTime - StartTime; }
		}

		/// <summary>
		/// A milestone without length, drawn as a square.
		/// </summary>
		public bool IsTrueMilestone
		{
			get { return Duration == TimeSpan.Zero; }
		}

		/// <summary>
		/// Gets or sets the pixels per tick of the last arrange.
		/// </summary>
		public double TimeResolution { get; set; }
	}
}
