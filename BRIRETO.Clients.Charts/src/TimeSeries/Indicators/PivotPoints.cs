/*
 * Computes pivot, resistance and support levels for each bar from the high, low and close of the
 * previous interval, and writes them to the indicator's output columns. Recalculate steps back
 * from the requested start to find the previous interval. It then walks forward, keeping a running
 * high, low and close, and calls PivotData.Fill each time an interval closes. IsSameInterval
 * decides where intervals split, so the monthly and weekly subclasses override only it and the
 * line style. The middle-point variant adds four columns, and the holiday and Sunday options
 * change which bars close or restart an interval.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;
using BoolOnOffConverter = BRIRETO.Clients.WinForms.Classes.BoolOnOffConverter;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Pivot Points", "PPs", "Channels", AreaScale.Any, SourceScale = AreaScale.Stock)]
    public class PivotPoints : Indicator
    {
        /// <summary>
        /// Fixed at construction because it decides both how many subseries GetDefaultSubseries
        /// yields and how many columns Recalculate writes per bar, and the two must stay in step.
        /// </summary>
        private readonly bool ShowMiddlePoints;

        public PivotPoints() : this(false)
        {
        }

        public PivotPoints(bool showMiddlePoints)
        {
            AutoZoom = false;
            ShowMiddlePoints = showMiddlePoints;
        }

        protected internal override DataSeries[] DefaultSubseries => GetDefaultSubseries().ToArray();

        /// <summary>
        /// The yield order is the column order. Recalculate writes PP, R4 to R1, S1 to S4, then
        /// RM1, RM2, SM1 and SM2 from column 0 onward, so any change here must be mirrored there.
        /// </summary>
        private IEnumerable<DataSeries> GetDefaultSubseries()
        {
            yield return new DataSeries(this, "PP", GetDefaultChartStyle(Color.Gray));

            yield return new DataSeries(this, "R4", GetDefaultChartStyle(Color.Gold));
            yield return new DataSeries(this, "R3", GetDefaultChartStyle(Color.Green));
            yield return new DataSeries(this, "R2", GetDefaultChartStyle(Color.Red));
            yield return new DataSeries(this, "R1", GetDefaultChartStyle(Color.Blue));

            yield return new DataSeries(this, "S1", GetDefaultChartStyle(Color.Blue));
            yield return new DataSeries(this, "S2", GetDefaultChartStyle(Color.Red));
            yield return new DataSeries(this, "S3", GetDefaultChartStyle(Color.Green));
            yield return new DataSeries(this, "S4", GetDefaultChartStyle(Color.Gold));
            if (ShowMiddlePoints)
            {
                yield return new DataSeries(this, "RM1", GetDefaultChartStyle(Color.Gray));
                yield return new DataSeries(this, "RM2", GetDefaultChartStyle(Color.Gray));

                yield return new DataSeries(this, "SM1", GetDefaultChartStyle(Color.Gray));
                yield return new DataSeries(this, "SM2", GetDefaultChartStyle(Color.Gray));

            }

        }

        /// <summary>
        /// Subclasses override this to give all levels the same width and dash, while the color
        /// passed in still tells the level pairs apart.
        /// </summary>
        protected virtual ChartStyle GetDefaultChartStyle(Color color)
        {
            return new ChartStyle(SeriesChartType.Line, color, 1, DashStyle.Dot);
        }


        #region Properties


        private bool _IgnoreUSHolidays = true;

        /// <summary>
        /// When on, a bar the holiday calendar reports as a holiday sets the closed flag in
        /// Recalculate, so accumulation restarts from it. A change raises OnChanged in Insert mode,
        /// and setting the same value does nothing.
        /// </summary>
        [XmlSerializable, TypeConverter(typeof(BoolOnOffConverter))]
        [Description("Ignore US Holidays in Calculations"), DisplayName("Ignore US Holidays")]
        public bool IgnoreUSHolidays
        {
            get => _IgnoreUSHolidays;
            set
            {
                if (_IgnoreUSHolidays != value)
                {
                    _IgnoreUSHolidays = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        private bool _IgnoreUSSunday;

        [XmlSerializable, TypeConverter(typeof(BoolOnOffConverter))]
        [Description("Ignore US Sunday Hours in Calculations"), DisplayName("Ignore US Sunday")]
        public bool IgnoreUSSunday
        {
            get => _IgnoreUSSunday;
            set
            {
                if (_IgnoreUSSunday != value)
                {
                    _IgnoreUSSunday = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }


        /// <summary>
        /// Drives IsSameInterval and the in-session test. Recalculate overwrites its contract info
        /// and time zone on every run.
        /// </summary>
        private SessionTime _SessionTime = new SessionTime(SessionTimeType.ContractSetup);

        [XmlSerializable]
        public SessionTime SessionTime
        {
            get => _SessionTime;
            set
            {
                // Compared by reference, so assigning an equal but separate instance still raises
                // OnChanged, while changing the current instance in place does not.
                if (!ReferenceEquals(_SessionTime, value))
                {
                    _SessionTime = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        #region Style

        [Browsable(false)]
        [XmlSerializable]
        public new Color Color
        {
            get { return (Color) base.Color; }
            set { base.Color = value; }
        }

        [Browsable(false)] public new SeriesChartType ChartType
        {
            get { return MainSeries.Style.ChartType; }
            set { MainSeries.Style.ChartType = value; }
        }

        #endregion

        #endregion Properties

        #region Algorithm

        protected virtual bool IsSameInterval(DateTime dt1, DateTime dt2) => SessionTime.IsSameSession(dt1, dt2);

        protected virtual bool IsHoliday(DateTime dt1, HolidaysCalendar holidaysCalendar)
        {
            return IgnoreUSHolidays && (holidaysCalendar != null && holidaysCalendar.IsHoliday(dt1));
        }

        /// <summary>
        /// A default instance is all zeros, which Recalculate reads as no completed interval yet.
        /// </summary>
        struct PivotData
        {
            public double R4;
            public double R3;
            public double R2;
            public double R1;

            public double S1;
            public double S2;
            public double S3;
            public double S4;

            public double PP;

            public double RM1;
            public double RM2;

            public double SM1;
            public double SM2;

            /// <summary>
            /// Example with H=110, L=90, C=100: PP=100, range 20, R1=110, R2=120, R3=140, R4=160,
            /// S1=90, S2=80, S3=60, S4=40, RM1=105, RM2=115, SM1=95, SM2=85.
            /// </summary>
            public void Fill(double H, double L, double C)
            {
                PP = (H + L + C) / 3;
                var NR = H - L;
                R1 = 2 * PP - L;
                R2 = PP + NR;
                R3 = R2 + NR;
                R4 = R3 + NR;

                S1 = 2 * PP - H;
                S2 = PP - NR;
                S3 = S2 - NR;
                S4 = S3 - NR;

                RM1 = (R1 + PP) / 2;
                RM2 = (R2 + R1) / 2;
                SM1 = (S1 + PP) / 2;
                SM2 = (S2 + S1) / 2;
            }
        }

        /// <summary>
        /// A MaxValue timestamp is replaced with the current time, so interval tests still get a
        /// comparable date.
        /// </summary>
        private DateTime GetTimestamp(int DirectIndex)
        {
            var dt = MasterSeries.MainSeries[DirectIndex].Timestamp;
            if (dt == DateTime.MaxValue)
                dt = DateTime.Now;

            return dt;
        }

        public override void Recalculate(RecalculateArg arg)
        {
            // Refreshed before any interval test, because IsSameInterval and Inside depend on the
            // contract and time zone.
            SessionTime.ContractInfo = ((SourceSeriesRef.TimeSeries as HistoryTimeSeries).ContractInfo);
            SessionTime.ApplyTimeZone = new ApplyTimeZone(Profile.ApplyTimeZone);

            // Walks back until a bar falls outside Start's interval, leaving i on the last bar of
            // the previous interval, or at -1 when there is none.
            var i = arg.Start;

            var time = GetTimestamp(i);

            for (; i >= 0; i--) 
                if (!IsSameInterval(GetTimestamp(i), time))
                    break;

            PivotData result;
            double highPrice, lowPrice, closingPrice;

            // With no earlier interval, output starts at the first bar of the next interval, while
            // accumulation starts at bar 0. If every bar up to End shares Start's interval, no
            // interval has completed and nothing is written.
            if (i < 0)
            {
                i = 0;
                for (; i < arg.End; i++)
                    if (!IsSameInterval(GetTimestamp(i), time))
                        break;

                if (i == arg.End) 
                    return;

                time = GetTimestamp(i);
                i = 0;
            }
            else
            {
                // Steps back past the whole previous interval, so accumulation starts on the last
                // bar of the interval before it. That way the previous interval is gathered in
                // full from its first bar.
                var CurrentTime = GetTimestamp(i);

                for (; i >= 0; i--)
                {
                    if (!IsSameInterval(GetTimestamp(i), CurrentTime))
                        break;
                }

                if (i < 0)
                    i = 0;
            }

            result = new PivotData();
            highPrice = 0;
            lowPrice = 0;
            closingPrice = 0;
            highPrice = arg.High[i, SeriesOrder.Direct];
            lowPrice = arg.Low[i, SeriesOrder.Direct];
            closingPrice = arg.Close[i, SeriesOrder.Direct];

            // The holiday flag also means the interval is closed: while it is set, the next
            // in-session bar restarts high and low instead of extending them.
            var holiday = false;
            var lastTime = GetTimestamp(i);
            var holidaysCalendar = new HolidaysCalendar(lastTime);
            for (var j = i; j < arg.End; j++)
            {
                var currTime = GetTimestamp(j);

                if (IsHoliday(currTime, holidaysCalendar))
                    holiday = true;

                // This tests lastTime, where the current accumulation began, not the current bar.
                // When set, no boundary is taken, and lastTime moves on to the current bar further
                // down.
                var sundayTime = false;
                if (IgnoreUSSunday)
                {
                    var chiTimeLastTime = lastTime.ToUniversalTime();
                    chiTimeLastTime = chiTimeLastTime.AddHours(-6); //UTC minus 6h
                    if (chiTimeLastTime.DayOfWeek == DayOfWeek.Sunday && lastTime.TimeOfDay < SessionTime.StartTime)
                        sundayTime = true;
                }
                if (!holiday && !sundayTime)
                {
                    // Crossing into a new interval, or leaving an accumulation that began on a
                    // holiday, fixes the levels. They then stay in force for the following bars
                    // until the next close.
                    if (!IsSameInterval(lastTime, currTime) || IsHoliday(lastTime, holidaysCalendar))
                    {
                        result.Fill(highPrice, lowPrice, closingPrice);
                        holiday = true;
                    }
                }

                // A bar outside session hours closes the accumulation once and adds nothing to
                // high, low or close.
                if (SessionTime.Inside(currTime))
                {
                    if (holiday)
                    {
                        highPrice = arg.High[j, SeriesOrder.Direct];
                        lowPrice = arg.Low[j, SeriesOrder.Direct];
                        lastTime = currTime;
                    }
                    else
                    {
                        highPrice = Math.Max(highPrice, arg.High[j, SeriesOrder.Direct]);
                        lowPrice = Math.Min(lowPrice, arg.Low[j, SeriesOrder.Direct]);
                    }

                    closingPrice = arg.Close[j, SeriesOrder.Direct];

                    holiday = false;
                }
                else
                {
                    if (!holiday)
                        result.Fill(highPrice, lowPrice, closingPrice);

                    holiday = true;
                }

                if (sundayTime)
                    lastTime = currTime;

                // Only bars at or after the output start time get values; earlier bars only feed
                // the accumulation.
                if (time <= currTime)
                {
                    // R2 still at zero means Fill has not run yet, so every column for this bar is
                    // NaN.
                    if (GFTools.EqualDouble(result.R2, 0))
                    {
                        for (var k = 0; k < SubSeries.Count; k++)
                            arg.RArray[j, k] = double.NaN;
                    }
                    else
                    {
                        var k = 0;
                        arg.RArray[j, k++] = result.PP;
                        arg.RArray[j, k++] = result.R4;
                        arg.RArray[j, k++] = result.R3;
                        arg.RArray[j, k++] = result.R2;
                        arg.RArray[j, k++] = result.R1;
                        arg.RArray[j, k++] = result.S1;
                        arg.RArray[j, k++] = result.S2;
                        arg.RArray[j, k++] = result.S3;
                        arg.RArray[j, k++] = result.S4;
                        if (ShowMiddlePoints)
                        {
                            arg.RArray[j, k++] = result.RM1;
                            arg.RArray[j, k++] = result.RM2;

                            arg.RArray[j, k++] = result.SM1;
                            arg.RArray[j, k++] = result.SM2;
                        }
                    }
                }
            }
        }

        #endregion Algorithm
    }

    /// <summary>
    /// Same calculation, with the four middle-point columns turned on through the base constructor.
    /// </summary>
    [TimeSeries("Pivot Points (With Midpoints)", "MidPPs", "Channels", AreaScale.Any, SourceScale = AreaScale.Stock)]
    public class PivotMiddlePoints : PivotPoints
    {
        public PivotMiddlePoints() : base(true)
        {
        }
    }
}
