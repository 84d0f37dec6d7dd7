/*
 * Lists French holidays whose start date falls in an inclusive range, returned in the order the
 * rules run rather than by date. Fixed dates use the inherited AddHoliday. Good Friday, Easter
 * Sunday, Easter Monday, Ascension and Whit Monday each have their own year loop that recomputes
 * Easter Sunday and adds an offset. Good Friday is the only entry not marked a day off.
 */
using System;
using System.Collections.Generic;
using MindFusion.HolidayProviders;

namespace MindFusion.HolidayProviders
{
    public class FranceHolidayProvider : HolidayProvider, IHolidayProvider
    {
        public Holiday[] GetHolidays(DateTime from, DateTime to)
        {
            List<Holiday> holidays = new List<Holiday>();

            AddHoliday(holidays, from, to, 1, 1, FranceHolidays.newYearDay, 0, true);

            // Each loop walks every calendar year the range touches, so a range spanning 2023 and
            // 2024 yields both years' dates for one rule before the next rule starts.
            for (int i = from.Year; i <= to.Year; i++)
            {
                DateTime date = Utilities.EasterSundayOf(i).AddDays(-2);
                if (date >= from && date <= to)
                    holidays.Add(new Holiday(date, date,
                        FranceHolidays.goodFriday,
                        false));
            }

            for (int i = from.Year; i <= to.Year; i++)
            {
                DateTime date = Utilities.EasterSundayOf(i);
                if (date >= from && date <= to)
                    holidays.Add(new Holiday(date, date,
                        FranceHolidays.eastern,
                        true));
            }

            for (int i = from.Year; i <= to.Year; i++)
            {
                DateTime date = Utilities.EasterSundayOf(i) + new TimeSpan(1, 0, 0, 0);
                if (date >= from && date <= to)
                    holidays.Add(new Holiday(date, date,
                        FranceHolidays.easterMonday,
                        true));
            }

            AddHoliday(holidays, from, to, 5, 1, FranceHolidays.labourDay, 0, true);
            AddHoliday(holidays, from, to, 5, 8, FranceHolidays.victoryInEuropeDay, 0, true);

            for (int i = from.Year; i <= to.Year; i++)
            {
                DateTime eastern = Utilities.EasterSundayOf(i);
                // Ascension is Easter plus 39 days; Easter 2024 on 31 March puts it on 9 May.
                DateTime date = eastern + new TimeSpan(39, 0, 0, 0);
                if (date >= from && date <= to)
                    holidays.Add(new Holiday(date, date,
                        FranceHolidays.ascensionDay,
                        true));
            }

            for (int i = from.Year; i <= to.Year; i++)
            {
                DateTime eastern = Utilities.EasterSundayOf(i);
                // Whit Monday is Easter plus 50 days, which is 20 May for 2024.
                DateTime date = eastern + new TimeSpan(50, 0, 0, 0);
                if (date >= from && date <= to)
                    holidays.Add(new Holiday(date, date,
                        FranceHolidays.whitMonday,
                        true));
            }

            // The fixed dates below pass range 0, so each holiday's EndDate equals its Date.
            AddHoliday(holidays, from, to, 7, 14, FranceHolidays.bastilleDay, 0, true);
            AddHoliday(holidays, from, to, 8, 15, FranceHolidays.assumptionOfMaryToHeaven, 0, true);
            AddHoliday(holidays, from, to, 11, 1, FranceHolidays.allSaintsDay, 0, true);
            AddHoliday(holidays, from, to, 11, 11, FranceHolidays.armisticeDay, 0, true);
            AddHoliday(holidays, from, to, 12, 25, FranceHolidays.christmasDay, 0, true);
            AddHoliday(holidays, from, to, 12, 26, FranceHolidays.stStephenDay, 0, true);

            return holidays.ToArray();
        }

        public Holiday[] GetHolidays(int year)
        {
            // The year is clamped to 1..9998; the range runs from 1 January to 31 December
            // inclusive.
            year = Math.Min(9998, Math.Max(1, year));
            return GetHolidays(new DateTime(year, 1, 1), new DateTime(year, 12, 31));
        }
    }
}
