/*
 * Plots the Relative Strength Index, with Window set to 20 by default. Each bar's rise or fall
 * feeds two exponential summators, one for gains and one for losses, and their ratio is mapped
 * onto a 0–100 scale.
 */
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
	[TimeSeries("Relative Strength Index", "RSI", "Oscillator", AreaScale.Percent, SourceScale = AreaScale.Price)]
	public class RelativeStrengthIndex : PeriodicIndicator
	{
		public RelativeStrengthIndex()
		{
			Window = 20;
		}

		private readonly EMASummator _Upward = new EMASummator();
		private readonly EMASummator _Downward = new EMASummator();

		protected internal override Details.DataSeries[] DefaultSubseries
		{
			get
			{
				return new Details.DataSeries(this, "RSI",
					new Details.ChartStyle(Details.SeriesChartType.Line, System.Drawing.Color.DarkCyan)).AsArray();
			}
		}

		public override void Recalculate(RecalculateArg arg)
		{
			// Both summators are restarted with the same arguments; the loop begins at the index
			// that _Downward.Start returns.
			_Upward.Start(arg.Start, Window);
			for (int i = _Downward.Start(arg.Start, Window); i < arg.End; i++)
			{
				double today = arg.Input[i, SeriesOrder.Direct];
				// The first bar has no predecessor and counts as no change.
				double yesterday = today;
				if (i > 0)
				{
					yesterday = arg.Input[i - 1, SeriesOrder.Direct];
				}

				double upPoints = 0;
				double downPoints = 0;

				double diff = today - yesterday;
				if (diff > 0)
				{
					upPoints = diff;
				}
				else
				{
					// Unchanged values land here too, adding a zero loss.
					downPoints = -diff;
				}

				_Upward.Add(i, upPoints);
				_Downward.Add(i, downPoints);
				double rs = _Upward.Average / _Downward.Average;
				// Equal averages, including both being zero, plot as 50 instead of 0/0.
				if (_Downward.Average.EqualDouble(_Upward.Average))
				{
					rs = 1;
				}
				// For example, an average gain of 2 and loss of 1 give rs 2 and a value of 66.67.
				// A zero loss with gains gives an infinite rs and a value of 100.
				arg.RArray[i, 0] = 100 - (100 / (1 + rs));
			}
			base.Recalculate(arg);
		}
	}
}
