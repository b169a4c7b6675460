/*
 * Exposes the per-bar styles of the data series behind a SeriesReference. The constructor passes
 * this object to PointStyles as its lookup source, so PointStyles lookups come back to this
 * indexer with direct order.
 */
using System.Diagnostics;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal class InputSeries : ResultSeries, IPointStyles
    {
        protected internal InputSeries(SeriesReference seriesRef)
            : base(seriesRef)
        {
            PointStyles = new PointStyles(seriesRef.DataSeries, this);
        }

        public override PointStyles PointStyles
        {
            [DebuggerStepThrough]
            get;
        }

        /// <summary>
        /// Retrieves the specified point style of the data series.
        /// </summary>
        public DataPointStyle this[int bar, SeriesOrder seriesOrder]
        {
            [DebuggerStepThrough]
            get
            {
                // The referenced data series is indexed by direct position, so the bar is
                // converted first according to seriesOrder.
                bar = ToDirectIndex(bar, seriesOrder);

                return SeriesRef.DataSeries[bar].Style;
            }
        }
    }
}
