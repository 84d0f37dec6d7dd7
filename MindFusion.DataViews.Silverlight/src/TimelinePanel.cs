/*
 * Lays out a Timeline's items: each TimelineItem spans from the column offset of its date, clamped
 * at 0, to the offset of that date's end discretized by the timeline's unit and unit count, and
 * both offsets are stored in its Position. Measure reports width 15 and the first child's height.
 */
using System;
using System.Linq;
using System.Windows;

namespace MindFusion.DataViews.Silverlight
{
	public class TimelinePanel : System.Windows.Controls.Panel
	{
		public TimelinePanel()
		{
		}

		protected override System.Windows.Size MeasureOverride(Size availableSize)
		{
			foreach (UIElement c in Children)
				c.Measure(availableSize);

			return new Size(15, Children.Count == 0 ? 0 : Children[0].DesiredSize.Height);
		}

		protected override System.Windows.Size ArrangeOverride(Size finalSize)
		{
			// Requires the items owner to be a Timeline whose DataContext is a ScheduleColumn.
			Timeline timeLine = (Timeline)System.Windows.Controls.ItemsControl.GetItemsOwner(this);
			var column = (ScheduleColumn)timeLine.DataContext;

			foreach (TimelineItem item in Children)
			{
				// start
				var start = item.Position[0] = Math.Max(0, column.GetHorizontalOffset(item.Date));

				// end
				var date = item.Date.DiscretizeEndDate(timeLine.Settings.Unit, timeLine.Settings.UnitCount);
				var end = item.Position[1] = column.GetHorizontalOffset(date);
				// update current scrollbar position
				item.ApplyLeftMargin(timeLine.HorizontalOffset);

				item.Arrange(new Rect(start, 0, end - start, item.DesiredSize.Height));
			}

			return finalSize;
		}
	}
}
