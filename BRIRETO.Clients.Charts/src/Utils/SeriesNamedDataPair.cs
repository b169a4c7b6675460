/*
 * Gives the name, formatted value and color of one y-value column of a DataSeries at a fixed
 * position. The position is turned into a local index on every read through DataSeries.Find, so
 * the pair follows the series as its points change; a position that cannot be found gives index
 * -1. Data returns NaN for a missing index or an empty point, and Formatted turns that case, or a
 * series without an assigned area, into an empty string.
 */
using System;
using System.Drawing;
using System.Linq;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Utils
{
    internal class SeriesNamedDataPair : NamedDataPair
    {
        private readonly int _yValue;
        private readonly int _position;
        private readonly DataSeries _dataSeries;

        public SeriesNamedDataPair(DataSeries dataSeries, int yValue, int position)
        {
            _dataSeries = dataSeries;
            _yValue = yValue;
            _position = position;
        }

        public TimeSeriesBase TimeSeries => _dataSeries.TimeSeries;

        public override string Name => _dataSeries.YValueNames[_yValue];

        public double Data
        {
            get
            {
                if (0 <= Index && Index < _dataSeries.Count)
                {
                    var p = _dataSeries[Index];
                    if (!p.Empty)
                        return p[_yValue];
                }

                return double.NaN;
            }
        }

        public override string Formatted
        {
            get
            {
                // Formatting goes through the assigned area's Y axis, so the area must be present.
                if (_dataSeries.AssignedArea != null
                    && Index < _dataSeries.Count
                    && Index > -1
                    && !double.IsNaN(Data))
                {
                    // Volume is printed with no decimals; for example, 1234.6 becomes "1235".
                    if (TimeSeries is VolumeSeries)
                        return Data.ToString("f0");
                    return _dataSeries.AssignedArea.AxisY.FormatForDataBox(Data, TimeSeries);
                }
                return string.Empty;
            }
        }

        public override Color Color
        {
            get
            {
                // Returns the style color unless it is transparent. For a history series it then
                // falls back to the bearish candle color, and to the bullish one if that is
                // transparent too. Any other series returns the transparent style color.
                Color res = _dataSeries.Style.Color;
                if (res != Color.Transparent)
                    return res;
                if (!(TimeSeries is HistoryTimeSeries))
                    return res;
                res = (TimeSeries as HistoryTimeSeries).BearishCandle;
                return (res != Color.Transparent) ? res : (TimeSeries as HistoryTimeSeries).BullishCandle;
            }
        }

        /// <summary>
        /// Each read repeats the Find lookup, so Data and Formatted each perform several lookups.
        /// </summary>
        private int Index
        {
            get
            {
                var p = _dataSeries.Find(_position, false);
                return (p == null) ? -1 : p.LocalX;
            }
        }
    }
}
