/*
 * Immutable price bar holding open, high, low, close and settle prices, tick and volume counts
 * with their up and down parts, and opening and closing timestamps. The constructor stores the
 * values as given, without checking that high is at least low or that up and down volume add up to
 * volume.
 */
using System;


namespace BRIRETO.Api.Subscriptions.Bars
{
    public sealed class Bar
    {
        public Bar(double open, double high, double low, double close, double settle, int ticks, uint upTicks, uint downTicks, UInt64 volume, UInt64 upVolume, UInt64 downVolume, DateTime openTimestamp, DateTime closeTimestamp)
        {
            Close = close;
            CloseTimestamp = closeTimestamp;
            DownTicks = downTicks;
            DownVolume = downVolume;
            High = high;
            Low = low;
            Open = open;
            Ticks = ticks;
            OpenTimestamp = openTimestamp;
            UpTicks = upTicks;
            UpVolume = upVolume;
            Volume = volume;
            Settle = settle;
        }

        
        public double Open { get; }

        
        public double High { get; }

        
        public double Low { get; }

        
        public double Close { get; }

        
        public double Settle { get; }

        
        public int Ticks { get; }

        
        public UInt32 UpTicks { get; }

        
        public UInt32 DownTicks { get; }
        
        
        public UInt64 Volume { get; }

        
        public UInt64 UpVolume { get; }

        
        public UInt64 DownVolume { get; }

        
        public DateTime OpenTimestamp { get; }

        
        public DateTime CloseTimestamp { get; }

        
        public override string ToString()
        {
            // Timestamps use the round-trip o format. The remaining fields are tab-separated open,
            // high, low, close, volume and ticks. Settle and the up/down splits are left out.
            string pattern = "{0:o}-{1:o}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}";
            
            // Both timestamps pass through ToLocalTime first, so the same bar prints differently
            // on machines in different time zones.
            return string.Format(pattern, OpenTimestamp.ToLocalTime(), CloseTimestamp.ToLocalTime(), Open, High, Low, Close, Volume, Ticks);
        }
    }
}
