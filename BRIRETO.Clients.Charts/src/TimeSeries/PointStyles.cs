using System.Drawing;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    /// <summary>
    /// Represents collection of DataPointStyle classes. 
    /// DataPointStyle decribes the rendering (Color, Width) of the chart points (bars).
    /// </summary>
    public class PointStyles : IPointStyles
    {
        private readonly Series _series;
        private readonly IPointStyles _aggregated;

        /// <summary>
        /// Initializes a new instance of the PointStyles class.
        /// </summary>
        public PointStyles(Series series, IPointStyles aggregated)
        {
            _series = series;
            _aggregated = aggregated;
        }

        /// <summary>
        /// Initializes a new instance of the PointStyles class.
        /// </summary>
        public PointStyles(Series series)
            : this(series, series as IPointStyles)
        {

        }

        /// <summary>
        /// Gets DataPointStyle at the specified index in the storage.
        /// </summary>
        public DataPointStyle this[int Bar, SeriesOrder SeriesOrder]
        {
            get { return _aggregated[_series.ToDirectIndex(Bar, SeriesOrder), SeriesOrder.Direct]; }
        }

        /// <summary>
        /// Gets the current DataPointStyle in the storage.
        /// </summary>
        public DataPointStyle Value
        {
            get { return this[0, SeriesOrder.Back]; }
        }


        /// <summary>
        /// Gets or sets the color of the drawing line.
        /// </summary>
        public Color Color
        {
            get { return Value.Color; }
            set { Value.Color = value; }
        }

        /// <summary>
        /// Gets or sets the width value in pixels of the bar's drawing.
        /// </summary>
        public int Width
        {
            get { return Value.Width; }
            set { Value.Width = value; }
        }
    }
}
