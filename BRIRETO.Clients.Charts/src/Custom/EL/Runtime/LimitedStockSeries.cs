/*
 * A StockArray over the same source whose cached subseries are each replaced by a LimitedSeries,
 * so the whole price set can be capped and rebound together.
 */
using BRIRETO.Clients.Charts.TimeSeries;

// ReSharper disable once CheckNamespace
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
	class LimitedStockSeries : StockArray
	{
		private int _up_limit;

		public LimitedStockSeries(StockArray original, int up_limit): base(original.SeriesRef)
		{
			_up_limit = up_limit;
			for (int i = 0; i < SubseriesCount; i++) {
				// Wraps whatever the base constructor placed in Cache.
				Cache[i] = new LimitedSeries(Cache[i], up_limit);
			}
		}

		public int up_limit {
			get { return _up_limit; }
			set {
				_up_limit = value;
				// Pushes the new cap into every wrapper so they stay in step.
				for (int i = 0; i < SubseriesCount; i++) {
					(Cache[i] as LimitedSeries).up_limit = _up_limit;
				}
			}
		}

		public bool Overboard {
			get {
				// True if any subseries has read before its first bar.
				for (int i = 0; i < SubseriesCount; i++) {
					if ((Cache[i] as LimitedSeries).Overboard) {
						return true;
					}
				}
				return false;
			}
		}

		internal void SetOriginal(StockArray stockArray) {
			for (int i = 0; i < SubseriesCount; i++) {
				(Cache[i] as LimitedSeries).SetOriginal(stockArray[i]);
			}
		}
	}
}
