/*
 * Templated timeline cell with a date, a level and a horizontal span from Position[0] to
 * Position[1]. It shifts its template part "content" right by how far a given value lies inside
 * that span. Until OnApplyTemplate finds that part, margin changes are skipped.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MindFusion.DataViews.Silverlight
{
	public class TimelineItem : ContentControl
	{
		FrameworkElement content;
		private double[] _position;
		private TimelineLevel _level;
		private static readonly Type ThisType = typeof(TimelineItem);

		public TimelineItem()
		{
			this.DefaultStyleKey = ThisType;
			// ApplyLeftMargin reads indices 0 and 1, so the array needs at least two entries.
			this.Position = new double[2];
		}

		public static readonly DependencyProperty IsLeftmostVisibleItemProperty =
				DependencyProperty.Register("IsLeftmostVisibleItem", typeof(bool), ThisType,
					new PropertyMetadata(false, OnIsLeftmostVisibleItemChanged));

		public static readonly DependencyProperty LeftBorderBrushProperty =
			DependencyProperty.Register("LeftBorderBrush", typeof(Brush), typeof(TimelineItem),
				new PropertyMetadata(null));

		 public static readonly DependencyProperty DateProperty =
				DependencyProperty.Register("Date", typeof(DateTime), ThisType, 
					new PropertyMetadata(DateTime.Today));

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			content = GetTemplateChild("content") as FrameworkElement;
		}

		public void AdjustMargin(double value)
		{
			ApplyLeftMargin(value);
		}

		internal void ApplyLeftMargin(double value)
		{
			// Inside the half-open span the margin is the offset plus 2, otherwise 2. With a span
			// of 100 to 200, a value of 130 gives 32 and 200 gives 2.
			double val =	Position[0] <= value && value < Position[1] 
											? ((value - Position[0]) + 2) 
											: 2;

			if (content != null)
				if(content.Margin.Left != val)
				{
					// Thickness is a struct, so it is copied, edited and assigned back.
					Thickness thickness = content.Margin;
					thickness.Left = val;
					content.Margin = thickness;
				}
		}

		public bool IsLeftmostVisibleItem
		{
			get { return (bool)GetValue(IsLeftmostVisibleItemProperty); }
			set { SetValue(IsLeftmostVisibleItemProperty, value); }
		}

		private static void OnIsLeftmostVisibleItemChanged(
			DependencyObject sender,
			DependencyPropertyChangedEventArgs e)
		{
			// Only a change to false resets the margin to 2.
			if (((bool)e.NewValue) != true)
			{
				TimelineItem item = sender as TimelineItem;
				if (item == null || item.content == null)
					return;
				Thickness th = item.content.Margin;
				th.Left = 2;
				item.content.Margin = th;
			}
		}

		public Brush LeftBorderBrush
		{
			get { return (Brush)GetValue(LeftBorderBrushProperty); }
			set { SetValue(LeftBorderBrushProperty, value); }
		}

		public DateTime Date
		{
			get { return (DateTime)GetValue(DateProperty); }
			internal set { SetValue(DateProperty, value); }
		}

		public double[] Position
		{
			get { return _position; }
			set { _position = value; }
		}

		public TimelineLevel Level
		{
			get { return _level; }
			internal set { _level = value; }
		}
	}
}
