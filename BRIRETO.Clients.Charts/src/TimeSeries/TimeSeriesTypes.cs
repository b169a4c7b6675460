using System;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    /// <summary>
    /// How a bar index is read: Direct counts from the first bar, Back from the newest one.
    /// </summary>
    public enum SeriesOrder
    {
        Direct = 0,
        Back = 1
    }

    /// <summary>The data of a time series changed (points added, the last one updated or all replaced).</summary>
    public delegate void TimeSeriesDataEvent(TimeSeriesBase timeSeries, DataChangedMode mode);

    /// <summary>A bar of a stock series was placed on another index of the chart's time axis.</summary>
    internal delegate void IndexPointChangedEvent(StockPoint point);

    /// <summary>What a volume series counts: traded volume or ticks.</summary>
    public enum VolumeSeriesType
    {
        Volume,
        Ticks
    }

    /// <summary>Which part of a bar's volume a volume series shows.</summary>
    public enum VolumeSeriesDirection
    {
        All,
        Up,
        Down
    }

    /// <summary>
    /// Timestamps of a series, by bars-ago index.
    /// </summary>
    public interface ITimeArr
    {
        DateTime this[int Bar] { get; }
    }

    /// <summary>
    /// Drawing style (color, width) of each bar of a series.
    /// </summary>
    public interface IPointStyles
    {
        DataPointStyle this[int Bar, SeriesOrder SeriesOrder] { get; }
    }

    /// <summary>
    /// A series made of subseries (e.g. open, high, low and close), read by index or by name.
    /// </summary>
    public interface ISeriesArray
    {
        Series this[int Subseries] { get; }
        Series this[string subseries] { get; }
        double this[int BarDirectIndex, int SubseriesIndex] { get; set; }
        ITimeArr Timestamps { get; }
        int IndexOf(string subseries);
        int SubseriesCount { get; }
    }
}
