/*
 * Draws one filled rectangle for each date range in the enclosing schedule column's
 * WeekendOverlayCollection. Measuring adds or removes children until their count matches the
 * collection, and new rectangles get the ancestor cell's NonWorkingBackgroundBrush. Arranging
 * pairs children with ranges by index and positions each rectangle through DateToPosition.
 * Arranging depends on measuring having run first, so the counts line up.
 */
namespace MindFusion.DataViews.Silverlight
{
    public class NonWorkPanel : 
        System.Windows.Controls.Panel
    {
        protected override System.Windows.Size MeasureOverride(System.Windows.Size availableSize)
        {
            ScheduleGridCell visualAncestor = Utilities.FindVisualAncestor<ScheduleGridCell>(this);
            System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.CalendarDateRange> weekendOverlayCollection = (visualAncestor.ParentColumn as ScheduleColumn).WeekendOverlayCollection;
            // Trims from the end, so the remaining rectangles keep their index pairing with
            // ranges; for example, 5 children and 3 ranges drops the last 2.
            while (weekendOverlayCollection.Count < this.Children.Count)
            {
                this.Children.RemoveAt(this.Children.Count - 1);
            }
            while (this.Children.Count < weekendOverlayCollection.Count)
            {
                this.Children.Add(new System.Windows.Shapes.Rectangle
                {
                    Fill = visualAncestor.NonWorkingBackgroundBrush
                });
            }
            // The desired size is a fixed 10x10 however many ranges exist.
            return new System.Windows.Size(10.0, 10.0);
        }

        protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
        {
            ScheduleGridCell visualAncestor = Utilities.FindVisualAncestor<ScheduleGridCell>(this);
            ScheduleColumn scheduleColumn = visualAncestor.ParentColumn as ScheduleColumn;
            System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.CalendarDateRange> weekendOverlayCollection = scheduleColumn.WeekendOverlayCollection;
            int num = 0;
            foreach (System.Windows.Shapes.Rectangle rectangle in this.Children)
            {
                System.Windows.Controls.CalendarDateRange calendarDateRange = weekendOverlayCollection[num++];
                double x = scheduleColumn.DateToPosition(calendarDateRange.Start);
                double x2 = scheduleColumn.DateToPosition(calendarDateRange.End);
                // The width is the end position minus the start position, and the height fills the
                // panel.
                rectangle.Arrange(new System.Windows.Rect(x, 0.0, x2 - x, finalSize.Height));
            }
            return finalSize;
        }

        public NonWorkPanel()
        {
        }
    }
}
