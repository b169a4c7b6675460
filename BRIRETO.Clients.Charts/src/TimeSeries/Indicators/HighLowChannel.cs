/*
 * Draws each session's high and low as flat dashed step lines. Recalculate backs up from arg.Start
 * to the bar before the start bar's session, then walks forward accumulating high and low per
 * session under SessionTime. Whenever the session changes, Calculate writes the finished session's
 * extremes over its bars and blanks those outside DrawingTime. A GetTimestamp result of
 * DateTime.MinValue stops the pass.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Daily High/Low", "HL", IndicatorCategories.Channels, AreaScale.Any, SourceScale = AreaScale.Stock)]
    public class HighLowChannel : Indicator
    {
        #region Variables: Internal

        SessionTime _DrawingTime = new SessionTime(SessionTimeType.ContractSetup);

        SessionTime _SessionTime = new SessionTime(SessionTimeType.ContractSetup);

        #endregion

        #region Constructor
        public HighLowChannel() { }
        #endregion

        #region Getting indicator series

        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                var res = new DataSeries[]
                {
                    new DataSeries(this, "DailyHigh", Color.Blue),
                    new DataSeries(this, "DailyLow", Color.Blue)
                };

                foreach (var ses in res)
                {
                    ses.Style.ChartType = SeriesChartType.StepLine;
                    ses.Style.Style = DashStyle.Dash;
                }

                return res;
            }
        }
        #endregion

        #region Indicator properties
        [XmlSerializable]
        public SessionTime SessionTime
        {
            get { return _SessionTime; }
            set
            {
                // Compared by reference, so changing a SessionTime instance in place and assigning
                // it back raises no change notification.
                if (!ReferenceEquals(_SessionTime, value))
                {
                    _SessionTime = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        [XmlSerializable]
        public SessionTime DrawingTime
        {
            get { return _DrawingTime; }
            set
            {
                if (!ReferenceEquals(_DrawingTime, value))
                {
                    _DrawingTime = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        /// <summary>
        /// Hides the base Color to keep it out of the property grid while still serializing it.
        /// </summary>
        [Browsable(false),
         XmlSerializable]
        public new Color Color
        {
            get { return base.Color; }
            set { base.Color = value; }
        }

        [Browsable(false)]
        public SeriesChartType ChartType
        {
            get { return MainSeries.Style.ChartType; }
            set { MainSeries.Style.ChartType = value; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns DateTime.MinValue when the main series, the point or its X index is missing;
        /// callers treat that as no data and stop.
        /// </summary>
        private DateTime GetTimestamp(int DirectIndex)
        {
            var series = MainSeries;
            if (series != null)
            {
                var dp = series[DirectIndex];
                if (dp != null && dp.IndexX != null)
                    return dp.IndexX.Timestamp;
            }

            return DateTime.MinValue; // blank mode
        }

        #endregion

        #region IIndicator Members

        public override void Recalculate(RecalculateArg arg)
        {
            // Both time filters need the source's contract info and the profile's time zone before
            // any session test.
            SessionTime.ContractInfo = SourceSeriesRef.TimeSeries.ContractInfo;
            DrawingTime.ContractInfo = SessionTime.ContractInfo; // same value

            // apply profile
            if (Profile != null)
            {
                SessionTime.ApplyTimeZone = new ApplyTimeZone(Profile.ApplyTimeZone);
                DrawingTime.ApplyTimeZone = new ApplyTimeZone(Profile.ApplyTimeZone);
            }

            int first = arg.Start;
            DateTime tstamp = GetTimestamp(first);
            if (tstamp == DateTime.MinValue) return;

            while (first >= 0 && SessionTime.IsSameSession(GetTimestamp(first), tstamp)) first--;
            // The loop above stops on the last bar of the previous session; if the start bar's
            // session reaches back to bar 0, it falls to -1 and is clamped here.
            if (first < 0) first = 0;

            double high = 0;
            double low = 0;

            // These seeds come from that earlier bar but are replaced at the first session change,
            // where calcedBar is still -1, so nothing is written for that earlier bar.
            high = arg.High[first, SeriesOrder.Direct];
            low = arg.Low[first, SeriesOrder.Direct];

            if (!DrawingTime.Inside(tstamp))
            {
                high = double.NaN;
                low = double.NaN;
            }

            // First bar of the session being accumulated; it stays -1 until a session boundary is
            // seen, so a session beginning at bar 0 gets no values in this pass.
            int calcedBar = -1;

            DateTime TimeStamp1 = GetTimestamp(first);

            for (int i = first; i < arg.End; i++)
            {
                DateTime dt = GetTimestamp(i);

                if (dt == DateTime.MinValue) return; // blank mode

                if (!SessionTime.IsSameSession(TimeStamp1, dt))
                {
                    // Writes the finished session over bars calcedBar to i-1, then starts the next
                    // session from bar i.
                    Calculate(arg, calcedBar, i, high, low);

                    high = arg.High[i, SeriesOrder.Direct];
                    low = arg.Low[i, SeriesOrder.Direct];
                    TimeStamp1 = dt;
                    calcedBar = i;
                }
                else if (SessionTime.Inside(dt)) // determine correct extremums for Vix type drawing time
                {
                    high = Math.Max(high, arg.High[i, SeriesOrder.Direct]);
                    low = Math.Min(low, arg.Low[i, SeriesOrder.Direct]);
                }
            }

            // Flushes the last, possibly still open, session up to arg.End.
            Calculate(arg, calcedBar, arg.End, high, low);
        }

        /// <summary>
        /// Writes high to column 0 and low to column 1, in the DailyHigh/DailyLow order of
        /// DefaultSubseries. Bars outside DrawingTime get NaN, so no line is drawn there. A
        /// negative firstBar writes nothing.
        /// </summary>
        private void Calculate(RecalculateArg arg, int firstBar, int endBar, double high, double low)
        {
            if (firstBar < 0) return;

            for (int j = firstBar; j < endBar; j++)
            {
                DateTime dt = GetTimestamp(j);

                if (DrawingTime.Inside(dt))
                {
                    arg.RArray[j, 0] = high;
                    arg.RArray[j, 1] = low;
                }
                else
                {
                    arg.RArray[j, 0] = double.NaN;
                    arg.RArray[j, 1] = double.NaN;
                }
            }
        }

        #endregion
    }
}
