/*
 * Checks the country holiday providers against hand-made lists. Each provider is found by
 * reflection from the country name, and its holidays are sorted and turned into "yyyy-MM-dd Title"
 * lines, so the tests compare plain strings. Most tests only require the expected lines to be
 * present. The range test compares the whole sorted list, so it also proves that nothing else
 * falls in the range.
 */
using System;
using System.Linq;
using MindFusion.HolidayProviders;
using Xunit;

namespace Tests
{
    public class HolidayProviderTests
    {
        static IHolidayProvider Provider(string country)
        {
            // The type name is built from the country, so "UK" looks for UKHolidayProvider in the
            // assembly that declares IHolidayProvider; an unknown country gives a null type, and
            // CreateInstance then throws.
            Type type = typeof(IHolidayProvider).Assembly.GetType("MindFusion.HolidayProviders." + country + "HolidayProvider");
            return (IHolidayProvider)Activator.CreateInstance(type);
        }

        static string[] Lines(Holiday[] holidays)
        {
            // Sorting by date makes the lines independent of the provider's own order, which
            // matters only for the exact comparison in the range test.
            return holidays.OrderBy(h => h.Date).Select(h => h.Date.ToString("yyyy-MM-dd") + " " + h.Title).ToArray();
        }

        // Each row: holidays of 2024 checked by hand against that year's calendar.
        [Theory]
        [InlineData("Australia", "2024-01-26 Australia Day", "2024-03-29 Good Friday", "2024-03-30 Easter Saturday", "2024-04-01 Easter Monday", "2024-06-10 Queen's Birthday", "2024-10-07 Labour Day")]
        [InlineData("France", "2024-01-01 New Year's Day", "2024-03-31 Easter Sunday", "2024-05-09 Ascension Thursday", "2024-05-20 Whit Monday", "2024-07-14 Bastille day", "2024-11-01 Toussaint")]
        [InlineData("Germany", "2024-01-01 1.Januar", "2024-03-29 Karfreitag", "2024-04-01 Ostermontag", "2024-05-09 Christi Himmelfahrt", "2024-10-03 Tag der Deutschen Einheit", "2024-12-26 26.Dezember")]
        [InlineData("Russia", "2024-01-01 Новый год", "2024-01-07 Рождество", "2024-05-03 Страстная пятница", "2024-05-05 Пасха", "2024-06-12 День России", "2024-11-04 День народного единства")]
        [InlineData("UK", "2024-03-29 Good Friday", "2024-04-01 Easter Monday", "2024-05-06 May Day Bank", "2024-05-27 Spring Bank Holiday", "2024-08-26 Late Summer Bank Holiday", "2024-12-26 Boxing Day")]
        [InlineData("US", "2024-05-27 Memorial Day", "2024-07-04 Independence Day", "2024-09-02 Labor Day", "2024-02-13 Shrove Tuesday", "2024-09-08 Grandparents' Day", "2024-11-28 Thanksgiving Day", "2024-12-25 Christmas Day")]
        public void YearHolidaysHaveTheirDatesAndTitles(string country, params string[] expected)
        {
            string[] lines = Lines(Provider(country).GetHolidays(2024));
            foreach (string line in expected)
                Assert.Contains(line, lines);
        }

        [Fact]
        public void RangeAcrossYearEndTakesBothYearsInclusive()
        {
            // The range spans two calendar years, and its end date counts, since the last expected
            // line falls on it.
            Holiday[] holidays = Provider("US").GetHolidays(new DateTime(2024, 12, 20), new DateTime(2025, 1, 10));
            Assert.Equal(new[]
            {
                "2024-12-25 Christmas Day",
                "2024-12-26 Kwanzaa",
                "2024-12-31 New Year's Eve",
                "2025-01-01 New Year's Day",
                "2025-01-10 College Football Championship Game",
            }, Lines(holidays));
            // Kwanzaa starts on 26 December, and its EndDate lies in the following year.
            Assert.Equal(new DateTime(2025, 1, 1), holidays.Single(h => h.Title == "Kwanzaa").EndDate);
        }
        [Fact]
        public void OrthodoxEasterOnJulianThirtyFirstMarchFallsOnThirteenthApril()
        {
            // In this century the Julian calendar runs thirteen days behind the Gregorian, so
            // Julian 31 March maps across the month boundary to 13 April.
            Assert.Contains("2031-04-13 Пасха", Lines(Provider("Russia").GetHolidays(2031)));
        }

        [Fact]
        public void YearHolidaysEndOnThirtyFirstDecember()
        {
            foreach (string country in new[] { "Australia", "France", "Germany", "Russia", "UK", "US" })
                Assert.All(Provider(country).GetHolidays(2024), h => Assert.Equal(2024, h.Date.Year));
        }

        [Fact]
        public void UsWeekdayRulesTakeTheNthWeekday()
        {
            string[] lines = Lines(Provider("US").GetHolidays(2024));
            // January 2024 starts on a Monday, so its third Monday is the 15th; May starts on a
            // Wednesday, so its second Sunday is the 12th.
            foreach (string line in new[] { "2024-01-15 Martin Luther King Day", "2024-02-19 Presidents Day", "2024-05-12 Mother's Day",
                "2024-06-16 Father's Day", "2024-07-28 Parents' Day", "2024-10-14 Columbus Day", "2024-10-19 Sweetest Day" })
                Assert.Contains(line, lines);
        }

        [Fact]
        public void GoodFridayIsADayOffInGermanyAndTheUk()
        {
            foreach (string country in new[] { "Germany", "UK" })
                Assert.True(Provider(country).GetHolidays(2024).Single(h => h.Date == new DateTime(2024, 3, 29)).IsDayOff);
        }

        [Fact]
        public void UkSaturdayChristmasMovesBothDaysToMondayAndTuesday()
        {
            // In 2021, 25 December is a Saturday and 26 December a Sunday, so both days move past
            // the weekend to the Monday and Tuesday after it.
            string[] lines = Lines(Provider("UK").GetHolidays(2021));
            Assert.Contains("2021-12-27 Christmas Day (substitute day)", lines);
            Assert.Contains("2021-12-28 Boxing Day (substitute day)", lines);
        }
    }
}
