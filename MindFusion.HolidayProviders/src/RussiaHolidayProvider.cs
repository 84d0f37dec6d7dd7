/*
 * Builds Russian holidays that start inside an inclusive range, using fixed Gregorian dates plus
 * Good Friday and Easter taken from the Orthodox Easter calculation. Only New Year's Day spans
 * several days; the rest are single-day entries with mixed day-off flags.
 */
using System;
using System.Collections.Generic;

namespace MindFusion.HolidayProviders
{
public class RussiaHolidayProvider : HolidayProvider, IHolidayProvider
{
    public Holiday[] GetHolidays(DateTime from, DateTime to)
    {
        List<Holiday> holidays = new List<Holiday>();

        // Range 7 sets New Year's EndDate to 8 January, so the Christmas entry on 7 January falls
        // inside that span but is still a separate item.
        AddHoliday(holidays, from, to, 1, 1, RussiaHolidays.newYearDay, 7, true);
        AddHoliday(holidays, from, to, 1, 7, RussiaHolidays.christmasDay, 0, true);
        AddHoliday(holidays, from, to, 5, 24, RussiaHolidays.cyrillicAlphabethDay, 0, false);
        AddHoliday(holidays, from, to, 4, 1, RussiaHolidays.laughtDay, 0, false);

        AddHoliday(holidays, from, to, 2, 23, RussiaHolidays.militaryDay, 0, true);
        AddHoliday(holidays, from, to, 4, 12, RussiaHolidays.astronautsDay, 0, false);
        AddHoliday(holidays, from, to, 6, 12, RussiaHolidays.russiaDay, 0, true);
        AddHoliday(holidays, from, to, 11, 4, RussiaHolidays.unityDay, 0, true);
        AddHoliday(holidays, from, to, 5, 9, RussiaHolidays.victoryDay, 0, true);
        AddHoliday(holidays, from, to, 3, 8, RussiaHolidays.womenDay, 0, true);
        AddHoliday(holidays, from, to, 5, 1, RussiaHolidays.laborDay, 0, true);

        for(int i=from.Year; i<=to.Year; i++)
        {
            // OrtodoxEasterSundayOf returns a Gregorian date. For 2024 it gives 5 May, so this
            // Friday entry is 3 May, and it is not marked a day off.
            DateTime easter = Utilities.OrtodoxEasterSundayOf(i).AddDays(-2);
            if(easter >= from && easter <= to)
                holidays.Add(new Holiday(easter, easter,
                    RussiaHolidays.goodFriday,
                    false));
        }

        for(int i=from.Year; i<=to.Year; i++)
        {
            DateTime easter = Utilities.OrtodoxEasterSundayOf(i);
            if(easter >= from && easter <= to)
                holidays.Add(new Holiday(easter, easter,
                    RussiaHolidays.easter,
                    true));
        }

        return holidays.ToArray();
    }

    public Holiday[] GetHolidays(int year)
    {
        // The year is clamped to 1..9998. The range runs from 1 January to 31 December inclusive,
        // so the next year's New Year's Day is not returned.
        year = Math.Min(9998, Math.Max(1, year));
        return GetHolidays(new DateTime(year, 1, 1), new DateTime(year, 12, 31));
    }
}
}
