/*
 * Lays out a schedule row's BasePresenter children in time: each gets a horizontal span from the
 * first ScheduleColumn of the enclosing TreeGrid and a vertical slot from its item index relative
 * to the first child. Measure sizes presenters from the row's time span and adds one row height
 * per step up in item index; arrange places them with matching 5-pixel margins on each side.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MindFusion.DataViews.Silverlight
{
	public class ScheduleRowPanel : Panel
	{
		public ScheduleRowPanel()
		{
		}

		private static readonly Type ThisType = typeof(ScheduleRowPanel);

		public static readonly DependencyProperty SpacingProperty = DependencyProperty.Register(
			"Spacing", typeof(double), ThisType, new PropertyMetadata(1.0));

		public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register(
			"Padding", typeof(double), ThisType, new PropertyMetadata(1.0));

		protected override Size MeasureOverride(Size availableSize)
		{
			ScheduleRow row = ParentRow;
			TimeSpan parentSpan = row.EndTime - row.StartTime;
			double parentWidth = ParentColumn.Width.ParseTo(availableSize.Width);

			// Pixels per tick; e.g. a 10-day row over 1000 pixels gives 100 pixels per day, so a
			// 2-day presenter is measured 200 + 10 = 210 wide.
			double resolution = parentWidth / parentSpan.Ticks;
			double desHeight = 0;

			int index = Children.Count == 0 ? 0 : (Children[0] as BasePresenter).ItemVM.Index;

			foreach (BasePresenter presenter in Children)
			{
				double presenterWidth = presenter.Duration.Ticks * resolution;
				presenterWidth = Math.Max(presenterWidth, 0);

				// Milestones are measured square, as wide as the available height.
				if (presenter.IsTrueMilestone)
					presenterWidth = availableSize.Height;
				
				// account for RoundingErrors and also keep presenters squared
				presenterWidth += 10;

				presenter.Measure(new Size(presenterWidth, availableSize.Height));

				// Adds one slot per rise in index; e.g. indices 4, 5, 6 with height 20, Spacing 1
				// and Padding 1 give 21 + 21 + 20 + 2 = 64.
				if (index < presenter.ItemVM.Index)
				{
					desHeight += presenter.DesiredSize.Height + Spacing;
					index = presenter.ItemVM.Index;
				}
			}

			if (Children.Count > 0)
				desHeight += Children[0].DesiredSize.Height;

			desHeight += 2 * Padding;

			return new Size(parentWidth, desHeight);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			ScheduleRow row = ParentRow;
			TimeSpan parentSpan = row.EndTime - row.StartTime;

			int offset = 0;
			double resolution = finalSize.Width / parentSpan.Ticks;
			int index = Children.Count == 0 ? 0 : (Children[0] as BasePresenter).ItemVM.Index;

			foreach (BasePresenter presenter in Children)
			{
				presenter.TimeResolution = resolution;

				var span = presenter.EndTime - presenter.StartTime;

				double left = ParentColumn.GetHorizontalOffset(presenter.StartTime);
				double right = ParentColumn.GetHorizontalOffset(presenter.EndTime);
				double width = right - left;

				width = Math.Max(width, 0);

				// draw true milestones as symmetric 
				// and centered
				if (presenter.IsTrueMilestone)
				{
					left -= finalSize.Height / 2;
					width = finalSize.Height;
				}

				// Widens by 5 pixels on each side, matching the extra 10 added in measure.
				left -= 5;
				width += 10;

				// Y position must be calc from index
				// because presenters are reused
				double desHeight = Padding +
					(presenter.ItemVM.Index - index) *
					(presenter.DesiredSize.Height + Spacing);

				// With first index 4, index 6, height 20, Spacing 1 and Padding 1, the top is 1 +
				// 2 × 21 = 43.
				presenter.Arrange(new Rect(left - offset, desHeight, width, presenter.DesiredSize.Height));
			}

			return finalSize;
		}

		public double Spacing
		{
			get
			{
				return (double)GetValue(SpacingProperty);
			}
			set
			{
				SetValue(SpacingProperty, value);
			}
		}

		public double Padding
		{
			get
			{
				return (double)GetValue(PaddingProperty);
			}
			set
			{
				SetValue(PaddingProperty, value);
			}
		}

		private ScheduleColumn ParentColumn
		{
			get
			{
				// Uses the first column of the nearest TreeGrid ancestor, not a column tied to
				// this row.
				return Utilities.FindVisualAncestor<TreeGrid>(this)
					.Columns[0] as ScheduleColumn;
			}
		}

		internal ScheduleRow ParentRow
		{
			get
			{
				return Utilities.FindVisualAncestor<ScheduleRow>(this);
			}
		}
	}
}
