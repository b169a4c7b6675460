/*
 * Produces a series that is 1 on each bar where the first series is strictly above the second (or
 * strictly below, when isOver is false) and was not clearly so on the adjacent bar, and 0 on every
 * other bar. The implicit bool conversion reads the current value of that series.
 */
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Functionals;

namespace BRIRETO.Clients.Charts.Custom.Utils
{
	public class CrossesSeries : FunctionalSeries
	{
		private readonly bool _isOver;

		public CrossesSeries(Series s1, Series s2, bool isOver) : base(s1, s2, null, "crosses " + (isOver ? "over" : "under"))
		{
			_isOver = isOver;
		}

		public override double this[int bar, SeriesOrder seriesOrder]
		{
			get
			{
				double v1 = _S1[bar, seriesOrder];
				double v2 = _S2[bar, seriesOrder];
				// With Back order a larger index is the earlier bar, so the neighbour is bar + 1;
				// in the other order the neighbour is bar - 1.
				int deltaBar = seriesOrder == SeriesOrder.Back ? 1 : -1;
				double v11 = _S1[bar + deltaBar, seriesOrder];
				double v21 = _S2[bar + deltaBar, seriesOrder];

				// Example of a cross over: 5 vs 4 now and 3 vs 4 before gives 1. A previous gap
				// that EqualDouble treats as equal does not suppress the signal.
				return Check(v1, v2) && !(Check(v11, v21) && !v11.EqualDouble(v21)) ? 1 : 0;
			}
			set { throw new System.Exception("The method or operation is not implemented."); }
		}

		private bool Check(double v1, double v2)
		{
			return _isOver ? v1 > v2 : v1 < v2;
		}

		public static implicit operator bool(CrossesSeries cs)
		{
			return cs.Value == 1;
		}

	}
}
