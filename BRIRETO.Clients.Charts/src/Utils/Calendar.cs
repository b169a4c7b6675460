/*
 * Moves the start of a time range earlier so that it also covers time skipped over a weekend or on
 * holidays.
 */
using System;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Utils
{
    internal static class Calendar
    {
        public static DateTime SkippedTime(DateTime StartRange, DateTime StopRange, TimeSpan StartSession, TimeSpan StopSession)
        {
            // A stop time more than one year ahead is replaced by the current time.
            if (StopRange > DateTime.Today.AddYears(1))
                StopRange = DateTime.Now;
            var range = StopRange - StartRange;
            // delt is how many days to step back to reach Friday, and -1 means no weekend shift.
            var delt = -1;
            switch (StartRange.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    delt = 2;
                    break;
                case DayOfWeek.Saturday:
                    delt = 1;
                    break;
                case DayOfWeek.Friday:
                    // A Friday start counts only after that day's session has ended.
                    if (StopSession < StartRange.TimeOfDay)
                        delt = 0;
                    break;
            }
            if (delt > -1)
            {
                // ss becomes that Friday's date plus the session stop time. StartRange is then
                // moved so the range keeps its length but ends there. For a Sunday start with a
                // two-hour range and a 16:00 stop, the result is Friday 14:00. The tick tests keep
                // the date arithmetic within DateTime's range, and MinValue is used when the
                // subtraction cannot be done.
                var ss = DateTime.MinValue.AddDays(delt) >= StartRange.Date ? DateTime.MinValue : StartRange.Date.AddDays(-delt);
                if ((DateTime.MaxValue.Ticks - ss.Ticks >= StopSession.Ticks) && (DateTime.MinValue - ss).Ticks <= StopSession.Ticks)
                    ss += StopSession;
                StartRange = (ss.Ticks >= range.Ticks) && (ss.Ticks - DateTime.MaxValue.Ticks <= range.Ticks) ? ss - range : DateTime.MinValue;
            }
            var cal = new HolidaysCalendar(StartRange.Date);
            // Each holiday up to the stop date that is not a Saturday pushes the start back one
            // day. The loop stops at the first holiday after the stop date, so the holidays are
            // expected in ascending order.
            foreach (var h in cal.Holidays)
            {
                if (StopRange.Date < h.Date)
                    break;
                if (h.Date.DayOfWeek != DayOfWeek.Saturday)
                    StartRange = StartRange.AddDays(-1);
            }
            return StartRange;
        }
    }
}
