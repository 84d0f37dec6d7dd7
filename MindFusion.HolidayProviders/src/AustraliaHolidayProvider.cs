/*
 * Builds Australia's holidays that start within an inclusive date range, mixing fixed dates,
 * Easter-relative days and nth-weekday rules. Fixed and weekday holidays go through the inherited
 * AddHoliday. Good Friday, Easter Saturday and Easter Monday are offsets from EasterSundayOf,
 * computed for each year. Every entry is flagged as a day off.
 */
using System;
using System.Collections.Generic;

namespace MindFusion.HolidayProviders
{
public class AustraliaHolidayProvider : HolidayProvider, IHolidayProvider
{
    public Holiday[] GetHolidays(DateTime from, DateTime to)
    {
        List<Holiday> holidays = new List<Holiday>();

        AddHoliday(holidays, from, to, 1, 1, "New Year's Day", 0, true);

        AddHoliday(holidays, from, to, 1, 26, "Australia Day", 0, true);
        AddHoliday(holidays, from, to, 4, 25, "Anzac Day", 0, true);

        // Each year the range touches gets its own Easter. Easter Sunday 2024 is 31 March, which
        // gives Good Friday on 29 March, Easter Saturday on 30 March and Easter Monday on 1 April.
        for(int i=from.Year; i<=to.Year; i++)
        {
            DateTime easterSun = Utilities.EasterSundayOf(i);
            DateTime goodFriday = easterSun.AddDays(-2);
            if(goodFriday >= from && goodFriday <= to)
                holidays.Add(new Holiday(goodFriday, goodFriday,
                        "Good Friday",
                        true));
            DateTime easterSat = easterSun.AddDays(-1);
            if(easterSat >= from && easterSat <= to)
                holidays.Add(new Holiday(easterSat, easterSat,
                        "Easter Saturday",
                        true));
            DateTime easterMon = easterSun.AddDays(1);
            if(easterMon >= from && easterMon <= to)
                holidays.Add(new Holiday(easterMon, easterMon,
                        "Easter Monday",
                        true));
        }

        // Day -1 selects the weekday search: the second Monday of June here, and the first Monday
        // of October on the next line.
        AddHoliday(holidays, from, to, 6, -1, "Queen's Birthday", 0, true, DayOfWeek.Monday, 2, false);
        AddHoliday(holidays, from, to, 10, -1, "Labour Day", 0, true, DayOfWeek.Monday, 1, false);

        AddHoliday(holidays, from, to, 12, 25, "Christmas Day", 0, true);
        AddHoliday(holidays, from, to, 12, 26, "Boxing Day", 0, true);

        return holidays.ToArray();
    }

    public Holiday[] GetHolidays(int year)
    {
        // The year is clamped to 1..9998; the range runs from 1 January to 31 December.
        year = Math.Min(9998, Math.Max(1, year));
        return GetHolidays(new DateTime(year, 1, 1), new DateTime(year, 12, 31));
    }
}
}
