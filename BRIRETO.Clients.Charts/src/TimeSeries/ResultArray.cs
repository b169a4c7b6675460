using System.Diagnostics;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    /// <summary>
    /// Represents a time array of TimeSeries (indicators).
    /// </summary>
    public class ResultArray : ISeriesArray
    {
        private readonly Indicator _timeSeries;
        private readonly int _subseriesOffset;

        /// <summary>
        /// Initializes a new instance of the ResultArray class with the specified indicator and subseries offset.
        /// Used by MultiSeries.
        /// </summary>
        public ResultArray(Indicator indicator, int subseriesOffset)
            : this(indicator)
        {
            _subseriesOffset = subseriesOffset;
        }

        /// <summary>
        /// Initializes a new instance of the ResultArray class with the specified indicator.
        /// </summary>
        public ResultArray(Indicator indicator)
        {
            _timeSeries = indicator;
        }

        /// <summary>
        /// Retrieves the number of subseries in this ResultTimeSeries.
        /// </summary>
        public int SubseriesCount
        {
            get
            {
                if (_timeSeries.SubSeries.Count <= 0)
                    return 0;
                return (_timeSeries.SubSeries.Count > 1 ? _timeSeries.SubSeries.Count : _timeSeries.MainSeries.CountY) - _subseriesOffset;
            }
        }

        /// <summary>
        /// Returns the index of a subseries specified by name.
        /// </summary>
        public int IndexOf(string subseries)
        {
            SeriesReference ss = _timeSeries.GetReference(subseries);

            if (ss == null)
                return -1;

            return ss.TimeSeries.SubSeries.IndexOf(ss.DataSeries) + ss.YIndex;
        }

        /// <summary>
        /// Gets or sets a time series value at specified subseries and time indexes. Time index is direct.
        /// </summary>
        [DebuggerHidden]
        public double this[int BarDirectIndex, int SubseriesIndex]
        {
            get { return this[SubseriesIndex][BarDirectIndex, SeriesOrder.Direct]; }
            set { this[SubseriesIndex][BarDirectIndex, SeriesOrder.Direct] = value; }
        }

        /// <summary>
        /// Returns the specified subseries of the time series.
        /// </summary>
        [DebuggerHidden]
        public Series this[int Index]
        {
            get
            {
                if (_timeSeries.MainSeries.CountY == 1)
                    return _timeSeries.SubSeries[Index + _subseriesOffset];

                if (_timeSeries.MainSeries.CountY >= Index + 1)
                    return new ResultSeries(new SeriesReference(_timeSeries.MainSeries, Index + _subseriesOffset));

                return _timeSeries.SubSeries[Index - _timeSeries.MainSeries.CountY + 1 + _subseriesOffset];
            }
        }

        /// <summary>
        /// Returns the specified subseries of the time series.
        /// </summary>
        [DebuggerHidden]
        public Series this[string Name]
        {
            get { return this[IndexOf(Name)]; }
        }

        /// <summary>
        /// Returns timestamps array.
        /// </summary>
        public ITimeArr Timestamps
        {
            [DebuggerStepThrough]
            get { return _timeSeries.MainSeries.Timestamps; }
        }
    }
}
