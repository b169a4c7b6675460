/*
 * Stores a history series' timeframe choice: either follow the chart-wide timeframe, which is the
 * default, or use its own Timeframe. While ChartWide is true, ToString, Equals and GetHashCode
 * ignore Timeframe entirely.
 */
using System.ComponentModel;
using System.Drawing.Design;
using BRIRETO.Clients.Charts.Controls;

namespace BRIRETO.Clients.Charts.Utils
{
    [XmlSerializable, Editor(typeof(HTSTimeframeEditor), typeof(UITypeEditor))]
    public class HistorySeriesTimeframe
    {
        public Timeframe Timeframe;
        public bool ChartWide = true;

        public HistorySeriesTimeframe()
        {
        }

        public HistorySeriesTimeframe(bool ChartWide, Timeframe Timeframe)
        {
            this.ChartWide = ChartWide;
            this.Timeframe = Timeframe;
        }

        public override string ToString()
        {
            if (!ChartWide)
                return Timeframe.ToString();
            return "Chart-wide";
        }

        public override bool Equals(object obj)
        {
            var o = obj as HistorySeriesTimeframe;
            if ((object) o == null)
                return false;
            if (ChartWide != o.ChartWide)
                return false;
            // Two chart-wide instances are equal even when their Timeframe fields differ.
            if (ChartWide)
                return true;
            return Timeframe == o.Timeframe;
        }

        /// <summary>
        /// Every chart-wide value hashes to 0, which keeps hashing consistent with Equals ignoring
        /// Timeframe in that case.
        /// </summary>
        public override int GetHashCode() => ChartWide ? 0 : Timeframe.GetHashCode();

        /// <summary>
        /// MemberwiseClone makes a shallow field-by-field copy.
        /// </summary>
        public HistorySeriesTimeframe DeepClone() => (HistorySeriesTimeframe) MemberwiseClone();
    }
}
