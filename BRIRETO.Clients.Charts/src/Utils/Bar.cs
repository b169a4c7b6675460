/*
 * A chart price bar: the Timed base holds its start time, and this class adds OHLC prices, tick
 * and volume counters split into up and down parts, and a close time. A bar is built either from
 * one trade price or from a bar delivered by the API. Assign copies the data into an existing bar,
 * and IsEqual tells whether such a copy would change anything.
 */
using System;
using System.Reflection;
using BRIRETO.Api.Subscriptions.Bars;

namespace BRIRETO.Clients.Charts.Utils
{
    public class Bar : Timed, IAssignable<Bar>
    {
        #region Variables

        /// <summary>
        /// Computed once by reflection and cached for the whole process, with _upDownFieldsChecked
        /// as the guard.
        /// </summary>
        private static bool _upDownFieldsSupported;

        private static bool _upDownFieldsChecked;

        private const double InvalidPrice = 100000d;

        public int Ticks;
        public uint UpTicks;
        public uint DownTicks;
        public ulong Volume;
        public ulong UpVolume;
        public ulong DownVolume;

        #endregion

        /// <summary>
        /// A bar built with the parameterless constructor keeps MaxValue as its close time until
        /// Assign sets it.
        /// </summary>
        public DateTime CloseTimestamp { get; set; } = DateTime.MaxValue;

        #region Constructors

        public Bar()
        {
        }

        /// <summary>
        /// All four prices start at the single price, and all volume and ticks count as up. For
        /// example, Bar(t, 101.5, 10, 3) gives O=H=L=C=101.5, Volume=UpVolume=10, DownVolume=0 and
        /// Ticks=UpTicks=3.
        /// </summary>
        public Bar(DateTime time, double price, ulong volume, int ticks)
            : base(time)
        {
            double low;
            Low = low = Close = price;
            double high;
            High = high = low;
            Open = high;
            Volume = volume;
            UpVolume = volume;
            Ticks = ticks;
            UpTicks = (uint) ticks;
            CloseTimestamp = time;
        }

        public Bar(BRIRETO.Api.Subscriptions.Bars.Bar bar) : base(bar.OpenTimestamp)
        {
            Close = bar.Close;
            High = bar.High;
            Low = bar.Low;
            Open = bar.Open;

            Ticks = bar.Ticks;
            Volume = bar.Volume;
            // A MinValue close timestamp means the API bar has none yet, so the open timestamp is
            // used in its place.
            if (bar.CloseTimestamp == DateTime.MinValue)
            {
                CloseTimestamp = bar.OpenTimestamp;
            }
            else
            {
                CloseTimestamp = bar.CloseTimestamp;
            }

            if (UpDownFieldsSupported)
            {
                UpTicks = bar.UpTicks;
                DownTicks = bar.DownTicks;
                UpVolume = bar.UpVolume;
                DownVolume = bar.DownVolume;
            }
            else
            {
                UpTicks = (uint)bar.Ticks;
                UpVolume = Volume;
            }

        }

        #endregion

        #region Properties

        public bool IsValid
        {
            get { return true; }
        }

        public double Close { get; set; }

        public double High { get; set; }

        public double Low { get; set; }

        public double Open { get; set; }

        private static bool UpDownFieldsSupported
        {
            get
            {
                if (!_upDownFieldsChecked)
                {
                    _upDownFieldsChecked = true;
                    _upDownFieldsSupported = (typeof(BRIRETO.Api.Subscriptions.Bars.Bar).GetMember("UpTicks").Length > 0);
                }
                return _upDownFieldsSupported;
            }
        }
        #endregion

        /// <summary>
        /// Tests a half-open window [Time, Time+Minutes). For a 10:00 bar and 5 minutes, 10:04:59
        /// is owned and 10:05 is not.
        /// </summary>
        public bool Owns(int Minutes, DateTime Time)
        {
            var start = this.Time;
            var stop = start.AddMinutes(Minutes);
            return start <= Time && Time < stop;
        }

        #region Sorting

        public int CompareTo(Bar other)
        {
            return base.CompareTo(other);
        }
        #endregion

        #region Operations

        /// <summary>
        /// Copies prices, counters and close time but not the start time held by Timed.
        /// </summary>
        public void Assign(Bar bar)
        {
            Close = bar.Close;
            High = bar.High;
            Low = bar.Low;
            Open = bar.Open;

            Volume = bar.Volume;
            UpVolume = bar.UpVolume;
            DownVolume = bar.DownVolume;
            Ticks = bar.Ticks;
            UpTicks = bar.UpTicks;
            DownTicks = bar.DownTicks;
            CloseTimestamp = bar.CloseTimestamp;
        }

        /// <summary>
        /// Prices are compared with GFTools.EqualDouble, and counters and close time must match
        /// exactly. The start time is not compared.
        /// </summary>
        internal bool IsEqual(Bar bar)
        {
            return 
                GFTools.EqualDouble(Close, bar.Close) &&
                GFTools.EqualDouble(High, bar.High) &&
                GFTools.EqualDouble(Low, bar.Low) &&
                GFTools.EqualDouble(Open, bar.Open) &&

                Volume == bar.Volume && 
                UpVolume == bar.UpVolume && 
                DownVolume == bar.DownVolume &&
                Ticks == bar.Ticks &&
                UpTicks == bar.UpTicks &&
                DownTicks == bar.DownTicks &&
                CloseTimestamp == bar.CloseTimestamp;
        }

        #endregion
    }
}
