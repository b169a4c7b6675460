using System;

using BRIRETO.Localization;

namespace BRIRETO.Common.Utils
{
    public class DateUtils
    {
        //********************************************
        /// <summary>
        /// Given a date, this finds and returns the date of the closest monday to the date passed in
        /// </summary>
        /// <param name="dt">Date of interest</param>
        /// <returns>Datetime value representing the monday of interest</returns>
        public static DateTime GetLastMonday(DateTime dt)
        {
            DateTime temp = dt;

            while (true)
            {
                if (temp.DayOfWeek == DayOfWeek.Monday) break;
                temp = temp.AddDays(-1);
            }

            return new DateTime(temp.Year, temp.Month, temp.Day, 0, 0, 0, 0);
        }

        //********************************************
        /// <summary>
        /// Given a date, this finds and returns the date of the closest sunday to the date passed in
        /// </summary>
        /// <param name="dt">Date of interest</param>
        /// <returns>Datetime value representing the sunday of interest</returns>
        public static DateTime GetNextSunday(DateTime dt)
        {
            DateTime temp = dt;

            while (true)
            {
                if (temp.DayOfWeek == DayOfWeek.Sunday) break;
                temp = temp.AddDays(1);
            }

            return new DateTime(temp.Year, temp.Month, temp.Day, 23, 59, 59, 999);
        }

        //********************************************
        /// <summary>
        /// Given a date, this extracts the year and month, building a new datetime
        /// and returns the first date of the month
        /// </summary>
        public static DateTime GetFirstDayOfMonth(DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, 1, 0, 0, 0, 0);
        }

        //********************************************
        /// <summary>
        /// This will return the last valid date in the current month. If you pass in Mar 25th
        /// this will return Mar 31.  If you pass in Feb 10th this will return Feb 28th (29th in a leap year)
        /// </summary>
        public static DateTime GetLastDayOfMonth(DateTime dt)
        {
            DateTime temp = new DateTime(dt.Year, dt.Month, 15);
            temp = temp.AddDays(30);
            temp = new DateTime(temp.Year, temp.Month, 1, 5, 0, 0);	//set to the 5th hour
            temp = temp.AddHours(-12);								//subtracts 12 hours

            return new DateTime(temp.Year, temp.Month, temp.Day, 23, 59, 59, 999);
        }

        //********************************************
        /// <summary>
        /// This returns the first date in the current quarter based on the month
        /// of the date passed in.
        /// </summary>
        /// <param name="dt">The date in the current quarter</param>
        public static DateTime GetQuarterStart(DateTime dt)
        {
            if (dt.Month >= 1 && dt.Month <= 3) return new DateTime(dt.Year, 1, 1, 0, 0, 0, 0);
            else if (dt.Month >= 4 && dt.Month <= 6) return new DateTime(dt.Year, 4, 1, 0, 0, 0, 0);
            else if (dt.Month >= 7 && dt.Month <= 9) return new DateTime(dt.Year, 7, 1, 0, 0, 0, 0);
            return new DateTime(dt.Year, 10, 1, 0, 0, 0, 0);
        }

        //********************************************
        /// <summary>
        /// This returns the last date in the current quarter based on the month
        /// of the date passed in.
        /// </summary>
        /// <param name="dt">The date in the current quarter</param>
        public static DateTime GetQuarterEnd(DateTime dt)
        {
            if (dt.Month >= 1 && dt.Month <= 3) return GetLastDayOfMonth(new DateTime(dt.Year, 3, 10));
            else if (dt.Month >= 4 && dt.Month <= 6) return GetLastDayOfMonth(new DateTime(dt.Year, 6, 10));
            else if (dt.Month >= 7 && dt.Month <= 9) return GetLastDayOfMonth(new DateTime(dt.Year, 9, 10));
            return GetLastDayOfMonth(new DateTime(dt.Year, 12, 10));
        }

        //********************************************
        /// <summary>
        /// This returns the first date in the current half year based on the month
        /// of the date passed in.
        /// </summary>
        /// <param name="dt">The date in the current half year</param>
        public static DateTime GetHalfYearStart(DateTime dt)
        {
            if (dt.Month >= 1 && dt.Month <= 6) return new DateTime(dt.Year, 1, 1, 0, 0, 0, 0);
            return new DateTime(dt.Year, 7, 1, 0, 0, 0, 0);
        }

        //********************************************
        /// <summary>
        /// This returns the last date in the current half year based on the month
        /// of the date passed in.
        /// </summary>
        /// <param name="dt">The date in the current half year</param>
        public static DateTime GetHalfYearEnd(DateTime dt)
        {
            if (dt.Month >= 1 && dt.Month <= 6) return GetLastDayOfMonth(new DateTime(dt.Year, 6, 10));
            return GetLastDayOfMonth(new DateTime(dt.Year, 12, 10));
        }

        //********************************************
        /// <summary>
        /// Returns the localized name of the month passed in
        /// </summary>
        /// <param name="monthNumber">The number of the month (1-12)</param>
        /// <returns>The localized name of the month, abbreviated if shortVersion is set</returns>
        public static string GetMonthName(int monthNumber, bool shortVersion)
        {
            string monthName = string.Empty;
            switch (monthNumber)
            {
                case 1: monthName = shortVersion ? Res.january_short : Res.january; break;
                case 2: monthName = shortVersion ? Res.february_short : Res.february; break;
                case 3: monthName = shortVersion ? Res.march_short : Res.march; break;
                case 4: monthName = shortVersion ? Res.april_short : Res.april; break;
                case 5: monthName = shortVersion ? Res.may_short : Res.may; break;
                case 6: monthName = shortVersion ? Res.june_short : Res.june; break;
                case 7: monthName = shortVersion ? Res.july_short : Res.july; break;
                case 8: monthName = shortVersion ? Res.august_short : Res.august; break;
                case 9: monthName = shortVersion ? Res.september_short : Res.september; break;
                case 10: monthName = shortVersion ? Res.october_short : Res.october; break;
                case 11: monthName = shortVersion ? Res.november_short : Res.november; break;
                case 12: monthName = shortVersion ? Res.december_short : Res.december; break;
            }

            return monthName;
        }

        //********************************************
        /// <summary>
        /// Returns the localized weekday name abbreviation for a given date
        /// </summary>
        /// <param name="dt">The date of interest</param>
        public static string GetWeekDay(DateTime dt)
        {
            string str = null;
            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Monday: str = Res.monday_short; break;
                case DayOfWeek.Tuesday: str = Res.tuesday_short; break;
                case DayOfWeek.Wednesday: str = Res.wednesday_short; break;
                case DayOfWeek.Thursday: str = Res.thursday_short; break;
                case DayOfWeek.Friday: str = Res.friday_short; break;
                case DayOfWeek.Saturday: str = Res.saturday_short; break;
                case DayOfWeek.Sunday: str = Res.sunday_short; break;
            }

            return str;
        }
    }
}
