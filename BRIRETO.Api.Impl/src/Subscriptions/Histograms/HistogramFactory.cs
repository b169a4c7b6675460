using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using LanguageExt;

namespace BRIRETO.Api.Impl.Subscriptions.Histograms
{
    /// <summary>Builds histograms: from server updates (volume per price level) and shifted copies for continuous contracts.</summary>
    internal static class HistogramFactory
    {
        /// <summary>Levels of the message set the volume at their price (a zero size removes the level); other levels of the current histogram stay.</summary>
        public static Histogram Update(Option<Histogram> current, HistogramMsg msg, double tickPrecision)
        {
            var comparer = current.Map(h => h.Comparer).IfNone(() => new Histogram.FloatComparer(tickPrecision));
            var levels = new SortedList<float, int>(comparer);
            current.IfSome(h => { foreach (var level in h.Levels) levels[level.Key] = level.Value; });
            foreach (var level in msg.Levels)
            {
                if (level.Size == 0)
                    levels.Remove(level.Price);
                else
                    levels[level.Price] = (int) level.Size;
            }

            var timestamp = msg.Timestamp != DateTime.MinValue ? msg.Timestamp : current.Map(h => h.Timestamp).IfNone(DateTime.MinValue);
            return Create(timestamp, levels);
        }

        /// <summary>A copy with every price moved by <paramref name="offset"/>.</summary>
        public static Histogram Create(Histogram histogram, float offset)
        {
            var levels = new SortedList<float, int>(histogram.Comparer);
            foreach (var level in histogram.Levels)
                levels[level.Key + offset] = level.Value;
            return Create(histogram.Timestamp, levels);
        }

        private static Histogram Create(DateTime timestamp, SortedList<float, int> levels)
        {
            var total = levels.Values.Sum();
            var weighedAverage = total == 0 ? 0 : levels.Sum(l => (double) l.Key * l.Value) / total;
            var max = levels.Count == 0 ? 0 : levels.Values.Max();
            return new Histogram(timestamp, levels, (Histogram.FloatComparer) levels.Comparer, total, weighedAverage, max);
        }
    }
}
