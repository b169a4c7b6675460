using System;
using BRIRETO.Clients.Charts.Details;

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
