/*
 * Holds one histogram snapshot: a timestamp, a sorted price-to-volume map, and total, maximum and
 * weighted-average values that the creator supplies rather than this class computing them.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Subscriptions.Histograms;

namespace BRIRETO.Api.Impl.Subscriptions.Histograms
{
    internal class Histogram : IHistogram
    {
        internal DateTime Timestamp { get; }
        public int Count => Levels.Count;
        public int TotalVolume { get; }
        public double WeighedAverage { get; }
        public int MaxVolume { get; }
        internal FloatComparer Comparer { get; }
        internal SortedList<float, int> Levels { get; }

        public Histogram(DateTime timestamp, SortedList<float, int> levels, FloatComparer comparer, int totalVolume, double weighedAverage, int maxVolume)
        {
            Levels = levels;
            Comparer = comparer;
            Timestamp = timestamp;
            TotalVolume = totalVolume;
            WeighedAverage = weighedAverage;
            MaxVolume = maxVolume;
        }

        public float GetPriceAt(int index)
        {
            // The Keys and Values of a SortedList share indexes, so GetPriceAt(i) and
            // GetVolumeAt(i) describe the same level; an index outside 0..Count-1 throws
            // ArgumentOutOfRangeException.
            return Levels.Keys[index];
        }

        public int GetVolumeAt(int index)
        {
            return Levels.Values[index];
        }

        public int GetVolumeAtPrice(float price)
        {
            // A price absent from Levels yields 0 rather than an exception, and the lookup uses
            // whatever comparer Levels was built with.
            return Levels.ContainsKey(price) ? Levels[price] : 0;
        }

        internal class FloatComparer : IComparer<float>
        {
            readonly double _delta;

            internal FloatComparer(double delta)
            {
                _delta = delta;
            }

            int IComparer<float>.Compare(float x, float y)
            {
                // Prices closer than delta compare equal. For example, with delta 0.001, 1.0005
                // and 1.0 give 0, while 1.002 and 1.0 give 1.
                return Math.Abs(x - y) < _delta ? 0 : Math.Sign(x - y);
            }
        }
    }
}
