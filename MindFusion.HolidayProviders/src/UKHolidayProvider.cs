/*
 * Produces UK holidays that start inside an inclusive range: fixed dates, Western Easter offsets,
 * Monday rules via AddHoliday, and substitute days derived from Christmas. St. Patrick's Day is
 * the only entry not flagged a day off. Entries come out grouped by rule, not sorted by date.
 */
using System;
using System.Collections.Generic;

namespace MindFusion.HolidayProviders
{
public class UKHolidayProvider : HolidayProvider, IHolidayProvider
{
    public Holiday[] GetHolidays(DateTime from, DateTime to)
    {
        List<Holiday> holidays = new List<Holiday>();
        AddHoliday(holidays, from, to, 1, 1, "New Year's Day", 0, true);
        AddHoliday(holidays, from, to, 3, 17, "St. Patrick's Day", 0, false);
        for(int i=from.Year; i<=to.Year; i++)
        {
            DateTime date = Utilities.EasterSundayOf(i).AddDays(-2);
            if(date >= from && date <= to)
                holidays.Add(new Holiday(date, date,
                        "Good Friday",
                        true));
        }

        for(int i=from.Year; i<=to.Year; i++)
        {
            DateTime date = Utilities.EasterSundayOf(i);
            if(date >= from && date <= to)
                holidays.Add(new Holiday(date, date,
                        "Easter",
                        true));
        }

        for(int i=from.Year; i<=to.Year; i++)
        {
            DateTime date = Utilities.EasterSundayOf(i) + new TimeSpan(1, 0, 0, 0);
            if(date >= from && date <= to)
                holidays.Add(new Holiday(date, date,
                        "Easter Monday",
                        true));
        }

        // The first call takes the first Monday of May. The next call, with reverse true, takes
        // the last Monday. For 2024 these are 6 May and 27 May.
        AddHoliday(holidays, from, to, 5, -1, "May Day Bank", 0, true, 
            DayOfWeek.Monday, 1, false);
        AddHoliday(holidays, from, to, 5, -1, "Spring Bank Holiday", 0, true, 
            DayOfWeek.Monday, 1, true);
        AddHoliday(holidays, from, to, 7, 12, "Battle of the Boyne", 0, true);
        // Reverse with number 1 gives the last Monday of August, which is 26 August in 2024.
        AddHoliday(holidays, from, to, 8, -1, "Late Summer Bank Holiday", 
                0, true, DayOfWeek.Monday, 1, true);
        AddHoliday(holidays, from, to, 12, 25, "Christmas Day", 0, true);
        AddHoliday(holidays, from, to, 12, 26, "Boxing Day", 0, true);
        
        // Substitute days follow from the weekday Christmas falls on. Friday moves Boxing Day to
        // Monday the 28th. Saturday and Sunday each add a Christmas substitute on the 27th, and a
        // Saturday Christmas also moves Boxing Day to Tuesday the 28th.
        for (int i = from.Year; i <= to.Year; i++)
        {
            // The fixed 25 and 26 December entries stay in the list, so a weekend Christmas yields
            // both the original entries and the substitutes. For 2020, with Christmas on a Friday,
            // the list holds Boxing Day on the 26th and its substitute on the 28th.
            DateTime christmas = new DateTime(i, 12, 25);
            DayOfWeek christmasDay = christmas.DayOfWeek;
            if (christmasDay == DayOfWeek.Friday)
            {
                DateTime date = new DateTime(i, 12, 28);
                if(date >= from && date <= to)
                    holidays.Add(new Holiday(date, date, "Boxing Day (substitute day)", true));

            }
            if (christmasDay == DayOfWeek.Saturday)
            {
                DateTime date = new DateTime(i, 12, 27);
                if(date >= from && date <= to)
                    holidays.Add(new Holiday(date, date, "Christmas Day (substitute day)", true));
                // Each substitute date is tested against the range on its own. A range ending on
                // 27 December keeps the Christmas substitute but drops the Boxing Day one.
                date = new DateTime(i, 12, 28);
                if(date >= from && date <= to)
                    holidays.Add(new Holiday(date, date, "Boxing Day (substitute day)", true));

            }
            if (christmasDay == DayOfWeek.Sunday)
            {
                DateTime date = new DateTime(i, 12, 27);
                if (date >= from && date <= to)
                    holidays.Add(new Holiday(date, date, "Christmas Day (substitute day)", true));

            }
        }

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
