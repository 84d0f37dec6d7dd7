using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MindFusion.UI.Silverlight
{
    /// <summary>
    /// The base of the calendar cells. Its template holds the grid named MainGrid, which the
    /// derived cells fill with a CellItem for each of their Dates. A change of any property that
    /// shapes the layout reaches OnCellLayoutChanged; the arrow keys move the focus date.
    /// </summary>
    [TemplatePart(Name = "MainGrid", Type = typeof(Grid))]
    public abstract class Cell : Control
    {
        protected Cell()
        {
            DefaultStyleKey = typeof(Cell);
            Dates = new List<DateTime>();
        }

        /// <summary>
        /// Gets the grid of the template; null until the template is applied.
        /// </summary>
        protected Grid MainGrid { get; private set; }

        /// <summary>
        /// Gets or sets the dates the cell shows, in grid order.
        /// </summary>
        protected internal List<DateTime> Dates { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            MainGrid = GetTemplateChild("MainGrid") as Grid;
        }

        /// <summary>
        /// Called when a property that shapes the layout changes.
        /// </summary>
        internal virtual void OnCellLayoutChanged(DependencyPropertyChangedEventArgs e)
        {
            // The focus date follows the cell to the period it now shows.
            if (e.Property == DateProperty)
                FocusDate = ActualDate(Date);
        }

        /// <summary>
        /// Gets the date that stands for d in this cell, as it appears in Dates.
        /// </summary>
        internal abstract DateTime ActualDate(DateTime d);

        /// <summary>
        /// Gets the date the arrow key dir moves the focus to from d.
        /// </summary>
        internal abstract DateTime NextDate(ArrowDirection dir, DateTime d);

        /// <summary>
        /// Gets the culture named by Language, or the current culture when Language is empty.
        /// </summary>
        internal CultureInfo LanguageCulture
        {
            get { return string.IsNullOrEmpty(Language) ? CultureInfo.CurrentCulture : new CultureInfo(Language); }
        }

        /// <summary>
        /// Shows the selected state on the items whose date is in DateSelection.
        /// </summary>
        internal void RebuildDateSelection()
        {
            foreach (CellItem item in GetItems())
            {
                item.IsSelected = DateSelection != null && DateSelection.Contains(ActualDate(item.ItemDate));
                item.UpdateStates();
            }
        }

        /// <summary>
        /// Shows the focused state on the item of the focus date.
        /// </summary>
        internal void RebuildFocusDateSelection()
        {
            foreach (CellItem item in GetItems())
            {
                item.IsFocused = ActualDate(item.ItemDate) == ActualDate(FocusDate);
                item.UpdateStates();
            }
        }

        private IEnumerable<CellItem> GetItems()
        {
            if (MainGrid == null)
                yield break;
            foreach (UIElement child in MainGrid.Children)
            {
                CellItem item = child as CellItem;
                if (item != null)
                    yield return item;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (Dates.Count == 0)
                return;
            ArrowDirection dir;
            switch (e.Key)
            {
                case Key.Left: dir = ArrowDirection.Left; break;
                case Key.Up: dir = ArrowDirection.Up; break;
                case Key.Right: dir = ArrowDirection.Right; break;
                case Key.Down: dir = ArrowDirection.Down; break;
                default: return;
            }
            FocusDate = NextDate(dir, ActualDate(FocusDate));
            e.Handled = true;
        }

        private static void OnLayoutPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Cell)d).OnCellLayoutChanged(e);
        }

        private static DependencyProperty RegisterLayoutProperty(string name, Type type, object defaultValue)
        {
            return DependencyProperty.Register(name, type, typeof(Cell), new PropertyMetadata(defaultValue, OnLayoutPropertyChanged));
        }

        public static readonly DependencyProperty DateProperty = RegisterLayoutProperty("Date", typeof(DateTime), DateTime.Today);
        public static readonly DependencyProperty CurrentViewProperty = RegisterLayoutProperty("CurrentView", typeof(CalendarView), CalendarView.Month);
        public static readonly DependencyProperty ShowPaddingDaysProperty = RegisterLayoutProperty("ShowPaddingDays", typeof(bool), true);
        public static readonly DependencyProperty ShowTodayProperty = RegisterLayoutProperty("ShowToday", typeof(bool), true);
        public static readonly DependencyProperty DateFormatProperty = RegisterLayoutProperty("DateFormat", typeof(string), "%d");
        public static readonly DependencyProperty LanguageProperty = RegisterLayoutProperty("Language", typeof(string), string.Empty);
        public static readonly DependencyProperty DefaultItemTemplateProperty = RegisterLayoutProperty("DefaultItemTemplate", typeof(DataTemplate), null);
        public static readonly DependencyProperty PaddingItemTemplateProperty = RegisterLayoutProperty("PaddingItemTemplate", typeof(DataTemplate), null);
        public static readonly DependencyProperty TodayItemTemplateProperty = RegisterLayoutProperty("TodayItemTemplate", typeof(DataTemplate), null);
        public static readonly DependencyProperty HolidayItemTemplateProperty = RegisterLayoutProperty("HolidayItemTemplate", typeof(DataTemplate), null);
        public static readonly DependencyProperty WeekendItemTemplateProperty = RegisterLayoutProperty("WeekendItemTemplate", typeof(DataTemplate), null);
        public static readonly DependencyProperty HolidaysDateSelectionProperty = RegisterLayoutProperty("HolidaysDateSelection", typeof(IList<DateTime>), null);

        public static readonly DependencyProperty DateSelectionProperty = DependencyProperty.Register("DateSelection",
            typeof(IList<DateTime>), typeof(Cell), new PropertyMetadata(null, (d, e) => ((Cell)d).RebuildDateSelection()));
        public static readonly DependencyProperty FocusDateProperty = DependencyProperty.Register("FocusDate",
            typeof(DateTime), typeof(Cell), new PropertyMetadata(DateTime.Today, (d, e) => ((Cell)d).RebuildFocusDateSelection()));

        /// <summary>
        /// Gets or sets the date whose month or decade the cell shows.
        /// </summary>
        public DateTime Date
        {
            get { return (DateTime)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the view of the calendar that holds the cell; a cell lays itself out only
        /// in its own view.
        /// </summary>
        public CalendarView CurrentView
        {
            get { return (CalendarView)GetValue(CurrentViewProperty); }
            set { SetValue(CurrentViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether dates of the neighbouring periods fill the grid.
        /// </summary>
        public bool ShowPaddingDays
        {
            get { return (bool)GetValue(ShowPaddingDaysProperty); }
            set { SetValue(ShowPaddingDaysProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether today's date gets TodayItemTemplate.
        /// </summary>
        public bool ShowToday
        {
            get { return (bool)GetValue(ShowTodayProperty); }
            set { SetValue(ShowTodayProperty, value); }
        }

        /// <summary>
        /// Gets or sets the format of the dates shown.
        /// </summary>
        public string DateFormat
        {
            get { return (string)GetValue(DateFormatProperty); }
            set { SetValue(DateFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the culture that formats the dates and gives the first day
        /// of the week.
        /// </summary>
        public new string Language
        {
            get { return (string)GetValue(LanguageProperty); }
            set { SetValue(LanguageProperty, value); }
        }

        public DataTemplate DefaultItemTemplate
        {
            get { return (DataTemplate)GetValue(DefaultItemTemplateProperty); }
            set { SetValue(DefaultItemTemplateProperty, value); }
        }

        public DataTemplate PaddingItemTemplate
        {
            get { return (DataTemplate)GetValue(PaddingItemTemplateProperty); }
            set { SetValue(PaddingItemTemplateProperty, value); }
        }

        public DataTemplate TodayItemTemplate
        {
            get { return (DataTemplate)GetValue(TodayItemTemplateProperty); }
            set { SetValue(TodayItemTemplateProperty, value); }
        }

        public DataTemplate HolidayItemTemplate
        {
            get { return (DataTemplate)GetValue(HolidayItemTemplateProperty); }
            set { SetValue(HolidayItemTemplateProperty, value); }
        }

        public DataTemplate WeekendItemTemplate
        {
            get { return (DataTemplate)GetValue(WeekendItemTemplateProperty); }
            set { SetValue(WeekendItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the holidays, which get HolidayItemTemplate.
        /// </summary>
        public IList<DateTime> HolidaysDateSelection
        {
            get { return (IList<DateTime>)GetValue(HolidaysDateSelectionProperty); }
            set { SetValue(HolidaysDateSelectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected dates.
        /// </summary>
        public IList<DateTime> DateSelection
        {
            get { return (IList<DateTime>)GetValue(DateSelectionProperty); }
            set { SetValue(DateSelectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the date the keyboard is on.
        /// </summary>
        public DateTime FocusDate
        {
            get { return (DateTime)GetValue(FocusDateProperty); }
            set { SetValue(FocusDateProperty, value); }
        }
    }
}
