/*
 * Lays out one month of the calendar as a 7-column, 6-row grid of day items and moves keyboard
 * focus between those days. OnApplyTemplate creates the grid rows and columns and then runs
 * UpdateCellLayout; layout changes trigger it again only while the month view is current.
 * UpdateCellLayout replaces the shared Dates list with optional trailing days of the previous
 * month, every day of the month and optional leading days of the next month, then builds one
 * CellItem per date. NextDate relies on that Dates list to keep arrow movement inside the shown
 * range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace MindFusion.UI.Silverlight
{
    /// <summary>
    /// Represents a cell from the Calendar.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MonthCell : Cell
    {
        /// <summary>
        /// Creates a new MonthCell instance
        /// </summary>
        public MonthCell()
        {
        }

        /// <summary>
        /// Apply template
        /// Call base function and add column and row definitions to the main grid
        /// and update the cell layout
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            for (int i = 0; i < 7; i++)
            {
                this.MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            for (int j = 0; j < 6; j++)
            {
                this.MainGrid.RowDefinitions.Add(new RowDefinition());
            }
            this.UpdateCellLayout();
        }

        internal override void OnCellLayoutChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnCellLayoutChanged(e);

            // Layout changes in other views leave the month grid untouched.
            if (CurrentView == CalendarView.Month)
            {
                UpdateCellLayout();
            }
        }

        internal override DateTime ActualDate(DateTime d)
        {
            // Drops the time of day so only the calendar date is compared.
            return new DateTime(d.Year, d.Month, d.Day);
        }

        internal override DateTime NextDate(ArrowDirection dir, DateTime d)
        {
            DateTime nd = d;
            if (dir == ArrowDirection.Left)
            {
                nd = nd.AddDays(-1);
            }
            else if (dir == ArrowDirection.Up)
            {
                nd = nd.AddDays(-7);
            }
            else if (dir == ArrowDirection.Right)
            {
                nd = nd.AddDays(1);
            }
            else if (dir == ArrowDirection.Down)
            {
                nd = nd.AddDays(7);
            }

            // Clamps to the first and last shown day, so focus never leaves the grid; Dates always
            // holds at least the month's own days.
            if (nd < Dates[0])
            {
                nd = Dates[0];
            }
            if (nd > Dates[Dates.Count - 1])
            {
                nd = Dates[Dates.Count - 1];
            }
           
            return nd;
        }

        private void UpdateCellLayout()
        {
            if (this.MainGrid != null)
            {
                this.MainGrid.Children.Clear();

                System.Globalization.CultureInfo cultureInfo = LanguageCulture;
                DayOfWeek firstDayOfWeek = cultureInfo.DateTimeFormat.FirstDayOfWeek;
             
                DateTime date = Date;
                Dates = new List<DateTime>();

                // delta is the number of empty columns before the 1st. For example, with Monday
                // (1) as first day and a month starting on Thursday (4), delta is 3; a month
                // starting on Sunday (0) gives -1, corrected to 6.
                int firstDayIndex = (int)firstDayOfWeek % 7;
                int startDayIndex = ((int)new DateTime(date.Year, date.Month, 1).DayOfWeek) % 7;
                int delta = startDayIndex - firstDayIndex;
                if (delta < 0)
                    delta += 7;

                // Days that belong to the previous month.
                if (ShowPaddingDays)
                {
                    // Skipped in the first month of the DateTime range, where stepping back into
                    // the previous month would fall below DateTime.MinValue.
                    if (date >= DateTime.MinValue.AddMonths(1))
                    {
                        // Only the year and month of this date are used. With delta 3 and a 31-day
                        // previous month, the loop adds days 29, 30 and 31.
                        DateTime daysToBeAdded = new DateTime(date.Year, date.Month, 1).AddDays(-(delta + 1));
                        for (int i = 0; i < delta; i++)
                        {
                            Dates.Add(new DateTime(daysToBeAdded.Year, daysToBeAdded.Month, DateTime.DaysInMonth(daysToBeAdded.Year, daysToBeAdded.Month) - (delta - 1 - i)));
                        }
                    }
                }

                // Days that belong to the current month.
                for (int i = 0; i < DateTime.DaysInMonth(date.Year, date.Month); i++)
                {
                    Dates.Add(new DateTime(date.Year, date.Month, i + 1));
                }

                // Days that belong to the forthcoming month.
                if (ShowPaddingDays)
                {
                    // Skipped in the last month of the range, where AddMonths(1) would exceed
                    // DateTime.MaxValue.
                    if (date <= DateTime.MaxValue.AddMonths(-1))
                    {
                        DateTime daysToBeAdded = new DateTime(date.Year, date.Month, 1).AddMonths(1);
                        // Fills the grid to 42 cells (6 rows of 7). For example, a 31-day month
                        // with delta 3 gets 8 days of the next month.
                        int toAdd = 42 - (DateTime.DaysInMonth(date.Year, date.Month) + delta);
                        for (int i = 0; i < toAdd; i++)
                            Dates.Add(new DateTime(daysToBeAdded.Year, daysToBeAdded.Month, i + 1));
                    }
                }

                for (int i = 0; i < Dates.Count; i++)
                {
                    CellItem cl = new CellItem();

                    cl.Content = Dates[i].ToString(DateFormat, LanguageCulture.DateTimeFormat);
                    cl.ItemDate = Dates[i];
                    int daysInMonth = DateTime.DaysInMonth(date.Year, date.Month);

                    // Setting ContentTemplate directly as a string causes a visual tree error upon editing the template.
                    if (Dates[i] == DateTime.Today && ShowToday) // The current day
                    {
                        cl.ContentTemplate = TodayItemTemplate;
                    }
                    else if (HolidaysDateSelection != null && HolidaysDateSelection.Contains(Dates[i])) // Holidays
                    {
                        cl.ContentTemplate = HolidayItemTemplate;
                    }
                    else if (Dates[i] < new DateTime(date.Year, date.Month, 1)
                        || Dates[i] > new DateTime(date.Year, date.Month, daysInMonth)) // Padding day
                    {
                        cl.ContentTemplate = PaddingItemTemplate;
                    }
                    else if (Dates[i].DayOfWeek == DayOfWeek.Saturday || Dates[i].DayOfWeek == DayOfWeek.Sunday) // Weekend
                    {
                        cl.ContentTemplate = WeekendItemTemplate;
                    }
                    else
                    {
                        cl.ContentTemplate = DefaultItemTemplate;
                    }

                    // When leading padding days were added, they already fill the first delta
                    // cells. delta is therefore reset so index i alone gives the position. Without
                    // padding, delta shifts the 1st into its weekday column.
                    if (ShowPaddingDays)
                    {
                        if (date >= DateTime.MinValue.AddMonths(1))
                            delta = 0;
                    }

                    // For example, with delta 3 the item at index 4 lands in row 1, column 0.
                    Grid.SetRow(cl, (delta + i) / 7);
                    Grid.SetColumn(cl, (delta + i) % 7);

                    this.MainGrid.Children.Add(cl);
                }

                // Runs after Dates and the grid items have been replaced, so selection state is
                // rebuilt against the new dates.
                RebuildDateSelection();
                RebuildFocusDateSelection();
            }
        }
    }
}
