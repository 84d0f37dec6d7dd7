/*
 * Lists US holidays and observances whose start date falls in an inclusive range. Fixed dates and
 * nth-weekday rules go through the inherited AddHoliday, while Easter offsets and Grandparents'
 * Day use loops of their own. The rules start from October, so even a one-year result is not
 * sorted by date. Most entries are not days off; only those passed with isDayOff true are.
 */
using System;
using System.Collections.Generic;

namespace MindFusion.HolidayProviders
{
public class USHolidayProvider : HolidayProvider, IHolidayProvider
{
    public Holiday[] GetHolidays(DateTime from, DateTime to)
    {
        List<Holiday> holidays = new List<Holiday>();

        AddHoliday(holidays, from, to, 10, 31, "Halloween", 0, false);
        // Number 1 with no reverse selects the first Tuesday of November, which is 5 November for
        // 2024.
        AddHoliday(holidays, from, to, 11, -1, "Election Day", 0, false, 
            DayOfWeek.Tuesday, 1, false);
        AddHoliday(holidays, from, to, 11, 11, "Veterans Day", 0, true);
        // This selects the fourth Thursday, which is the 28th in November 2024.
        AddHoliday(holidays, from, to, 11, -1, "Thanksgiving Day", 0, true, 
                DayOfWeek.Thursday, 4, false);
        AddHoliday(holidays, from, to, 12, 7, "Pearl Harbor Remembrance Day", 0, false);
        // A nonzero range makes a multi-day entry. Chanukah runs from 2 to 9 December, and Kwanzaa
        // runs from 26 December to 1 January of the next year. Only the start date is checked
        // against the range.
        AddHoliday(holidays, from, to, 12, 2, "Chanukah/Hanukkah", 7, false);
        AddHoliday(holidays, from, to, 12, 25, "Christmas Day", 0, true);
        AddHoliday(holidays, from, to, 12, 26, "Kwanzaa", 6, false);
        AddHoliday(holidays, from, to, 12, 31, "New Year's Eve", 0, false);
        AddHoliday(holidays, from, to, 1, 1, "New Year's Day", 0, true);
        AddHoliday(holidays, from, to, 1, 10, "College Football Championship Game", 0, false);
        // This selects the third Monday of January. In 2024, January 1 is a Monday, so the entry
        // is the 15th.
        AddHoliday(holidays, from, to, 1, -1, "Martin Luther King Day", 0, true, 
                DayOfWeek.Monday, 3, false);
        AddHoliday(holidays, from, to, 1, 24, "Belly Laugh Day", 0, false);
        AddHoliday(holidays, from, to, 2, 2, "Groundhog Day", 0, false);
        AddHoliday(holidays, from, to, 2, 6, "Super Bowl", 0, false);
        AddHoliday(holidays, from, to, 2, 12, "Lincoln's Birthday", 0, false);
        AddHoliday(holidays, from, to, 2, 14, "St. Valentines Day", 0, false);
        AddHoliday(holidays, from, to, 2, -1, "Presidents Day", 0, true, 
                DayOfWeek.Monday, 3, false);
        // Shrove Tuesday is 47 days before Easter.
        for(int i=from.Year; i<=to.Year; i++)
        {
            // With Easter 2024 on 31 March, Shrove Tuesday falls on 13 February.
            DateTime date = Utilities.EasterSundayOf(i).AddDays(-47);
            if(date >= from && date <= to)
                holidays.Add(new Holiday(date, date, "Shrove Tuesday", false));
        }
        AddHoliday(holidays, from, to, 3, 8, "Mardi Gras Carnival in New Orleans", 0, false);
        AddHoliday(holidays, from, to, 3, 17, "St. Patrick's Day", 0, false);
        AddHoliday(holidays, from, to, 4, 1, "April Fool's Day", 0, false);
        AddHoliday(holidays, from, to, 4, 15, "Tax Day", 0, false);
        for(int i=from.Year; i<=to.Year; i++)
        {
            // Good Friday and Easter are not flagged as days off here, unlike in the other
            // providers.
            DateTime date = Utilities.EasterSundayOf(i).AddDays(-2);
            if(date >= from && date <= to)
                holidays.Add(new Holiday(date, date,
                        "Good Friday",
                        false));
        }

        for(int i=from.Year; i<=to.Year; i++)
        {
            DateTime date = Utilities.EasterSundayOf(i);
            if(date >= from && date <= to)
                holidays.Add(new Holiday(date, date,
                    "Easter",
                    false));
        }

        AddHoliday(holidays, from, to, 4, 21, "Administrative Professionals Day", 0, false);
        AddHoliday(holidays, from, to, 4, 22, "Earth Day", 0, false);
        AddHoliday(holidays, from, to, 5, 5, "Cinco de Mayo", 0, false);
        AddHoliday(holidays, from, to, 5, -1, "Mother's Day", 0, false, 
            DayOfWeek.Sunday, 2, false);
        AddHoliday(holidays, from, to, 5, 21, "Armed Forces Day", 0, false);
        // Reverse with number 1 picks the last Monday of May, which is 27 May in 2024.
        AddHoliday(holidays, from, to, 5, -1, "Memorial Day", 0, true, 
            DayOfWeek.Monday, 1, true);
        AddHoliday(holidays, from, to, 6, 14, "Flag Day", 0, false);
        AddHoliday(holidays, from, to, 6, -1, "Father's Day", 0, false, 
            DayOfWeek.Sunday, 3, false);
        AddHoliday(holidays, from, to, 7, 4, "Independence Day", 0, true);
        AddHoliday(holidays, from, to, 7, -1, "Parents' Day", 0, false, 
            DayOfWeek.Sunday, 4, false);
        AddHoliday(holidays, from, to, 8, 20, "Woodward Dream Cruise", 0, false);
        AddHoliday(holidays, from, to, 9, -1, "Labor Day", 0, true, 
            DayOfWeek.Monday, 1, false);
        AddHoliday(holidays, from, to, 9, 11, "Patriot Day", 0, false);

        for(int i=from.Year; i<=to.Year; i++)
        {
            // Grandparents' Day is the first Sunday after the first Monday of September. iDay
            // starts at 0 and becomes 1 at that Monday; the next Sunday is added and the scan
            // stops. In 2024, September 1 is a Sunday and is skipped because no Monday has passed
            // yet; Monday is the 2nd, so the entry is the 8th.
            int iDay = 0;
            // j runs from 0 to 29, which covers days 1 to 30 of September.
            for(int j=0; j<30; j++)
            {
                DateTime date = new DateTime(i, 9, j + 1);
                if(iDay < 1)
                {
                    if(date.DayOfWeek == DayOfWeek.Monday)
                        iDay++;
                }
                else if(iDay == 1)
                {
                    if(date.DayOfWeek == DayOfWeek.Sunday)
                    {
                        if(date >= from && date <= to)
                            holidays.Add(new Holiday(date, date, 
                                "Grandparents' Day", false));
                        break;
                    }
                }
            }
        }

        AddHoliday(holidays, from, to, 9, 16, "Constitution Day", 0, false);
        // This selects the second Monday of October, which is 14 October in 2024.
        AddHoliday(holidays, from, to, 10, -1, "Columbus Day", 0, true, 
            DayOfWeek.Monday, 2, false);
        AddHoliday(holidays, from, to, 10, 16, "Boss's Day", 0, false);
        // This finds the third Saturday of October.
        AddHoliday(holidays, from, to, 10, -1, "Sweetest Day", 0, false, 
            DayOfWeek.Saturday, 3, false);

        return holidays.ToArray();
    }

    public Holiday[] GetHolidays(int year)
    {
        // The year is clamped to 1..9998; the range runs from 1 January to 31 December.
        year = Math.Min(9998, Math.Max(1, year));
        return GetHolidays(
            new DateTime(year, 1, 1), 
            new DateTime(year, 12, 31));
    }
}
}
