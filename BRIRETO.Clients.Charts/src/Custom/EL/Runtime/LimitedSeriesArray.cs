/*
 * Presents an ISeriesArray as if it stopped at direct bar up_limit. Cell reads beyond it give NaN,
 * writes beyond it are dropped, and each subseries is handed out as a fresh LimitedSeries with the
 * same cap. Names, counts and timestamps come unchanged from the wrapped array.
 */
using BRIRETO.Clients.Charts.TimeSeries;

// ReSharper disable once CheckNamespace
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
	class LimitedSeriesArray : ISeriesArray
	{
		protected ISeriesArray Original { get; private set; }

		public LimitedSeriesArray(ISeriesArray original, int up_limit)
		{
		    this.up_limit = up_limit;
		    Original = original;
		}

		public virtual Series this[int Subseries] {
			// A new wrapper is created per access, so an Overboard raised through one read is not
			// visible through the next.
			get { return new LimitedSeries(Original[Subseries], up_limit); }
		}

		public Series this[string subseries]  {
			get { return this[IndexOf(subseries)]; }
		}

		public double this[int BarDirectIndex, int SubseriesIndex] {
			get { 
				// up_limit is read at access time, so changing the field moves the cap for later
				// reads.
				if (BarDirectIndex > up_limit) {
					return double.NaN;
				}
				return Original[BarDirectIndex,SubseriesIndex]; 
			}
			set {
				if (BarDirectIndex > up_limit) {
					return;
				}
				Original[BarDirectIndex, SubseriesIndex] = value; 
			}
		}

		public ITimeArr Timestamps {
			get { return Original.Timestamps; }
		}

		public int IndexOf(string subseries)
		{
			return Original.IndexOf(subseries);
		}

		public int SubseriesCount {
			get { return Original.SubseriesCount; }
		}

		public int up_limit;

		internal void SetOriginal(ISeriesArray seriesArray) {
			Original = seriesArray;
		}
	}
}
