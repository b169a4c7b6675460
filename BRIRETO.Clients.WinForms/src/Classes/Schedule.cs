/*
 * Holds one schedule, which is either a single run at a date and time or a repeating hourly,
 * daily, weekly or monthly pattern. It computes when the schedule next fires, checks it for
 * completeness and describes it as localized text. GetNextFireTime first checks validity through
 * GetInvalidPart. It then dispatches on ScheduleKind either to period arithmetic or to the weekday
 * and month-day search helpers, and it returns DateTime.MinValue when nothing lies ahead. Month
 * and weekday selections live in BitArrays that XML serialization sees only as integer bit masks
 * through the Store properties. Schedules sort by their next fire time, and Clone copies the
 * selections so that a copy can be edited separately.
 */
using BRIRETO.Clients.WinForms.Controls.Scheduler;
using BRIRETO.WinForms.Classes;
using System;
using System.Collections;
using System.Text;
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Classes
{
    [XmlSerializable]
    public class Schedule : ICloneable, IComparable<Schedule>
    {
        /// <summary>
        /// The field initializers already make this a once-run schedule one hour ahead with every
        /// month and weekday active; the constructor only clears the minute part of the period and
        /// turns the stop time off.
        /// </summary>
        public Schedule()
        {
            this.PeriodMinutes = 0;
            this.UseStopTime = false;
        }

        public bool IsOnceRunSchedule
        {
            get => this._isOnceRunSchedule;
            set => this._isOnceRunSchedule = value;
        }

        public DateTime OnceDate
        {
            get => this._onceDate;
            set => this._onceDate = value;
        }

        public DateTime StartTime
        {
            get => this._startTime;
            set => this._startTime = value;
        }

        public bool UseStopTime { get; set; }

        public DateTime StopTime
        {
            get => this._stopTime;
            set => this._stopTime = value;
        }

        public ScheduleKind ScheduleKind
        {
            get => this._scheduleKind;
            set => this._scheduleKind = value;
        }

        /// <summary>
        /// Period count whose unit depends on ScheduleKind: hours for Hourly, days for Daily and
        /// weeks for Weekly; Monthly does not read it.
        /// </summary>
        public int PeriodItems
        {
            get => this._periodItems;
            set => this._periodItems = value;
        }

        /// <summary>
        /// Minutes added to the hour count, read only by Hourly schedules.
        /// </summary>
        public int PeriodMinutes { get; set; }

        public bool IsConcreteMonthDaySchedule
        {
            get => this._isConcreteMonthDaySchedule;
            set => this._isConcreteMonthDaySchedule = value;
        }

        public int MonthDay
        {
            get => this._monthDay;
            set => this._monthDay = value;
        }

        /// <summary>
        /// Which occurrence of MonthConcreteWeekDay in a month is used when
        /// IsConcreteMonthDaySchedule is false; 0 means the last occurrence.
        /// </summary>
        public int MonthConcreteWeekNumber
        {
            get => this._monthConcreteWeekNumber;
            set => this._monthConcreteWeekNumber = value;
        }

        public DayOfWeek MonthConcreteWeekDay
        {
            get => this._monthConcreteWeekDay;
            set => this._monthConcreteWeekDay = value;
        }

        /// <summary>
        /// Twelve flags, index 0 for January; kept out of XML and persisted through
        /// ActiveMonthsStore instead.
        /// </summary>
        [XmlIgnore]
        public BitArray ActiveMonths
        {
            get => this._activeMonths;
            set => this._activeMonths = value;
        }

        /// <summary>
        /// Bit i of the mask mirrors ActiveMonths[i]; the setter writes into the existing array, so
        /// its length stays twelve and higher bits are dropped.
        /// </summary>
        public int ActiveMonthsStore
        {
            get => GetIntFromBitArray(this.ActiveMonths);
            set => SetIntToBitArray(this.ActiveMonths, value);
        }

        /// <summary>
        /// Seven flags indexed by DayOfWeek, so index 0 is Sunday; persisted through
        /// ActiveWeekDaysStore.
        /// </summary>
        [XmlIgnore]
        public BitArray ActiveWeekDays
        {
            get => this._activeWeekDays;
            set => this._activeWeekDays = value;
        }

        /// <summary>
        /// Example: with only Sunday and Monday active the mask is 1 + 2 = 3.
        /// </summary>
        public int ActiveWeekDaysStore
        {
            get => GetIntFromBitArray(this.ActiveWeekDays);
            set => SetIntToBitArray(this.ActiveWeekDays, value);
        }

        public DateTime StartDate
        {
            get => this._startDate;
            set => this._startDate = value;
        }

        /// <summary>
        /// Valid exactly when GetInvalidPart has nothing to report.
        /// </summary>
        [XmlIgnore]
        public bool IsValid => this.GetInvalidPart() == string.Empty;

        /// <summary>
        /// Orders schedules by next fire time; invalid or exhausted schedules yield
        /// DateTime.MinValue and so sort first.
        /// </summary>
        public int CompareTo(Schedule other)
        {
            return this.GetNextFireTime().CompareTo(other.GetNextFireTime());
        }

        /// <summary>
        /// Returns DateTime.MinValue for an invalid schedule, for a once-run time that is not yet
        /// ahead, or when no run can be found.
        /// </summary>
        public DateTime GetNextFireTime()
        {
            if (!this.IsValid)
                return DateTime.MinValue;

            var now = DateTime.Now;

            if (IsOnceRunSchedule)
            {
                // Takes the date from OnceDate and the time of day from StartTime; the run counts
                // only if it is more than one second ahead.
                var onceTime = this.OnceDate.Date + this.StartTime.TimeOfDay;

                return onceTime > now + TimeSpan.FromSeconds(1) ? onceTime : DateTime.MinValue;
            }

            // Repeating schedules anchor at StartDate's date plus StartTime's time of day; while
            // that anchor is still ahead it is the answer itself.
            var scheduleStartTime = this.StartDate.Date + this.StartTime.TimeOfDay;

            if (ScheduleKind == ScheduleKind.Hourly)
            {
                if (scheduleStartTime > now)
                    return scheduleStartTime;

                // Example: anchor 08:00, period 2 h, now 11:30; elapsed 3.5 h leaves remainder 1.5
                // h, so the result is now + 0.5 h = 12:00. When now falls exactly on a run, the
                // remainder is zero and a full period is added.
                var period = new TimeSpan(this.PeriodItems, this.PeriodMinutes, 0);

                return now + TimeSpan.FromTicks(period.Ticks - (now.Ticks - scheduleStartTime.Ticks) % period.Ticks);
            }
                
            if (ScheduleKind == ScheduleKind.Daily)
            {
                if (scheduleStartTime > now)
                    return scheduleStartTime;

                // Same remainder arithmetic with whole days; the validity check ensures
                // PeriodItems is at least 1 here, so the modulo never divides by zero.
                var period = TimeSpan.FromDays(this.PeriodItems);

                return now + TimeSpan.FromTicks(period.Ticks - (now.Ticks - scheduleStartTime.Ticks) % period.Ticks);
            }
                
            if (ScheduleKind == ScheduleKind.Weekly)
                return GetNextActiveWeekday(scheduleStartTime, now);
                
            if (ScheduleKind == ScheduleKind.Monthly)
                return GetNextActiveMonthday(scheduleStartTime, now);

            return DateTime.MinValue;
        }

        /// <summary>
        /// Returns the localized name of the first setting group that makes the schedule unusable,
        /// or an empty string; once-run schedules always pass.
        /// </summary>
        public string GetInvalidPart()
        {
            if (IsOnceRunSchedule)
                return string.Empty;

            // Hourly is rejected only when both the hour and the minute parts are below 1.
            if (ScheduleKind == ScheduleKind.Hourly && this.PeriodItems < 1 && this.PeriodMinutes < 1)
                return Resources.Localize("Hours, Minutes");

            if (ScheduleKind == ScheduleKind.Daily && this.PeriodItems < 1)
                return Resources.Localize("Days");

            if (ScheduleKind == ScheduleKind.Monthly && !IsContainAtLeastOne(this.ActiveMonths, true))
                return Resources.Localize("Months");

            // Weekly needs a week count of at least 1 and at least one active weekday.
            if (ScheduleKind == ScheduleKind.Weekly && (this._periodItems < 1 || !IsContainAtLeastOne(ActiveWeekDays, true)))
                return Resources.Localize("Weeks");

            return string.Empty;
        }

        /// <summary>
        /// Repeating schedules are described as a fixed "Every " prefix, a kind-specific part, then
        /// the time and start date.
        /// </summary>
        public override string ToString()
        {
            if (!this.IsValid)
                return Resources.Localize("Schedule is not valid");

            string result;

            if (IsOnceRunSchedule)
            {
                result = string.Format(
                    Resources.Localize("Once at {0}"),
                    (this.OnceDate.Date + this.StartTime.TimeOfDay)
                    .ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern));

                if (UseStopTime)
                    result += string.Format(" - {0}", this.StopTime.ToLongTimeString());

                return result;
            }

            var builder = new StringBuilder();

            builder.Append("Every ");

            if (ScheduleKind == ScheduleKind.Daily)
                if (this.PeriodItems > 1)
                    builder.Append(this.PeriodItems).Append(Resources.Localize(" days"));
                else
                    builder.Append(Resources.Localize("day"));

            if (ScheduleKind == ScheduleKind.Monthly)
            {
                // Month names are listed only when at least one month is switched off; with all
                // twelve active the text reads "month".
                builder.Append(IsContainAtLeastOne(this.ActiveMonths, false) ? GetMonthNames(this.ActiveMonths) : Resources.Localize("month"));

                if (this.IsConcreteMonthDaySchedule)
                    builder.Append(Resources.Localize(" on day ")).Append(this.MonthDay);
                else
                    builder.AppendFormat(Resources.Localize(" on the {0} {1}"),
                        GetOrdinal(this.MonthConcreteWeekNumber), this.MonthConcreteWeekDay);
            }

            if (ScheduleKind == ScheduleKind.Weekly)
            {
                builder.Append(IsContainAtLeastOne(this.ActiveWeekDays, false) ? GetWeekDays(this.ActiveWeekDays) : Resources.Localize("day"));
                builder.Append(Resources.Localize(" of every "));

                if (this.PeriodItems > 1)
                    builder.Append(this.PeriodItems).Append(Resources.Localize(" weeks"));
                else
                    builder.Append(Resources.Localize("week"));
            }
                
            if (ScheduleKind == ScheduleKind.Hourly)
            {
                // A zero hour count writes no hour part, leaving only the minutes.
                if (this.PeriodItems > 1)
                    builder.AppendFormat(Resources.Localize("{0} hours"), this.PeriodItems);
                else if (this.PeriodItems == 1)
                    builder.AppendFormat(Resources.Localize("{0} hour"), this.PeriodItems);

                if (this.PeriodMinutes > 0)
                {
                    builder.Append(" ").Append(this.PeriodMinutes);
                    builder.Append(this.PeriodMinutes > 1 ? Resources.Localize(" minutes") : Resources.Localize(" minute"));
                }

                builder.AppendFormat(Resources.Localize(". Start at {0} on {1}"),
                    this.StartTime.ToShortTimeString(), this.StartDate.ToShortDateString());
            }

            // UseStopTime and StopTime affect only this text; GetNextFireTime never reads them.
            if (ScheduleKind != ScheduleKind.Hourly)
            {
                builder.AppendFormat(Resources.Localize(" at {0}"), this.StartTime.ToLongTimeString());

                if (UseStopTime)
                    builder.AppendFormat(" - {0}", this.StopTime.ToLongTimeString());

                builder.AppendFormat(Resources.Localize(". Starting on {0}"), this.StartDate.ToShortDateString());
            }

            return builder.ToString();
        }

        /// <summary>
        /// Starts from today at the start time, or from the start itself if it is still ahead. It
        /// takes the first active month whose target day is after now and not before that point.
        /// </summary>
        private DateTime GetNextActiveMonthday(DateTime scheduleStartTime, DateTime now)
        {
            var realTime = GetRealStartTime(scheduleStartTime, now);
            var monthDay = realTime;

            // i runs from 0 to 12 inclusive, 13 months, so the same month a year later is reached
            // when the current month's target is already past.
            for (var i = 0; i <= 12; i++)
            {
                if (this.ActiveMonths[monthDay.Month - 1])
                {
                    var time = GetDestTimeThisMonth(monthDay);

                    if (time > now && time >= realTime)
                        return time;
                }

                monthDay = GetNextMonthDate(monthDay);
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Moves to the first day of the next month, keeping the time of day. Example: Jan 20 gives
        /// 31 − 20 + 1 = 12 days, landing on Feb 1.
        /// </summary>
        private DateTime GetNextMonthDate(DateTime time)
        {
            return time.AddDays(DateTime.DaysInMonth(time.Year, time.Month) - time.Day + 1);
        }

        #region Get Next Time

        /// <summary>
        /// Concrete mode gives MonthDay of startTime's month at startTime's time of day. It gives
        /// MinValue if that day is before startTime or the month is too short, for example day 31
        /// in April. Otherwise it finds the numbered weekday of the month, which may fall before
        /// startTime; the caller filters that out.
        /// </summary>
        private DateTime GetDestTimeThisMonth(DateTime startTime)
        {
            if (this.IsConcreteMonthDaySchedule)
            {
                if (startTime.Day > this.MonthDay || DateTime.DaysInMonth(startTime.Year, startTime.Month) < this.MonthDay)
                    return DateTime.MinValue;

                return startTime.AddDays(this.MonthDay - startTime.Day);
            }

            var result = DateTime.MinValue;
            var number = 0;

            // Walks the month from its first day, keeping the time of day; result holds the latest
            // match, so week number 0 ends the loop with the last occurrence, while a number
            // beyond the month's occurrences gives MinValue.
            for (var i = startTime.AddDays(-(startTime.Date.Day - 1)); i.Month == startTime.Month; i += TimeSpan.FromDays(1))
                if (i.DayOfWeek == this.MonthConcreteWeekDay)
                {
                    number++;
                    result = i;

                    if (number == this.MonthConcreteWeekNumber)
                        return result;
                }

            return _monthConcreteWeekNumber == 0 ? result : DateTime.MinValue;
        }

        /// <summary>
        /// If the start date lies before today, moves it to today at the same time of day;
        /// otherwise keeps it unchanged.
        /// </summary>
        private DateTime GetRealStartTime(DateTime scheduleStartTime, DateTime now)
        {
            return now.Date > scheduleStartTime.Date ? (now.Date + scheduleStartTime.TimeOfDay) : scheduleStartTime;
        }

        /// <summary>
        /// Runs fall in every PeriodItems-th week counted from the culture week that contains the
        /// start. It finds the active cycle week that contains or follows now and scans its seven
        /// days; if none qualifies, it scans the week one full interval later.
        /// </summary>
        private DateTime GetNextActiveWeekday(DateTime scheduleStartTime, DateTime now)
        {
            var realInterval = TimeSpan.FromTicks(TimeSpan.FromDays(7).Ticks * _periodItems);

            // While the start is still ahead, the search begins at the week containing the start.
            var result = GetWeekBegin(scheduleStartTime);

            if (scheduleStartTime < now)
            {
                var weekBegin = GetWeekBegin(scheduleStartTime);

                // ratio counts whole intervals since that week began; a remainder of a full week
                // or more means now is past the cycle's active week, so the next cycle is taken.
                // Example with a 2-week period: 17 days in gives ratio 1, remainder 3 days, active
                // week at 14 days; 24 days in gives remainder 10 days, ratio 2, week at 28 days.
                var ratio = (now.Ticks - weekBegin.Ticks) / realInterval.Ticks;

                if ((now.Ticks - weekBegin.Ticks) % realInterval.Ticks / TimeSpan.FromDays(7).Ticks > 0)
                    ratio++;

                var addInterval = TimeSpan.FromTicks(realInterval.Ticks * ratio);

                result = weekBegin + addInterval;
            }

            for (var i = 0; i < 7; i++)
            {
                var date = result + TimeSpan.FromDays(i);

                // The week-begin date keeps the start's time of day, so each candidate is the
                // start time on that day; candidates before the schedule start are skipped in this
                // first week.
                if (this.ActiveWeekDays[(int)date.DayOfWeek] && date > now && date >= scheduleStartTime)
                    return date;
            }

            // In the following cycle only the check against now is kept.
            result += realInterval;

            for (var i = 0; i < 7; i++)
            {
                var date = result + TimeSpan.FromDays(i);

                if (this.ActiveWeekDays[(int)date.DayOfWeek] && date > now)
                    return date;
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Bit i of value becomes flag i; the loop covers only the array's existing length.
        /// </summary>
        private static void SetIntToBitArray(BitArray t, int value)
        {
            for (byte i = 0; i < t.Count; i++)
                t[i] = ((value >> i) & 1) == 1;
        }

        /// <summary>
        /// Flag i adds 2^i; all seven weekdays give 127 and all twelve months give 4095.
        /// </summary>
        private static int GetIntFromBitArray(BitArray t)
        {
            var result = 0;

            for (byte i = 0; i < t.Count; i++)
                result |= t[i] ? 1 << i : 0;

            return result;
        }

        /// <summary>
        /// 0 reads "last", matching GetDestTimeThisMonth, where week number 0 selects the last
        /// occurrence.
        /// </summary>
        private static string GetOrdinal(int num)
        {
            if (num == 0) return Resources.Localize("last");
            if (num == 1) return Resources.Localize("1st");
            if (num == 2) return Resources.Localize("2nd");
            if (num == 3) return Resources.Localize("3rd");

            return num + Resources.Localize("th");
        }

        /// <summary>
        /// Abbreviated day names in DayOfWeek order starting with Sunday, joined by ", " with the
        /// trailing separator trimmed.
        /// </summary>
        private static string GetWeekDays(BitArray activeWeekDays)
        {
            var builder = new StringBuilder();

            for (var i = 0; i < 7; i++)
                if (activeWeekDays[i])
                    builder.Append(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName((DayOfWeek)i))
                        .Append(", ");

            return builder.ToString().TrimEnd(' ', ',');
        }

        /// <summary>
        /// Abbreviated month names for the set flags, January first, joined the same way.
        /// </summary>
        private static string GetMonthNames(BitArray activeMonths)
        {
            var builder = new StringBuilder();

            for (var i = 0; i < 12; i++)
                if (activeMonths[i])
                    builder.Append(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(i + 1))
                        .Append(", ");

            return builder.ToString().TrimEnd(' ', ',');
        }

        /// <summary>
        /// Reports whether any flag equals val; passing false asks whether anything is switched
        /// off.
        /// </summary>
        private static bool IsContainAtLeastOne(BitArray arr, bool val)
        {
            // ReSharper disable once LoopCanBeConvertedToQuery
            foreach (var o in arr)
                if ((bool)o == val)
                    return true;

            return false;
        }

        #endregion

        #region Get Week Boundaries

        /// <summary>
        /// Steps back one day at a time, at most six steps, to the current culture's first day of
        /// the week, keeping the time of day.
        /// </summary>
        private static DateTime GetWeekBegin(DateTime time)
        {
            var result = time;

            while (result.DayOfWeek != System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek)
                result = result.AddDays(-1);

            return result;
        }

        #endregion

        #region IClonable Members

        /// <summary>
        /// Separate BitArrays let the copy's month and weekday selections change independently of
        /// this schedule.
        /// </summary>
        public object Clone()
        {
            var clone = (Schedule)MemberwiseClone();

            // This only copies the references; need to create new objects.
            clone.ActiveMonths = (BitArray)this.ActiveMonths.Clone();
            clone.ActiveWeekDays = (BitArray)this.ActiveWeekDays.Clone();

            return clone;
        }

        #endregion

        #region Private fields
        /// <summary>
        /// Default selection: all twelve months and all seven weekdays active.
        /// </summary>
        private BitArray _activeMonths = new BitArray(12, true);
        private BitArray _activeWeekDays = new BitArray(7, true);
        private bool _isConcreteMonthDaySchedule = true;
        private bool _isOnceRunSchedule = true;
        private int _monthConcreteWeekNumber;
        private DayOfWeek _monthConcreteWeekDay = DayOfWeek.Friday;
        private int _monthDay = 1;
        /// <summary>
        /// These defaults are taken when the instance is created: the once run and the start time
        /// one hour later, the stop time two hours later.
        /// </summary>
        private DateTime _onceDate = DateTime.Now + TimeSpan.FromHours(1);
        private int _periodItems = 1;
        private ScheduleKind _scheduleKind = ScheduleKind.Daily;
        private DateTime _startDate = DateTime.Now;
        private DateTime _startTime = DateTime.Now + TimeSpan.FromHours(1);
        private DateTime _stopTime = DateTime.Now + TimeSpan.FromHours(2);
        #endregion
    }
}
