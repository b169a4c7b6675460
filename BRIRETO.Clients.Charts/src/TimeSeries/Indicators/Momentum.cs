/*
 * Momentum indicator: each output is the current input as a percentage of the input Window bars
 * earlier.
 */
using System;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
	[TimeSeries("Momentum", "Momentum", "Oscillator", AreaScale.Percent)]
	public class Momentum : PeriodicIndicator
	{
		public Momentum()
		{
			Window = 12;
		}

		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return new DataSeries(this, "Momentum", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.YellowGreen)).AsArray();
			}
		}

		public override void Recalculate(RecalculateArg arg)
		{
			for (int i = arg.Start; i < arg.End; i++)
			{
				double d0 = arg.Input[i, SeriesOrder.Direct];
				// The earlier index is clamped at 0, and a zero earlier value gives NaN. Example:
				// with a Window of 12, a value of 110 now and 100 twelve bars ago gives 110.
				double d1 = arg.Input[Math.Max(0, i - Window), SeriesOrder.Direct];
				double val = double.NaN;
				if (d1 != 0)
					val = 100.0 * d0 / d1;

				arg.RArray[i, 0] = val;
			}

			base.Recalculate(arg);
		}
	}
}
