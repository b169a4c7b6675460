/*
 * Exposes bar timestamps as integer dates (year minus 1900, then month, then day, so 2011-11-11 is
 * 1111111) and times (hour times 100 plus minute, so 13:15 is 1315). DateTimeEL reads timestamps
 * by bars back from the indicator's input data, and SimplifiedDateTimeEL applies ToYMD or ToHM to
 * them. SimplifiedDateTimeEL can also be read as a Series. The static members convert between
 * these integers, OLE Automation date numbers and strings.
 */
using System;
using System.Globalization;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.EL.Runtime;

public class SimplifiedDateTimeEL {
    internal delegate int TransformDateTimeDelegate(DateTime dt);

    private readonly DateTimeEL _Timestamps;
    private readonly TransformDateTimeDelegate _Transform;

    internal SimplifiedDateTimeEL(DateTimeEL Timestamps, TransformDateTimeDelegate Transform) {
        _Timestamps = Timestamps;
        _Transform = Transform;
    }

    /// <summary>
    /// Returns the ELDateTime type value
    /// </summary>
    public int this[int back]
    {
        get {
            // back counts bars back from the current one; the transform turns the raw timestamp
            // into the integer form.
            return _Transform(_Timestamps[back]);
        }
    }

    /// <summary>
    /// Returns the ELDateTime type value
    /// </summary>
    public static implicit operator int(SimplifiedDateTimeEL dates)
    {
        // The value at the current bar, back 0.
        return dates[0];
    }

    public override string ToString() {
        return this[0].ToString();
    }

    public static implicit operator Series(SimplifiedDateTimeEL dates)
    {
        // Length is read through a delegate on every call, so the series follows input data that
        // grows after the conversion.
        return new DelegatedSeries(indx => dates[indx], () => dates._Timestamps._Indicator.InputData.Length);
    }

    private class DelegatedSeries : Series {
        public delegate double ValueDelegate(int indx);

        public delegate int LengthDelegate();

        private readonly ValueDelegate ValueGetter;
        private readonly LengthDelegate LenGetter;

        public DelegatedSeries(ValueDelegate ValueGetter, LengthDelegate LenGetter) {
            this.ValueGetter = ValueGetter;
            this.LenGetter = LenGetter;
        }

        public override double this[int Index, SeriesOrder SeriesOrder] {
            get {
                // Direct order counts from the oldest bar, so it is flipped to bars back: with
                // Length 100, Direct index 0 reads back 99.
                if (SeriesOrder == SeriesOrder.Direct) {
                    Index = Length - Index - 1;
                }

                return ValueGetter(Index);
            }

            // The view is read-only, and it has no timestamps of its own.
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public override int Length {
            get { return LenGetter(); }
        }

        public override ITimeArr Timestamps {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public override string Text {
            get { return "delegatedseries"; }
        }
    }
}

// ReSharper disable once IdentifierTypo
public class DateTimeEL {
    internal readonly CustomIndicatorInternal _Indicator;

    private readonly SimplifiedDateTimeEL _Dates;
    private readonly SimplifiedDateTimeEL _Times;

    internal DateTimeEL(CustomIndicatorInternal Indicator) {
        _Indicator = Indicator;
        // Both views share this object's timestamp lookup and differ only in the transform.
        _Times = new SimplifiedDateTimeEL(this, ToHM);
        _Dates = new SimplifiedDateTimeEL(this, ToYMD);
    }

    public SimplifiedDateTimeEL Date {
        get { return _Dates; }
    }

    public SimplifiedDateTimeEL Time {
        get { return _Times; }
    }

    public DateTime this[int back] {
        get {
            return _Indicator.InputData.Timestamps[back];
        }
    }

    public static int ToYMD(DateTime dt) {
        return (dt.Year - 1900) * 10000 + dt.Month * 100 + dt.Day;
    }

    public static int ToHM(DateTime dt) {
        return dt.Hour * 100 + dt.Minute;
    }

    public static int ToHM(TimeSpan dt) {
        return dt.Hours * 100 + dt.Minutes;
    }

    /// <summary>
    /// The cast truncates toward zero rather than rounding, so 1315.9 becomes 1315.
    /// </summary>
    private static int round(double val) {
        return (int)val;
    }

    [ELSynonym]
    public static int DayOfMonth(double Date) {
        // Plain digit extraction from the encoded date: for 1111111 the day is 11, the month
        // (11111 % 100) is 11 and the year is 111, which ToDateTime turns back into 2011 by adding
        // 1900.
        return (round(Date)) % 100;
    }

    [ELSynonym]
    public static int Month(double Date) {
        return ((round(Date)) / 100) % 100;
    }

    [ELSynonym]
    public static int Year(double Date) {
        return (round(Date)) / 10000;
    }

