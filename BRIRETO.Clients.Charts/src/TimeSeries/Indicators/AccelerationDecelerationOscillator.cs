/*
 * Computes the acceleration/deceleration oscillator on the median price. The awesome oscillator
 * value is the fast average minus the slow average, and the result is that value minus its own
 * average over FastPeriod bars. The result is written to subseries 0 and colored by whether it
 * rose.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
	using System.Drawing;
	using BRIRETO.Clients.Charts.Details;
	using BRIRETO.Clients.Charts.TimeSeries.Indicators.PriceOperators;
	using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
	using BRIRETO.Clients.Charts.Utils;

	[TimeSeriesAttribute("Acceleration/Deceleration Oscillator", "AC", "Oscillator", Profiles.AreaScale.Free, SourceScale = Profiles.AreaScale.Stock)]
	public class AccelerationDecelerationOscillator : AwesomeOscillator
	{
		private readonly Summator _SMAAO = new Summator();

		protected internal override DataSeries[] DefaultSubseries
		{
			get { return new[] { new DataSeries(this, "AC", new ChartStyle(SeriesChartType.Column, System.Drawing.Color.Red)) }; }
		}

		/// <summary>
		/// Empty hook for subclasses. It is called for each bar from index 1 on, after the bar has
		/// been stored and colored.
		/// </summary>
		internal virtual void PostCalculate(RecalculateArg arg, int index) { }

		public override void Recalculate(RecalculateArg arg)
		{
			// The loop starts at the index returned for the slow summator. The fast and oscillator
			// summators are started from the same arg.Start, but their returned indices are not
			// used.
			var beginIndex = _Slow.Start(arg.Start, SlowPeriod);
			_Fast.Start(arg.Start, FastPeriod);
			_SMAAO.Start(arg.Start, FastPeriod);
			for (var i = beginIndex; i < arg.End; i++)
			{
				var price = MedianPrice.Calculate(arg.Stock, i);
				_Slow.Add(i, price);
				_Fast.Add(i, price);

				var ao = _Fast.Average - _Slow.Average;

				_SMAAO.Add(i, ao);

				var result = ao - _SMAAO.Average;

				arg.RArray[i, 0] = result;

				// Bar 0 has no predecessor, so it keeps its default color and skips PostCalculate.
				// A value equal to or higher than the previous one gets UpColor: 0.7 after 0.5 is
				// up, while 0.4 after 0.5 uses Color.
				if (i > 0)
				{
					var resultPrev = arg.RArray[i - 1, 0];
					arg.RArray[0].PointStyles[i, SeriesOrder.Direct].Color = (result > resultPrev || GFTools.EqualDouble(result, resultPrev))
															 ? UpColor
															 : Color;

					PostCalculate(arg, i);
				}
			}
		}
	}
}
