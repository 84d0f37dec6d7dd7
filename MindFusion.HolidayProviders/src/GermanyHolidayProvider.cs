/*
 * Collects German holidays that start within an inclusive range, all flagged as days off. Fixed
 * dates go through the inherited AddHoliday. Five Easter-relative days (Good Friday, Easter
 * Sunday, Easter Monday, Ascension and Whit Monday) each loop over the range's years, recompute
 * EasterSundayOf and add an offset of -2, 0, 1, 39 or 50 days. Results follow rule order, not date
 * order.
 */
using System;
using System.Collections.Generic;
using MindFusion.HolidayProviders;

namespace MindFusion.HolidayProviders
{
    public class GermanyHolidayProvider : HolidayProvider, IHolidayProvider
    {
        public Holiday[] GetHolidays(DateTime from, DateTime to)
        {
            List<Holiday> holidays = new List<Holiday>();

            AddHoliday(holidays, from, to, 1, 1, GermanyHolidays.newYearDay, 0, true);

            // Good Friday is Easter minus two days and is a day off.
            for (int i = from.Year; i <= to.Year; i++)
            {
                DateTime date = Utilities.EasterSundayOf(i).AddDays(-2);
                if (date >= from && date <= to)
                    holidays.Add(new Holiday(date, date,
                        GermanyHolidays.goodFriday,
                        true));
            }

            // A date enters the list only when it lies between from and to inclusive. The
            // comparison includes the time of day, so a from value later than midnight drops a
            // holiday falling on that same day.
            for (int i = from.Year; i <= to.Year; i++)
            {
                DateTime date = Utilities.EasterSundayOf(i);
                if (date >= from && date <= to)
                    holidays.Add(new Holiday(date, date,
                        GermanyHolidays.easter,
                        true));
            }

            for (int i = from.Year; i <= to.Year; i++)
            {
                // Adding a one-day TimeSpan moves the date the same way as AddDays(1).
                DateTime date = Utilities.EasterSundayOf(i) + new TimeSpan(1, 0, 0, 0);
                if (date >= from && date <= to)
                    holidays.Add(new Holiday(date, date,
                        GermanyHolidays.easterMonday,
                        true));
            }

            // Labor Day and the other fixed entries need a day that exists in every year of the
            // range, because AddHoliday builds the date with the DateTime constructor.
            AddHoliday(holidays, from, to, 5, 1, GermanyHolidays.laborDay, 0, true);

            for (int i = from.Year; i <= to.Year; i++)
            {
                DateTime eastern = Utilities.EasterSundayOf(i);
                DateTime date = eastern + new TimeSpan(39, 0, 0, 0);
                if (date >= from && date <= to)
                    holidays.Add(new Holiday(date, date,
                        GermanyHolidays.ascensionDay,
                        true));
            }

            for (int i = from.Year; i <= to.Year; i++)
            {
                DateTime eastern = Utilities.EasterSundayOf(i);
                DateTime date = eastern + new TimeSpan(50, 0, 0, 0);
                if (date >= from && date <= to)
                    holidays.Add(new Holiday(date, date,
                        GermanyHolidays.whitMonday,
                        true));
            }

            AddHoliday(holidays, from, to, 10, 3, GermanyHolidays.germanUnityDay, 0, true);
            AddHoliday(holidays, from, to, 12, 25, GermanyHolidays.christmasDay, 0, true);
            AddHoliday(holidays, from, to, 12, 26, GermanyHolidays.boxingDay, 0, true);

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
