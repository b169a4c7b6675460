/*
 * Flags the bar where one series moves over or under another. A bar reads 1 when the chosen strict
 * comparison holds on it but not on its neighbouring bar, and 0 otherwise. The direction is fixed
 * at construction, and the series can be tested directly as a bool.
 */
using System;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Functionals;

// ReSharper disable once CheckNamespace
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
	public class CrossesSeries : FunctionalSeries
	{
		private readonly bool _isOver;

		public CrossesSeries(Series s1, Series s2, bool isOver)
			: base(s1, s2, null, "crosses " + (isOver ? "over" : "under"))
		{
			_isOver = isOver;
		}

		public override double this[int Bar, SeriesOrder SeriesOrder] {
			get {
				double v1 = _S1[Bar, SeriesOrder],
								v2 = _S2[Bar, SeriesOrder];
				// The neighbouring bar is Bar+1 in Back order and Bar-1 in Direct order.
				int d = SeriesOrder == SeriesOrder.Back ? 1 : -1;
				double nv1 = _S1[Bar + d, SeriesOrder],
								nv2 = _S2[Bar + d, SeriesOrder];

				bool vCheck = Check(v1, v2);
				bool prevCheck = Check(nv1, nv2);
				// A neighbour pair that GFTools.EqualDouble treats as equal also counts as "not
				// yet crossed", even if the strict comparison said it already held.
				return (vCheck && (!prevCheck || GFTools.EqualDouble(nv1, nv2))) ? 1 : 0;

			}

			set { throw new Exception("The method or operation is not implemented."); }
		}

		private bool Check(double v1, double v2)
		{
			return _isOver ? v1 > v2 : v1 < v2;
		}

		public static implicit operator bool(CrossesSeries cs)
		{
			return cs.Value == 1.0;
		}

	}
}
