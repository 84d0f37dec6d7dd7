/*
 * Defines the provider contract of range and whole-year queries, plus a base class whose
 * AddHoliday turns a month/day or nth-weekday rule into Holiday entries for each year a range
 * spans. Providers call AddHoliday repeatedly on one shared list and then convert that list to an
 * array.
 */
using System;
using System.Collections.Generic;

namespace MindFusion.HolidayProviders
{
public interface IHolidayProvider
{
    Holiday[] GetHolidays(DateTime from, DateTime to);
    Holiday[] GetHolidays(int year);
}

public abstract class HolidayProvider
{
	protected HolidayProvider() { }

    /// <summary>
    /// Passing searchDayNumber 0 assumes a fixed day. With day -1, nothing would match.
    /// </summary>
    internal void AddHoliday(
        List<Holiday> output,
        DateTime from, DateTime to, 
        int month, int day,
        string holidayName,
        int range, bool isDayOff)
    {
        AddHoliday(output, from, to, month, day, holidayName, range, isDayOff, DayOfWeek.Monday, 0, false); 
    }

    internal void AddHoliday(
        List<Holiday> output,
        DateTime from, DateTime to,
        int month, int day,
        string holidayName,
        int range, bool isDayOff,
        DayOfWeek searchDay, int searchDayNumber, bool reverse)
    {
        for(int i=from.Year; i<=to.Year; i++)
        {
            // Day -1 finds the searchDayNumber-th searchDay of the month, scanning backwards from
            // the last day when reverse is set. iDay counts the matches seen so far. For the
            // fourth Thursday of November 2024, it rises to 2, 3 and 4 on the 7th, 14th and 21st,
            // and the 28th is added.
            if(day == -1)
            {
                int iDay = 1;
                int nDays = DateTime.DaysInMonth(i, month);
                for(int j=1; j<=nDays; j++)
                {
                    DateTime date = new DateTime(i, month, j);
                    if(reverse)
                        date = new DateTime(i, month, nDays + 1 - j);
                    if(iDay < searchDayNumber)
                    {
                        if(date.DayOfWeek == searchDay)
                            iDay++;
                    }
                    else if(iDay == searchDayNumber)
                    {
                        if(date.DayOfWeek == searchDay)
                        {
                            // EndDate is the start plus range days. Only the start is tested
                            // against from and to, so an entry may end after the range.
                            if(date >= from && date <= to)
                                output.Add(new Holiday(date, 
                                    date + TimeSpan.FromDays(range), 
                                    holidayName,
                                    isDayOff));
                            break;
                        }
                    }
                }
            }
            else
            {
                DateTime date = new DateTime(i, month, day);
                if(date >= from && date <= to)
                    output.Add(new Holiday(date,
                        date + TimeSpan.FromDays(range),
                        holidayName,
                        isDayOff));
            }
        }
    }
}
}
