using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Utils
{
    /// <summary>
    /// US exchange holidays (as observed: a Saturday holiday on the Friday before, a Sunday one on
    /// the Monday after) from the year of a start date to next year, in date order.
    /// </summary>
    public class HolidaysCalendar
    {
        private readonly HashSet<DateTime> _dates;

        public HolidaysCalendar(DateTime from)
        {
            var list = new List<Holiday>();
            for (int year = Math.Max(from.Year, 1900); year <= DateTime.Today.Year + 1; year++)
                list.AddRange(ForYear(year));
            list.Sort();
            Holidays = list;
            _dates = new HashSet<DateTime>(list.Select(h => h.Date));
        }

        public IReadOnlyList<Holiday> Holidays { get; }

        public bool IsHoliday(DateTime dateTime) => _dates.Contains(dateTime.Date);

        private static IEnumerable<Holiday> ForYear(int year)
        {
            yield return Observed("New Year's Day", new DateTime(year, 1, 1));
            yield return new Holiday { Name = "Martin Luther King Day", Date = Nth(year, 1, DayOfWeek.Monday, 3) };
            yield return new Holiday { Name = "Presidents' Day", Date = Nth(year, 2, DayOfWeek.Monday, 3) };
            yield return new Holiday { Name = "Good Friday", Date = Easter(year).AddDays(-2) };
            yield return new Holiday { Name = "Memorial Day", Date = Nth(year, 6, DayOfWeek.Monday, 1).AddDays(-7) };
            if (year >= 2022)
                yield return Observed("Juneteenth", new DateTime(year, 6, 19));
            yield return Observed("Independence Day", new DateTime(year, 7, 4));
            yield return new Holiday { Name = "Labor Day", Date = Nth(year, 9, DayOfWeek.Monday, 1) };
            yield return new Holiday { Name = "Thanksgiving Day", Date = Nth(year, 11, DayOfWeek.Thursday, 4) };
            yield return Observed("Christmas Day", new DateTime(year, 12, 25));
        }

        private static Holiday Observed(string name, DateTime date)
        {
            if (date.DayOfWeek == DayOfWeek.Saturday)
                date = date.AddDays(-1);
            else if (date.DayOfWeek == DayOfWeek.Sunday)
                date = date.AddDays(1);
            return new Holiday { Name = name, Date = date };
        }

        /// <summary>The n-th given weekday of a month (n = 1 for the first).</summary>
        private static DateTime Nth(int year, int month, DayOfWeek day, int n)
        {
            var first = new DateTime(year, month, 1);
            return first.AddDays(((int)day - (int)first.DayOfWeek + 7) % 7 + 7 * (n - 1));
        }

        /// <summary>Easter Sunday (Gregorian calendar).</summary>
        private static DateTime Easter(int year)
        {
            int a = year % 19, b = year / 100, c = year % 100, d = b / 4, e = b % 4;
            int f = (b + 8) / 25, g = (b - f + 1) / 3, h = (19 * a + b - d - g + 15) % 30;
            int i = c / 4, k = c % 4, l = (32 + 2 * e + 2 * i - h - k) % 7, m = (a + 11 * h + 22 * l) / 451;
            int month = (h + l - 7 * m + 114) / 31, day = (h + l - 7 * m + 114) % 31 + 1;
            return new DateTime(year, month, day);
        }
    }
}
