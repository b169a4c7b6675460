/*
 * Measures how much an exponential average of the high–low range has changed, in percent, over
 * Window bars. The average for each bar is cached in an array sized to arg.End, so the value
 * Window bars back can be looked up. Each output compares the current average with that earlier
 * one.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
	using BRIRETO.Clients.Charts.Details;
	using BRIRETO.Clients.Charts.Profiles;
	using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
	using BRIRETO.Clients.Charts.Utils;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Xml.Serialization;

	[TimeSeries("Volatility Chaikins", "CHV", "Volatility", AreaScale.Percent, SourceScale = AreaScale.Stock)]
	public class VolatilityChaikins : PeriodicIndicator
	{
		private int _AveragePeriod = 10;
		private readonly EMASummator _EMA = new EMASummator();
		/// <summary>
		/// Per-bar cache of EMA values, kept across calls so a partial recalculation can read
		/// averages computed earlier.
		/// </summary>
		private double[] _CalculatedEMAs = new double[0];

		public VolatilityChaikins()
		{
			Window = 10;
		}

		#region Indicator Overrides

		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return Tools.ToArray(new DataSeries(this, "CHV", System.Drawing.Color.BurlyWood));
			}
		}

		#endregion //Indicator Overrides

		#region Properties

		[Browsable(true),
		Description("Moving Average Period, used to calculate the Exponential Moving Average of high - low price difference"),
		Category("Periods"),
		XmlSerializable]
		public int AveragePeriod
		{
			get { return _AveragePeriod; }
			set
			{
				if (_AveragePeriod != value)
				{
					_AveragePeriod = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		#endregion //Properties

		#region Overrides

		public override void Recalculate(RecalculateArg arg)
		{
			// Array.Resize keeps existing entries, so averages from earlier calls survive when the
			// series grows.
			if (arg.End != _CalculatedEMAs.Length)
				Array.Resize(ref _CalculatedEMAs, arg.End);

			int start = _EMA.Start(arg.Start, AveragePeriod);
			for (int i = start; i < arg.End; i++)
			{
				double hi = arg.Stock[i, StockArray.HighIndex];
				double lo = arg.Stock[i, StockArray.LowIndex];

				_EMA.Add(i, hi - lo);

				_CalculatedEMAs[i] = _EMA.Average;

				double value = 0;
				// Before Window bars exist, the index clamps to 0, and the comparison is made
				// against the first bar's average.
				double previous = _CalculatedEMAs[Math.Max(0, i - Window)];

				// A zero earlier average leaves the output at 0. Example: an average of 3.3 now
				// against 3.0 Window bars back gives 10.
				if (previous != 0)
					value = 100 * (_EMA.Average - previous) / previous;

				arg.RArray[i, 0] = value;
			}

			base.Recalculate(arg);
		}

		#endregion //Overrides
	}
}
