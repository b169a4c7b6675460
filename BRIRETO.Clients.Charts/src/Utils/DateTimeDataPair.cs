/*
 * Provides the date/time row of a data readout: it reads the bar at a chart position from a stock
 * series and formats its timestamp, with or without the time of day.
 */
namespace BRIRETO.Clients.Charts.Utils
{
    using BRIRETO.Clients.Charts.Details;
    using BRIRETO.WinForms.Classes;
    using System.Drawing;

    internal class DateTimeDataPair : NamedDataPair
    {
        private readonly StockDataSeries _dataSeries;
        private readonly double _position;
        private readonly bool _showTime;

        public DateTimeDataPair(StockDataSeries dataSeries, double position, bool showTime, Color color)
        {
            _dataSeries = dataSeries;
            _position = position;
            _showTime = showTime;
            Color = color;
        }

        #region NamedDataPair
        public override string Name => Resources.Localize("Date/Time");

        public override Color Color { get; }

        public override string Formatted
        {
            get
            {
                // Positions outside the series give an empty string rather than an exception.
                if (Index >= 0 && Index < _dataSeries.Count)
                {
                    const string MM_dd = "MMM dd";
                    // "MMM" and the "/" separator follow the current culture.
                    var format = _showTime ? "HH:mm MM/dd" : MM_dd;
                    return _dataSeries[Index].Timestamp.ToString(format);
                }
                return string.Empty;
            }
        }
        #endregion NamedDataPair

        /// <summary>
        /// The cast truncates toward zero: 3.7 gives 3, and -0.5 gives 0, which passes the range
        /// check.
        /// </summary>
        private int Index => (int)_position;
    }
}
