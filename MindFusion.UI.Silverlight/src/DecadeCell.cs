using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MindFusion.UI.Silverlight
{
#if PUBLISH_TYPIC_SILVERLIGHT
    /// <summary>
    /// Displays dates and contains behavior of calendar cell containing year decade.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <b><see cref="DecadeCell"/></b> displays years and their positions are not 
    /// customizable from the template but can be customized from code by overriding 
    /// <see cref="OnApplyTemplate"/> method, for example:
    /// <code>
    /// public override void OnApplyTemplate()
    /// {
    ///     for (int i = 0; i &lt; 4; i++)
    ///         this.MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
    ///         
    ///     for (int i = 0; i &lt; 3; i++)
    ///         this.MainGrid.RowDefinitions.Add(new RowDefinition());
    ///     
    ///     this.UpdateCellLayout();
    /// }</code>
    /// </para>
    /// <para>
    /// but new layout should contain three rows and four columns. MainGrid must be 
    /// updated by new elements based on item date and UpdateCellLayout method must be 
    /// called to arrange new layout. Dates property must contain twelve items in 
    /// order which elements appear in MainGrid by rows.
    /// </para>
    /// </remarks>
#endif
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
    public class DecadeCell : Cell
    {
        static DecadeCell()
        {
            // A decade shows its years, and lays itself out in the decade view.
            DateFormatProperty.OverrideMetadata(typeof(DecadeCell), new PropertyMetadata("yyyy"));
            CurrentViewProperty.OverrideMetadata(typeof(DecadeCell), new PropertyMetadata(CalendarView.Decade));
        }

        /// <summary>
        /// Initializes a new instance of DecadeCell class.
        /// </summary>
        public DecadeCell()
        {

        }

        /// <summary>
        /// Invoked when application code or internal processes (such as a rebuilding layout pass) 
        /// call ApplyTemplate. In simplest terms, this means the method is called just before a 
        /// UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            for (int i = 0; i < 4; i++)
            {
                MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }

            for (int i = 0; i < 3; i++)
            {
                MainGrid.RowDefinitions.Add(new RowDefinition());
            }

            UpdateCellLayout();
        }

        internal override void OnCellLayoutChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnCellLayoutChanged(e);

            if (CurrentView == CalendarView.Decade)
            {
                UpdateCellLayout();
            }
        }

        internal override DateTime ActualDate(DateTime d)
        {
            return new DateTime(d.Year, 1, 1);
        }

        internal override DateTime NextDate(ArrowDirection dir, DateTime d)
        {
            switch (dir)
            {
                case ArrowDirection.Left:
                    return d.AddYears(-1);

                case ArrowDirection.Up:
                    return d.AddYears(-4);

                case ArrowDirection.Right:
                    return d.AddYears(1);

                case ArrowDirection.Down:
                    return d.AddYears(4);

                default:
                    break;
            }

            return d;
        }

        private void UpdateCellLayout()
        {
            if (MainGrid != null)
            {
                MainGrid.Children.Clear();
                DateTime d = Date;

                this.Dates = new List<DateTime>();

                int yearPart = d.Year % 10;
                int yearBase = d.Year - yearPart;

                if (ShowPaddingDays)
                {
                    for (int i = yearBase - 1; i < yearBase + 11; i++)
                    {
                        if (i < 1 || (i == yearBase - 1 && d < DateTime.MinValue.AddYears(10)))
                            continue;
                        if (i == yearBase + 10 && d > DateTime.MaxValue.AddYears(-10))
                            continue;

                        Dates.Add(new DateTime(i, 1, 1));
                    }
                }
                else
                {
                    for (int i = Math.Max(yearBase - 1, 0); i < yearBase + 9; i++)
                    {
                        Dates.Add(new DateTime(i + 1, 1, 1));
                    }
                }

                for (int i = 0; i < Dates.Count; i++)
                {
                    CellItem item = new CellItem();
                    item.Content = Dates[i].ToString(DateFormat, LanguageCulture.DateTimeFormat);
                    item.ItemDate = Dates[i];
                    if (Dates[i].Year < yearBase || Dates[i].Year > yearBase + 9)
                        item.ContentTemplate = PaddingItemTemplate;
                    else
                        item.ContentTemplate = DefaultItemTemplate;
                    int startedIndex = yearBase == 0 ? 2 : 1;
                    if (ShowPaddingDays
                        && d >= DateTime.MinValue.AddYears(10))
                        startedIndex = 0;

                    Grid.SetRow(item, (i + startedIndex) / 4);
                    Grid.SetColumn(item, (i + startedIndex) % 4);
                    MainGrid.Children.Add(item);
                }

                RebuildDateSelection();
                RebuildFocusDateSelection();
            }
        }
    }
}
