/*
 * Computes a rolling standard deviation of the input series over Window bars (default 14) and
 * writes it to the single output column. One summator is kept across recalculations, and base
 * processing follows once the rows are filled.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
	using BRIRETO.Clients.Charts.Details;
	using BRIRETO.Clients.Charts.Profiles;
	using BRIRETO.Clients.Charts.Utils;
	using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
	using System.Drawing;

	[TimeSeries("Standard Deviation", "StdDev", "Volatility", AreaScale.Free)]
	public class StandardDeviation : PeriodicIndicator
	{
		private readonly StdDevSummator _Summator = new StdDevSummator();

		public StandardDeviation()
		{
			Window = 14;
		}

		#region Indicator Overrides

		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return Tools.ToArray(new DataSeries(this, "StdDev", System.Drawing.Color.DarkOrange));
			}
		}
		#endregion //Indicator Overrides

		#region Overrides

		public override void Recalculate(RecalculateArg arg)
		{
			// The summator picks the first index to recompute from the requested start and the
			// window, so the loop may begin before arg.Start.
			int start = _Summator.Start(arg.Start, Window);
			for (int i = start; i < arg.End; i++)
			{
				double input = arg.Input[i, SeriesOrder.Direct];
				_Summator.Add(i, input);

				arg.RArray[i, 0] = _Summator.StdDev;
			}

			// Base processing runs only after every row from start to arg.End has been written.
			base.Recalculate(arg);
		}
		#endregion //Overrides
	}
}
