/*
 * Describes one selectable report period. It holds the period type and its localized display name.
 * GetPeriod turns the type into a start and end date computed from today's date. The types are
 * calendar spans such as this or last week, month or year, and the last three full months.
 * LastTradeDate sets both dates to one fixed value, and Custom leaves the caller's dates as they
 * were. Dates are midnight values, because they start from DateTime.Today, and weeks run from
 * Sunday to Saturday.
 */
using BRIRETO.WinForms.Classes;
using System;

namespace BRIRETO.Clients.WinForms.Classes.Report.Periods
{
    public class PeriodItem
    {
        public string Name { get; }

        public PeriodItemType ID { get; set; }

        /// <summary>
        /// Name is set only here. A type with no case below leaves it null.
        /// </summary>
        public PeriodItem(PeriodItemType id)
        {
            ID = id;

            switch (ID)
            {
                case PeriodItemType.LastTradeDate:
                    Name = Resources.Localize("Last Trade Date");
                    break;

                case PeriodItemType.Thisweek:
                    Name = Resources.Localize("This week");
                    break;

                case PeriodItemType.Lastweek:
                    Name = Resources.Localize("Last week");
                    break;

                case PeriodItemType.Thismonth:
                    Name = Resources.Localize("This month");
                    break;

                case PeriodItemType.Lastmonth:
                    Name = Resources.Localize("Last month");
                    break;

                case PeriodItemType.Last3months:
                    Name = Resources.Localize("Last 3 months");
                    break;

                case PeriodItemType.Thisyear:
                    Name = Resources.Localize("This year");
                    break;

                case PeriodItemType.Lastyear:
                    Name = Resources.Localize("Last year");
                    break;

                case PeriodItemType.Custom:
                    Name = Resources.Localize("Custom");
                    break;
            }
        }

        /// <summary>
        /// The dates are ref parameters, so any type without a case, including Custom, returns the
        /// caller's values unchanged.
        /// </summary>
        public void GetPeriod(ref DateTime dateStart, ref DateTime dateEnd)
        {
            DateTime now = DateTime.Today;
            DateTime tempDate;
            int year = now.Year, month = now.Month;

            switch (ID)
            {
                // Both ends get the same fixed date rather than a range.
                case PeriodItemType.LastTradeDate:
                    tempDate = new DateTime(2100, 1, 1);
                    dateStart = tempDate;
                    dateEnd = tempDate;
                    break;

                // Steps back to the most recent Sunday. If today is Wednesday, the start is 3 days
                // ago and the end is today. On a Sunday, both ends are today.
                case PeriodItemType.Thisweek:
                    dateEnd = now;
                    tempDate = now;
                    while (tempDate.DayOfWeek != DayOfWeek.Sunday)
                        tempDate = tempDate.AddDays(-1);
                    dateStart = tempDate;
                    break;

                // Both walks start one week back. If today is Wednesday, the start is the Sunday
                // 10 days ago and the end is the Saturday 4 days ago. On a Sunday, the range runs
                // from 7 days ago to yesterday.
                case PeriodItemType.Lastweek:
                    tempDate = now.AddDays(-7);
                    while (tempDate.DayOfWeek != DayOfWeek.Sunday)
                        tempDate = tempDate.AddDays(-1);
                    dateStart = tempDate;

                    tempDate = now.AddDays(-7);
                    while (tempDate.DayOfWeek != DayOfWeek.Saturday)
                        tempDate = tempDate.AddDays(1);
                    dateEnd = tempDate;
                    break;

                case PeriodItemType.Thismonth:
                    dateStart = new DateTime(year, month, 1);
                    dateEnd = now;
                    break;

                // AddMonths clamps the day, so on March 31 it gives a date in February. The range
                // then runs from February 1 to the last day of February, leap years included.
                case PeriodItemType.Lastmonth:
                    tempDate = now.AddMonths(-1);
                    dateStart = new DateTime(tempDate.Year, tempDate.Month, 1);
                    dateEnd = new DateTime(tempDate.Year, tempDate.Month, DateTime.DaysInMonth(tempDate.Year, tempDate.Month));
                    break;

                // Covers the three whole months before the current one. Run in May, it gives
                // February 1 to April 30. Year boundaries are handled by AddMonths.
                case PeriodItemType.Last3months:
                    tempDate = now.AddMonths(-3);
                    dateStart = new DateTime(tempDate.Year, tempDate.Month, 1);
                    tempDate = now.AddMonths(-1);
                    dateEnd = new DateTime(tempDate.Year, tempDate.Month, DateTime.DaysInMonth(tempDate.Year, tempDate.Month));
                    break;

                case PeriodItemType.Thisyear:
                    dateStart = new DateTime(year, 1, 1);
                    dateEnd = now;
                    break;

                // The whole previous calendar year, January 1 to December 31.
                case PeriodItemType.Lastyear:
                    dateStart = new DateTime(year - 1, 1, 1);
                    dateEnd = new DateTime(year - 1, 12, 31);
                    break;
            }
        }
    }
}
