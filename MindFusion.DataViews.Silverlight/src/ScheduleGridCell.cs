/*
 * Draws a schedule grid cell that hosts a weekend overlay panel and a today overlay canvas, both
 * taken from its template. OnApplyTemplate links the cell to its ScheduleColumn: changes in the
 * column's weekend overlay collection re-measure the weekend panel, and the column's
 * NowRectChanged event, like Loaded, clears the now, start and end rectangles from the today
 * canvas. RectToRectangle turns a date range into a rectangle placed by the column's horizontal
 * offsets, and a StartTime change re-arranges the cell and its weekend panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Collections.Specialized;
using App.UndoRedo;

namespace MindFusion.DataViews.Silverlight
{
	public class ScheduleGridCell : GridCell, IWeakEventListener
	{
		/// <summary>
		/// The now, start and end rectangles are removed from the today canvas by each refresh; any
		/// of them may be null.
		/// </summary>
		private Rectangle nowRectangle;
		private Rectangle startRectangle;
		private Rectangle endRectangle;
		private Border weekendOverlayHost;
		private Border todayOverlayHost;
		private Panel weekendPanel;

		public ScheduleGridCell()
		{
			DefaultStyleKey = ThisType;

			// Runs the refresh once the cell is loaded; it does nothing if the template has not
			// yet supplied the today overlay.
			Loaded += (s, e) => ScheduleGridCell_NowRectChanged();
		}

		/// <summary>
		/// Serves both as the default style key and as owner type of
		/// ProjectDateConstraintBrushProperty.
		/// </summary>
		private static readonly Type ThisType = typeof(ScheduleGridCell);

		public static readonly DependencyProperty NonWorkingBackgroundBrushProperty = DependencyProperty.Register(
			"NonWorkingBackgroundBrush", typeof(Brush), typeof(ScheduleGridCell), new PropertyMetadata(null));

		internal static readonly DependencyProperty NowBrushProperty = DependencyProperty.Register(
			"NowBrush", typeof(Brush), typeof(ScheduleGridCell), new PropertyMetadata(null));

		internal static readonly DependencyProperty ProjectDateConstraintBrushProperty = DependencyProperty.Register(
			"ProjectDateConstraintBrush", typeof(Brush), ThisType, new PropertyMetadata(null));

		/// <summary>
		/// Default is DateTime.MinValue; a change calls InvalidateMeasureHandler, which invalidates
		/// arrange, not measure.
		/// </summary>
		public static readonly DependencyProperty StartTimeProperty = DependencyProperty.Register(
			"StartTime", typeof(DateTime), typeof(ScheduleGridCell),
			new PropertyMetadata(DateTime.MinValue, InvalidateMeasureHandler));


		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// hide repeated borders
			// when zooming
			BorderThickness = new Thickness(0);

			// Requires ParentColumn to be a ScheduleColumn; if it has no weekend overlay
			// collection, the template parts are never looked up and the fields stay null, so
			// later refreshes return early.
			if ((ParentColumn as ScheduleColumn).WeekendOverlayCollection == null)
				return;

			INotifyCollectionChanged notifyCollection = (ParentColumn as ScheduleColumn).WeekendOverlayCollection as INotifyCollectionChanged;
			if (notifyCollection != null)
			{
				// Collection changes go to ReceiveWeakEvent, which filters them by sender.
				notifyCollection.CollectionChanged += new NotifyCollectionChangedEventHandler(ReceiveWeakEvent);
			}

			weekendOverlayHost = GetTemplateChild("weekendPanel") as Border;
			// The template must supply a Border named weekendPanel, since its Child is read
			// without a null check.
			weekendPanel = weekendOverlayHost.Child as Panel;

			// If that Border holds no Panel, a NonWorkPanel is created and installed, so
			// weekendPanel is non-null past this point.
			if (weekendPanel == null)
				weekendOverlayHost.Child = weekendPanel = new NonWorkPanel();
			
			todayOverlayHost = GetTemplateChild("todayPanel") as Border;

			(ParentColumn as ScheduleColumn).NowRectChanged += ScheduleGridCell_NowRectChanged;
		}

		void ScheduleGridCell_NowRectChanged(object sender, EventArgs e)
		{
			ScheduleGridCell_NowRectChanged();
		}

		void ReceiveWeakEvent(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Ignores notifications from any collection other than the one the column holds now.
			if (sender == (ParentColumn as ScheduleColumn).WeekendOverlayCollection)
				OnWeekendOverlayCollectionChanged(sender, e);
		}

		private void OnWeekendOverlayCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			weekendPanel.InvalidateMeasure();
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			return base.MeasureOverride(availableSize);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			Size size = base.ArrangeOverride(finalSize);
			return size;
		}

		internal Rectangle RectToRectangle(CalendarDateRange range)
		{
			return RectToRectangle(range, NonWorkingBackgroundBrush);
		}

		/// <summary>
		/// The rectangle stretches vertically and is placed horizontally only by its left margin,
		/// with an invisible zero-thickness stroke so it adds no size.
		/// </summary>
		private Rectangle RectToRectangle(CalendarDateRange range, Brush fill)
		{
			Rectangle rect;

			rect = new Rectangle()
			{
				Fill = fill,
				Stroke = MindFusion.DataViews.Silverlight.Brushes.Transparent,
				StrokeThickness = 0,

				VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
				HorizontalAlignment = System.Windows.HorizontalAlignment.Left
			};

			SetNonWorkRectSize(range, rect);

			return rect;
		}

		private void SetNonWorkRectSize(CalendarDateRange range, Rectangle rect)
		{
			// set the size and location of the rect:
			ScheduleColumn column = ParentColumn as ScheduleColumn;

			// Example: offsets 100 for Start and 250 for End with ArrangeWidth 200 give margin 100
			// and width 200 - 100 = 100; a range beginning past ArrangeWidth gets width 0.
			double start = column.GetHorizontalOffset(range.Start);
			rect.Margin = new Thickness(start, 0, 0, 0);

			// clip: don't exceed arrange width
			double right = Math.Min(column.GetHorizontalOffset(range.End), ParentColumn.ArrangeWidth);
			rect.Width = Math.Max(0, right - start);
		}

		private void ScheduleGridCell_NowRectChanged()
		{
			if (todayOverlayHost == null)
				return;

			ScheduleColumn column = ParentColumn as ScheduleColumn;

			if (column == null)
				return;

			// The today overlay's child is taken to be a Canvas; each rectangle is removed only if
			// the canvas still contains it.
			Canvas canvas = todayOverlayHost.Child as Canvas;
			if (nowRectangle != null)
				if (canvas.Children.Contains(nowRectangle))
					canvas.Children.Remove(nowRectangle);

			if (startRectangle != null)
				if (canvas.Children.Contains(startRectangle))
					canvas.Children.Remove(startRectangle);

			if (endRectangle != null)
				if (canvas.Children.Contains(endRectangle))
					canvas.Children.Remove(endRectangle);
		}

		public Brush NonWorkingBackgroundBrush
		{
			get
			{
				return (Brush)GetValue(NonWorkingBackgroundBrushProperty);
			}
			set
			{
				SetValue(NonWorkingBackgroundBrushProperty, value);
			}
		}

		internal Brush NowBrush
		{
			get
			{
				return (Brush)GetValue(NowBrushProperty);
			}
			set
			{
				SetValue(NowBrushProperty, value);
			}
		}

		internal Brush ProjectDateConstraintBrush
		{
			get
			{
				return (Brush)GetValue(ProjectDateConstraintBrushProperty);
			}
			set
			{
				SetValue(ProjectDateConstraintBrushProperty, value);
			}
		}

		public DateTime StartTime
		{
			get
			{
				return (DateTime)GetValue(StartTimeProperty);
			}
			set
			{
				SetValue(StartTimeProperty, value);
			}
		}

		/// <summary>
		/// Re-places overlays for the new StartTime by invalidating arrange of the cell and, once
		/// the template has supplied it, of the weekend panel.
		/// </summary>
		private static void InvalidateMeasureHandler(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			ScheduleGridCell cell = (ScheduleGridCell)sender;
			cell.InvalidateArrange();

			if (cell.weekendPanel != null)
				cell.weekendPanel.InvalidateArrange();
		}
	}
}
