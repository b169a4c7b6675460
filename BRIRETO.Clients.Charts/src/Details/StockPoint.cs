using System;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Details
{
    /// <summary>
    /// A price bar of a stock series: high, low, open and close (the four drawn values, in that
    /// subseries order), volume and tick counts, and its open and close time.
    /// </summary>
    public class StockPoint : DataPoint
    {
        /// <summary>Subseries of a bar, numbered as the series' YValueNames.</summary>
        public enum Subseries
        {
            High,
            Low,
            Open,
            Close,
            Volume,
            Ticks,
            UpVolume,
            DownVolume,
            UpTicks,
            DownTicks
        }

        private static readonly string[] Names = { "High", "Low", "Open", "Close", "Volume", "Tick", "UpVolume", "DownVolume", "UpTick", "DownTick" };

        private readonly DateTime _timestamp;

        public double High;
        public double Low;
        public double Open;
        public double Close;
        public double Volume;
        public double UpVolume;
        public double DownVolume;
        public double Ticks;
        public double UpTicks;
        public double DownTicks;

        public DateTime CloseTimestamp { get; private set; }

        protected internal StockPoint(DataSeries ds, IndexPoint x, int localX)
            : base(ds, x, localX)
        {
            _timestamp = x?.RawTimestamp ?? DateTime.MinValue;
            CloseTimestamp = _timestamp;
        }

        protected internal StockPoint(DataSeries ds, DateTime timestamp, DateTime closeTimestamp, int localX)
            : base(ds, null, localX)
        {
            _timestamp = timestamp;
            CloseTimestamp = closeTimestamp;
        }

        public override DateTime Timestamp => _timestamp;

        /// <summary>Index of a subseries by its name (case-insensitive, "Tick" or "Ticks"...), -1 when unknown.</summary>
        public static int IndexOf(string name)
        {
            if (string.IsNullOrEmpty(name))
                return -1;
            for (int i = 0; i < Names.Length; i++)
                if (string.Equals(Names[i], name, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(((Subseries)i).ToString(), name, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        public override double this[int subseries]
        {
            get
            {
                switch ((Subseries)subseries)
                {
                    case Subseries.High: return High;
                    case Subseries.Low: return Low;
                    case Subseries.Open: return Open;
                    case Subseries.Close: return Close;
                    case Subseries.Volume: return Volume;
                    case Subseries.Ticks: return Ticks;
                    case Subseries.UpVolume: return UpVolume;
                    case Subseries.DownVolume: return DownVolume;
                    case Subseries.UpTicks: return UpTicks;
                    case Subseries.DownTicks: return DownTicks;
                    default: return double.NaN;
                }
            }
            set
            {
                switch ((Subseries)subseries)
                {
                    case Subseries.High: High = value; break;
                    case Subseries.Low: Low = value; break;
                    case Subseries.Open: Open = value; break;
                    case Subseries.Close: Close = value; Y = value; break;
                    case Subseries.Volume: Volume = value; break;
                    case Subseries.Ticks: Ticks = value; break;
                    case Subseries.UpVolume: UpVolume = value; break;
                    case Subseries.DownVolume: DownVolume = value; break;
                    case Subseries.UpTicks: UpTicks = value; break;
                    case Subseries.DownTicks: DownTicks = value; break;
                }
            }
        }

        /// <summary>
        /// Takes the prices and counters of a bar of the same open time; false (nothing taken) for
        /// another bar or when nothing changes.
        /// </summary>
        public bool Update(Bar bar)
        {
            if (bar == null || bar.Time != _timestamp)
                return false;
            if (!Empty && High == bar.High && Low == bar.Low && Open == bar.Open && Close == bar.Close &&
                Volume == bar.Volume && Ticks == bar.Ticks && CloseTimestamp == bar.CloseTimestamp)
                return false;
            High = bar.High;
            Low = bar.Low;
            Open = bar.Open;
            Close = bar.Close;
            Y = bar.Close;
            Volume = bar.Volume;
            UpVolume = bar.UpVolume;
            DownVolume = bar.DownVolume;
            Ticks = bar.Ticks;
            UpTicks = bar.UpTicks;
            DownTicks = bar.DownTicks;
            CloseTimestamp = bar.CloseTimestamp;
            Empty = false;
            return true;
        }
    }
}
