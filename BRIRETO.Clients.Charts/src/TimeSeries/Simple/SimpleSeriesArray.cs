/*
 * Presents a single series as a series array with exactly one subseries.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Simple
{
	public class SimpleSeriesArray : ISeriesArray
	{
		private readonly Series _underlyingSeries;

		public SimpleSeriesArray(Series underlyingSeries)
		{
			_underlyingSeries = underlyingSeries;
		}

		public Series this[int Subseries]
		{
			// Only index 0 returns the series; any other index gives null.
			get { return Subseries == 0 ? _underlyingSeries : null; }
		}

		public Series this[string subseries]
		{
			// The name is ignored, so every name resolves to the one series, matching IndexOf,
			// which reports 0 for any name.
			get { return _underlyingSeries; }
		}

		public double this[int BarDirectIndex, int SubseriesIndex]
		{
			get { return this[SubseriesIndex][BarDirectIndex, SeriesOrder.Direct]; }
			set { this[SubseriesIndex][BarDirectIndex, SeriesOrder.Direct] = value; }
		}

		public ITimeArr Timestamps { get { return _underlyingSeries.Timestamps; } }

		public int IndexOf(string subseries) { return 0; }

		public int SubseriesCount { get { return 1; } }
	}
}
