using System.Diagnostics;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal class ResultSeries : Series
    {
        /// <summary>
        /// Encapsulates the referring series.
        /// </summary>
        public readonly SeriesReference SeriesRef;

        internal ResultSeries(SeriesReference series)
        {
            SeriesRef = series;
        }

        public StockArray Stock
        {
            [DebuggerStepThrough]
            get { return new StockArray(SeriesRef); }
        }

        /// <summary>
        /// Gets the full name of the series with the subseries identifier.
        /// </summary>
        public override string Text
        {
            [DebuggerStepThrough]
            get { return SeriesRef.ToString(); }
        }

        /// <summary>
        /// Gets or sets Series value of the specified bar index.
        /// </summary>
        public override double this[int bar, SeriesOrder seriesOrder]
        {
            [DebuggerStepThrough]
            get
            {
                if (SeriesRef.DataSeries.CountY == 1)
                    return SeriesRef.DataSeries[bar, seriesOrder];

                int index = ToDirectIndex(bar, seriesOrder);

                return (index <= -1 || index >= SeriesRef.DataSeries.Count) ? double.NaN : SeriesRef.DataSeries[index][SeriesRef.YIndex];
            }
            [DebuggerStepThrough]
            set
            {
                if (SeriesRef.DataSeries.CountY == 1)
                {
                    SeriesRef.DataSeries[bar, seriesOrder] = value;
                    return;
                }

                int index = ToDirectIndex(bar, seriesOrder);
                if (index > -1 && index < SeriesRef.DataSeries.Count)
                    SeriesRef.DataSeries[index][SeriesRef.YIndex] = value;
            }
        }

        /// <summary>
        /// Gets the number of bars in the series. 
        /// </summary>
        public override int Length
        {
            [DebuggerStepThrough]
            get { return SeriesRef.DataSeries.Length; }
        }


        /// <summary>
        /// Gets identifier class that provides a number of options to adjust the visual rendering of the chart points (bars). 
        /// PointStyles represents a collection of DataPointStyle classes.
        /// </summary>
        public override PointStyles PointStyles
        {
            [DebuggerStepThrough]
            get { return SeriesRef.DataSeries.PointStyles; }
        }

        /// <summary>
        /// Gets an array of timestamps associated with all bars of the data series. 
        /// </summary>
        public override ITimeArr Timestamps
        {
            [DebuggerStepThrough]
            get { return SeriesRef.DataSeries.Timestamps; }
        }
    }
}
