/*
 * Computes Williams %R, the close's position within the highest high and lowest low of the last
 * Window bars (default 14). The result runs from 0 at the high down to -100 at the low. Two
 * trackers are fed the high and low series in one loop, and base processing follows.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
	using BRIRETO.Clients.Charts.Details;
	using BRIRETO.Clients.Charts.Profiles;
	using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
	using BRIRETO.Clients.Charts.Utils;
	using System.Drawing;

	[TimeSeries("William's %R", "%R", "Oscillator", AreaScale.Percent, SourceScale = AreaScale.Stock)]
	public class WilliamsR : PeriodicIndicator
	{
		private readonly HighestLowest _highest = new HighestLowest(HighestLowest.CompareMode.Highest);
		private readonly HighestLowest _lowest = new HighestLowest(HighestLowest.CompareMode.Lowest);

		public WilliamsR()
		{
			Window = 14;
		}
		#region Indicator Overrides
		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return Tools.ToArray(new DataSeries(this, "%R", System.Drawing.Color.Brown));
			}
		}
		#endregion //Indicator Overrides

		#region Overrides

		public override void Recalculate(RecalculateArg arg)
		{
			// Both trackers start from arg.Start with the same window; the loop uses the index
			// returned by the highest tracker.
			int start = _highest.Start(arg.Start, Window);
			_lowest.Start(arg.Start, Window);
			for (int i = start; i < arg.End; i++)
			{
				_highest.Add(i, arg.Stock.High[i, SeriesOrder.Direct]);
				_lowest.Add(i, arg.Stock.Low[i, SeriesOrder.Direct]);

				// A flat range would divide by zero, so 0 is written instead. Example: high 50,
				// low 40 and close 42 give -100 * 8 / 10 = -80.
				if (GFTools.EqualDouble(_highest.Result, _lowest.Result))
					arg.RArray[i, 0] = 0;
				else
					arg.RArray[i, 0] = -100 * (_highest.Result - arg.Stock.Close[i, SeriesOrder.Direct]) / (_highest.Result - _lowest.Result);
			}

			// Base processing runs after all rows in the range are written.
			base.Recalculate(arg);
		}
		#endregion //Overrides
	}
}
