using System;
using System.Collections.Generic;
using System.Drawing;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    /// <summary>
    /// Provides access to the subseries of a multi-subseries series, e.g. OHLC, volume and ticks.
    /// Each subseries is created on first access and kept in a cache.
    /// </summary>
    public class StockArray : ISeriesArray
    {
        /// <summary>
        /// Index of the <see cref="Open"/>
        /// </summary>
        public const int OpenIndex = 2;

        /// <summary>
        /// Index of the <see cref="High"/>
        /// </summary>
        public const int HighIndex = 0;

        /// <summary>
        /// Index of the <see cref="Low"/>
        /// </summary>
        public const int LowIndex = 1;

        /// <summary>
        /// Index of the <see cref="Close"/>
        /// </summary>
        public const int CloseIndex = 3;

        /// <summary>
        /// Index of the <see cref="Volume"/>
        /// </summary>
        public const int VolumeIndex = 4;

        internal readonly LazyCache<Series> Cache;
        private readonly SeriesReference _seriesReference;



        /// <summary>
        /// Base constructor of a <see cref="StockArray"/>, with given data series to encapsulate.
        /// </summary>
        /// <param name="seriesRef">The data series.</param>
        public StockArray(SeriesReference seriesRef)
        {
            Cache = new LazyCache<Series>(GetStockSubseries);
            _seriesReference = Rewind(seriesRef);
        }


        /// <summary>
        /// <see cref="Series"/> holding the open values of <see cref="StockDataSeries"/>.
        /// </summary>
        public Series Open
        {
            get => Cache[OpenIndex];
            protected set => Cache[OpenIndex] = value;
        }

        /// <summary>
        /// <see cref="Series"/> holding the high values of <see cref="StockDataSeries"/>.
        /// </summary>
        public Series High
        {
            get => Cache[HighIndex];
            protected set => Cache[HighIndex] = value;
        }

        /// <summary>
        /// <see cref="Series"/> holding the low values of <see cref="StockDataSeries"/>.
        /// </summary>
        public Series Low
        {
            get => Cache[LowIndex];
            protected set => Cache[LowIndex] = value;
        }

        /// <summary>
        /// <see cref="Series"/> holding the close values of <see cref="StockDataSeries"/>.
        /// </summary>
        public Series Close
        {
            get => Cache[CloseIndex];
            protected set => Cache[CloseIndex] = value;
        }

        /// <summary>
        /// <see cref="Series"/> holding the volume values of <see cref="StockDataSeries"/>.
        /// </summary>
        public Series Volume
        {
            get => Cache[(int)StockPoint.Subseries.Volume];
            protected set => Cache[(int)StockPoint.Subseries.Volume] = value;
        }

        /// <summary>
        /// <see cref="Series"/> holding the bullish volume in a candle.
        /// </summary>
        public Series UpVolume
        {
            get => Cache[(int)StockPoint.Subseries.UpVolume];
            protected set => Cache[(int)StockPoint.Subseries.UpVolume] = value;
        }

        /// <summary>
        /// <see cref="Series"/> holding the bearish volume in a candle.
        /// </summary>
        public Series DownVolume
        {
            get => Cache[(int)StockPoint.Subseries.DownVolume];
            protected set => Cache[(int)StockPoint.Subseries.DownVolume] = value;
        }

        /// <summary>
        /// <see cref="Series"/> holding the number of ticks in a candle, depending on <see cref="Timeframe"/> of a stockDataSeries.
        /// </summary>
        public Series Ticks
        {
            get => Cache[(int)StockPoint.Subseries.Ticks];
            protected set => Cache[(int)StockPoint.Subseries.Ticks] = value;
        }

        /// <summary>
        /// <see cref="Series"/> holding the number of up ticks in a candle.
        /// </summary>
        public Series UpTicks
        {
            get => Cache[(int)StockPoint.Subseries.UpTicks];
            protected set => Cache[(int)StockPoint.Subseries.UpTicks] = value;
        }

        /// <summary>
        /// <see cref="Series"/> holding the number of down ticks in a candle.
        /// </summary>
        public Series DownTicks
        {
            get => Cache[(int)StockPoint.Subseries.DownTicks];
            protected set => Cache[(int)StockPoint.Subseries.DownTicks] = value;
        }

        /// <summary>
        /// Gets the data series.
        /// </summary>
        public SeriesReference SeriesRef
        {
            get => _seriesReference;
        }

        private static SeriesReference Rewind(SeriesReference seriesRef)
        {
            TimeSeriesBase ts = Rewind(seriesRef.TimeSeries);
            return ts != null ? new SeriesReference(ts.MainSeries) : new SeriesReference(seriesRef.DataSeries);
        }

        private static TimeSeriesBase Rewind(TimeSeriesBase ts)
        {
            while (ts is Indicator indicator)
            {
                ts = indicator.Source ?? indicator.MasterSeries;
            }

            return ts;
        }

        /// <summary>
        /// Gets a series at given index.
        /// </summary>
        /// <remarks>
        /// You should use named access for multi-subseries series.
        /// </remarks>
        /// <param name="indx">Index of a subseries.</param>
        /// <returns>Subseries at given index</returns>
        protected virtual Series GetStockSubseries(int indx)
        {
            return new InputSeries(new SeriesReference(_seriesReference.DataSeries, indx));
        }

        /// <summary>
        /// Gets a series at given index.
        /// </summary>
        /// <param name="Subseries">Index of a subseries.</param>
        /// <returns>Subseries at given index</returns>
        public Series this[int Subseries]
        {
            get
            {
                if (Subseries >= SubseriesCount)
                {
                    return null;
                }

                return Cache[Subseries];
            }
        }

        /// <inheritdoc />
        public int SubseriesCount
        {
            get => (int)StockPoint.Subseries.DownTicks + 1;
        }

        /// <summary>
        /// Gets a series by name. Possible names are defined in <see cref="StockPoint"/>.
        /// </summary>
        /// <param name="subseries"></param>
        public Series this[string subseries]
        {
            get => this[IndexOf(subseries)];
        }

        /// <summary>
        /// Gets a value of a subseries by index.
        /// </summary>
        /// <param name="BarDirectIndex">The index of a bar.</param>
        /// <param name="Subseries">Subseries index.</param>
        public double this[int BarDirectIndex, int Subseries]
        {
            get => this[Subseries][BarDirectIndex, SeriesOrder.Direct];
            set => this[Subseries][BarDirectIndex, SeriesOrder.Direct] = value;
        }

        /// <summary>
        /// Timestamps of the bars.
        /// </summary>
        public ITimeArr Timestamps
        {
            get => Close.Timestamps;
        }

        /// <inheritdoc />
        /// <remarks>
        /// Possible subseries names are defined in <see cref="StockPoint"/>.
        /// </remarks>
        public int IndexOf(string subseries) => StockPoint.IndexOf(subseries);

        /// <inheritdoc />
        public PointStyles DataPointStyle
        {
            get => Close.PointStyles;
        }

        internal void SetColor(int Index, Color color)
        {
            DataPointStyle[Index, SeriesOrder.Direct].Color = color;
        }

        #region Cache support

        internal class LazyCache<T>
        {
            private readonly Func<int, T> _getter;
            private readonly List<T> _items = new();
            public LazyCache(Func<int, T> getter)
            {
                _getter = getter;
            }

            private void Ensure(int indx)
            {
                while (_items.Count <= indx)
                {
                    _items.Add(default);
                }
            }

            public T this[int indx]
            {
                get
                {
                    Ensure(indx);
                    if (_items[indx] == null)
                    {
                        _items[indx] = _getter.Invoke(indx);
                    }

                    return _items[indx];
                }
                set
                {
                    Ensure(indx);
                    _items[indx] = value;
                }
            }
        }

        #endregion
    }
}
