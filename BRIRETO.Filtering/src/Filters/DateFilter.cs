/*
 * Matches DateTime values on the same calendar day, ignoring the time of day.
 */
using System;

namespace BRIRETO.Filtering.Filters
{
    internal class DateFilter : Filter<DateTime>
    {
        private readonly DateTime _date;

        public DateFilter(DateTime date) => _date = date.Date;

        public override bool Test(DateTime item) => item.Date == _date;
    }
}
