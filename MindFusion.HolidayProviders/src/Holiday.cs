/*
 * Holds one holiday: a start date, an end date, a title and whether it is a day off, each readable
 * and writable through a property backed by a private field.
 */
using System;

namespace MindFusion.HolidayProviders
{
public class Holiday
{
    /// <summary>
    /// All fields keep their defaults: DateTime.MinValue dates, a null title and isDayOff false.
    /// </summary>
    public Holiday()
    {
    }

    /// <summary>
    /// This overload leaves isDayOff false.
    /// </summary>
    public Holiday(DateTime start, DateTime end, string title)
    {
        date = start;
        endDate = end;
        this.title = title;
    }

    public Holiday(DateTime start, DateTime end, string title, bool isDayOff)
    {
        date = start;
        endDate = end;
        this.title = title;
        this.isDayOff = isDayOff;
    }

    public DateTime Date
    {
        get { return date; }
        set { date = value; }
    }

    public DateTime EndDate
    {
        get { return endDate; }
        set { endDate = value; }
    }

    public String Title
    {
        get { return title; }
        set { title = value; }
    }

    public bool IsDayOff
    {
        get { return isDayOff; }
        set { isDayOff = value; }
    }

    DateTime date, endDate;
    string title;
    bool isDayOff;
}
}
