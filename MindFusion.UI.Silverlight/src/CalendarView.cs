namespace MindFusion.UI.Silverlight
{
    /// <summary>
    /// The view a calendar shows: the days of a month or the years of a decade.
    /// </summary>
    public enum CalendarView
    {
        Month,
        Decade
    }
}