    [ELSynonym]
    public static int DayOfWeek(double Date) {
        // Casts System.DayOfWeek, where Sunday is 0 and Saturday is 6.
        return (int)ToDateTime(round(Date)).DayOfWeek;
    }

    [ELSynonym]
    public static int DateToJulian(double Date) {
        // Despite the name, this returns the OLE Automation day number, truncated to whole days.
        return (int)ToDateTime(round(Date)).ToOADate();
    }

    [ELSynonym]
    public static int JulianToDate(double Date) {
        // Any fraction in Date is the time of day, and ToYMD drops it.
        return ToYMD(DateTime.FromOADate(Date));
    }

    [ELSynonym]
    public static string DateToString(double Date) {
        return DateTime.FromOADate(Date).ToShortDateString();
    }

    [ELSynonym]
    public static string DateTimeToString(double dateTime) {
        return DateTime.FromOADate(dateTime).ToString("G");
    }

    [ELSynonym]
    public static string TimeToString(double dateTime) {
        return DateTime.FromOADate(dateTime).ToString("T");
    }

    [ELSynonym]
    public static int DayFromDateTime(double Date) {
        return DateTime.FromOADate(Date).Day;
    }

    [ELSynonym]
    public static int MinutesFromDateTime(double Date) {
        return DateTime.FromOADate(Date).Minute;
    }

    [ELSynonym]
    public static int SecondsFromDateTime(double Date) {
        return DateTime.FromOADate(Date).Second;
    }

    [ELSynonym]
    public static int HoursFromDateTime(double Date) {
        return DateTime.FromOADate(Date).Hour;
    }

    [ELSynonym]
    public static int DayOfWeekFromDateTime(double Date) {
        return (int)DateTime.FromOADate(Date).DayOfWeek;
    }

    /// <summary>
    /// Throws if the encoded month or day is out of range, for example 1111311.
    /// </summary>
    private static DateTime ToDateTime(int Date) {
        return new DateTime(1900 + Year(Date), Month(Date), DayOfMonth(Date));
    }

    [ELSynonym]
    public static int MinutesToTime(double Minutes) {
        int Hour = 0;
        double MinInHour = 1 / 60.0;
        int Mins = 0;
        // For 795 minutes, Hour is 13 and Mins is 795 - 780 = 15; the hour then goes through
        // MathEL.Mod with 24 before it is scaled by 100.
        Hour = (int)Math.Truncate(Minutes * MinInHour);
        Mins = (int)(Minutes - 60 * Hour);
        return 100 * MathEL.Mod(Hour, 24) + Mins;
    }

    [ELSynonym]
    public static int TimeToMinutes(double Time) {
        // 1315 becomes 13.15; the whole hours give 780 minutes and the fractional part gives the
        // minutes. Math.Round absorbs binary error, since 13.15 has no exact double form.
        Time = Time * 0.01;
        return (int)(60.0 * Math.Truncate(Time) + Math.Round(100 * MathEL.Frac(Time)));
    }

    [ELSynonym("CalcTime")]
    public static int AddMinutes(double Time, double Minutes) {
        return MinutesToTime(TimeToMinutes(Time) + Minutes);
    }

    [ELSynonym("CalcDate")]
    public static int AddDays(double Date, double Days) {
        // Date arithmetic goes through the OLE Automation day number, so month and year rollovers
        // are handled: 1111111 plus 30 days gives 1111211.
        return JulianToDate(DateToJulian(Date) + Days);
    }

    [ELSynonym]
    public static int StringToDate(string s) {
        DateTime d = DateTime.MinValue;
        // Only lengths 8 and 10 are parsed; any other length, or a failed parse, leaves d at
        // DateTime.MinValue.
        if (s.Length == 8) {
            DateTime.TryParseExact(s, "MM/dd/yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
        }
        else if (s.Length == 10) {
            DateTime.TryParseExact(s, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
        }

        // The result is a whole OLE Automation day number, not the encoded year, month and day
        // form.
        return (int)d.Date.ToOADate();
    }

    [ELSynonym]
    public static double StringToDateTime(string s) {
        // Parses with the current culture, and the parse result is ignored, so a failed parse
        // still returns the conversion of the default DateTime.
        DateTime.TryParse(s, out var d);
        return d.ToOADate();
    }

    [ELSynonym]
    public static double StringToTime(string s) {
        DateTime.TryParseExact(s, "h:mm:ss tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d);
        // Only the time of day is kept, as a fraction of a day.
        return MathEL.Frac(d.ToOADate());
    }

    public static DateTime ToDateTime(double Date, double Time) {
        // TimeToMinutes turns the HHMM time into minutes and adds them to midnight of the decoded
        // date.
        return ToDateTime(round(Date)).AddMinutes(TimeToMinutes(Time));
    }
    
    internal static void Test() {
        var date = new DateTime(2011, 11, 11, 13, 15, 0);
    }
}
