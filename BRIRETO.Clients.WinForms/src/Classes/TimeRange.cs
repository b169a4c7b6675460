/*
 * Defines a recurring weekly window in one of two modes and tests times against it. In
 * single-range mode, one continuous span runs from a start time on WeekStartDay to an end time on
 * WeekEndDay. Otherwise, the window is the daily time span on each weekday flagged in WeekDays.
 * The static constructor captures the current culture's week boundaries and the bounds of a day;
 * the default constructor uses them to cover every time, and IsAny, the ShouldSerialize methods
 * and ToString compare against them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;


namespace BRIRETO.Clients.WinForms.Classes
{
    using BRIRETO.Clients.WinForms.Classes.Tools;

    using BRIRETO.WinForms.Classes;


    [XmlSerializable]
    public class TimeRange
    {
        /// <summary>
        /// Comparisons use only the time of day of BeginOfDay (midnight) and EndOfDay
        /// (23:59:59.999).
        /// </summary>
        private static readonly DateTime BeginOfDay;
        private static readonly DateTime EndOfDay;
        private static readonly DayOfWeek FirstDayOfWeek;
        private static readonly DayOfWeek LastDayOfWeek;
        /// <summary>
        /// True selects the single continuous span; false selects per-weekday daily windows.
        /// </summary>
        private bool _isSingleRange = true;
        private BitArray _weekDays = new BitArray(7, true);

        public TimeRange()
        {
            this.WeekStartDay = TimeRange.FirstDayOfWeek;
            this.WeekEndDay = TimeRange.LastDayOfWeek;

            this.WeeklyStartTime = this.DailyStartTime = TimeRange.BeginOfDay;
            this.WeeklyEndTime = this.DailyEndTime = TimeRange.EndOfDay;
        }

        [DefaultValue(true)]
        public bool IsSingleRange
        {
            get => this._isSingleRange;
            set => this._isSingleRange = value;
        }

        public DateTime DailyStartTime { get; set; }

        /// <summary>
        /// XmlSerializer writes a property only when its ShouldSerialize method returns true, so
        /// times equal to the start or end of the day are left out.
        /// </summary>
        public bool ShouldSerializeDailyStartTime()
        {
            return this.DailyStartTime.TimeOfDay != TimeRange.BeginOfDay.TimeOfDay;
        }

        public DateTime DailyEndTime { get; set; }

        public bool ShouldSerializeDailyEndTime()
        {
            return this.DailyEndTime.TimeOfDay != TimeRange.EndOfDay.TimeOfDay;
        }

        public DateTime WeeklyStartTime { get; set; }

        public bool ShouldSerializeWeeklyStartTime()
        {
            return this.WeeklyStartTime.TimeOfDay != TimeRange.BeginOfDay.TimeOfDay;
        }

        public DateTime WeeklyEndTime { get; set; }

        public bool ShouldSerializeWeeklyEndTime()
        {
            return this.WeeklyEndTime.TimeOfDay != TimeRange.EndOfDay.TimeOfDay;
        }

        [DefaultValue(DayOfWeek.Sunday)]
        public DayOfWeek WeekStartDay { get; set; }

        [DefaultValue(DayOfWeek.Saturday)]
        public DayOfWeek WeekEndDay { get; set; }

        [XmlIgnore]
        public BitArray WeekDays
        {
            get => this._weekDays;
            set => this._weekDays = value;
        }

        /// <summary>
        /// 127 has all seven bits set, meaning every weekday is active; bit i follows WeekDays[i],
        /// with Sunday at 0.
        /// </summary>
        [DefaultValue(127)]
        public int WeekDaysStore
        {
            get => BitOperations.GetIntFromBitArray(this.WeekDays);
            set => BitOperations.SetIntToBitArray(this.WeekDays, value);
        }

        /// <summary>
        /// In weekly mode the range covers everything when no weekday is cleared and the daily
        /// window spans the whole day.
        /// </summary>
        public bool IsAny => this.IsSingleRange ? this.IsAnySingleRange : !IsContainAtLeastOne(this.WeekDays, false) && this.IsAnyDailyTimeOfDay;

        /// <summary>
        /// An end time as early as one millisecond before 23:59:59.999 still counts as the end of
        /// the day.
        /// </summary>
        private bool IsAnyDailyTimeOfDay =>
            this.DailyStartTime.TimeOfDay <= TimeRange.BeginOfDay.TimeOfDay &&
                this.DailyEndTime.TimeOfDay >= TimeRange.EndOfDay.TimeOfDay - TimeSpan.FromMilliseconds(1);

        private bool IsAnyWeeklyTimeOfDay =>
            this.WeeklyStartTime.TimeOfDay <= TimeRange.BeginOfDay.TimeOfDay &&
                this.WeeklyEndTime.TimeOfDay >= TimeRange.EndOfDay.TimeOfDay - TimeSpan.FromMilliseconds(1);

        /// <summary>
        /// A single range covers every time only when it spans the culture's full week, from its
        /// first day's midnight to its last day's end.
        /// </summary>
        private bool IsAnySingleRange =>
            this.IsAnyWeeklyTimeOfDay && this.WeekStartDay == TimeRange.FirstDayOfWeek && this.WeekEndDay == TimeRange.LastDayOfWeek;

        public bool IsInRange(DateTime time)
        {
            return this.IsSingleRange ? this.IsInSingleRange(time) : this.IsInWeeklyRange(time);
        }

        public override string ToString()
        {
            var builder = new StringBuilder();

            if (this.IsSingleRange)
            {
                // A full-week single range adds nothing, so the result falls back to "Any".
                if (!this.IsAnySingleRange)
                    builder.AppendFormat(
                        Resources.Localize("From {0} {1} to {2} {3}"),
                        this.WeeklyStartTime.ToShortTimeString(),
                        System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[(int)this.WeekStartDay],
                        this.WeeklyEndTime.ToShortTimeString(),
                        System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[(int)this.WeekEndDay]);
            }
            else
            {
                if (!this.IsAnyDailyTimeOfDay)
                    builder.Append(this.DailyStartTime.ToShortTimeString())
                           .Append("-")
                           .Append(this.DailyEndTime.ToShortTimeString())
                           .Append(" ");

                // Day names are listed only when some day is cleared; each is followed by a comma
                // except Saturday, and a trailing comma is removed.
                if (IsContainAtLeastOne(this.WeekDays, false))
                {
                    for (var i = 0; i < 7; i++)
                        if (this.WeekDays[i])
                        {
                            builder.Append(CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[i]);

                            if (i < 6) builder.Append(",");
                        }

                    if (builder.Length > 0 && builder[builder.Length - 1] == ',')
                        builder.Length--;
                }
            }

            return builder.Length == 0 ? Resources.Localize("Any") : builder.ToString();
        }

        /// <summary>
        /// On the start day only the start time is checked, and on the end day only the end time.
        /// Other days walk forward, and meeting the end day before the start day means the time
        /// lies inside. Example, Monday to Friday: Wednesday meets Friday first, true; Saturday
        /// meets Monday first, false. The loop ends within seven steps.
        /// </summary>
        private bool IsInSingleRange(DateTime time)
        {
            if (time.DayOfWeek == this.WeekStartDay) return time.TimeOfDay >= this.WeeklyStartTime.TimeOfDay;
            if (time.DayOfWeek == this.WeekEndDay) return time.TimeOfDay <= this.WeeklyEndTime.TimeOfDay;

            do
            {
                time = time.AddDays(1);
                if (time.DayOfWeek == this.WeekEndDay) return true;
            }
            while (time.DayOfWeek != this.WeekStartDay);

            return false;
        }

        /// <summary>
        /// The weekday flag (Sunday at index 0) and the inclusive daily window must both hold.
        /// </summary>
        private bool IsInWeeklyRange(DateTime time)
        {
            return this.WeekDays[(int)time.DayOfWeek] && this.IsInTimeRange(time);
        }

        private bool IsInTimeRange(DateTime time)
        {
            return time.TimeOfDay >= this.DailyStartTime.TimeOfDay && time.TimeOfDay <= this.DailyEndTime.TimeOfDay;
        }


        private static bool IsContainAtLeastOne(BitArray arr, bool val)
        {
            // ReSharper disable once LoopCanBeConvertedToQuery
            foreach (var o in arr)
                if ((bool)o == val)
                    return true;

            return false;
        }

        /// <summary>
        /// Walks forward from today to the given day and returns the weekday before it, for example
        /// Sunday for Monday.
        /// </summary>
        private static DayOfWeek GetPrevDayOfWeek(DayOfWeek day)
        {
            var result = DateTime.Today;

            while (result.DayOfWeek != day) result = result.AddDays(1);

            return result.AddDays(-1).DayOfWeek;
        }


        /// <summary>
        /// Runs once before the type is first used; BeginOfDay is that day's date, and
        /// LastDayOfWeek is the day before the culture's first day of the week.
        /// </summary>
        static TimeRange()
        {
            TimeRange.BeginOfDay = DateTime.Now.Date;
            TimeRange.EndOfDay = TimeRange.BeginOfDay.Date.AddDays(1).AddMilliseconds(-1);
            TimeRange.FirstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            TimeRange.LastDayOfWeek = GetPrevDayOfWeek(TimeRange.FirstDayOfWeek);
        }

    }
}
