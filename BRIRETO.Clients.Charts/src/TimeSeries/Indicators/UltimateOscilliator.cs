/*
 * Builds a percent oscillator from stock bars using three window lengths. For each bar, the true
 * range and the close minus the true low feed six summators, one pair per window. The ratio of
 * each pair's sums gives a buying-pressure fraction. The three fractions are weighted so the
 * shortest window counts most, averaged, and scaled to 0–100. Changing any window raises an Insert
 * change notification.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
	using BRIRETO.Clients.Charts.Details;
	using BRIRETO.Clients.Charts.Profiles;
	using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
	using BRIRETO.Clients.Charts.Utils;
	using System.ComponentModel;
	using System.Drawing;
	using System.Xml.Serialization;

	[TimeSeries("Ultimate Oscillator", "UltOsc", "Oscillator", AreaScale.Percent, SourceScale = AreaScale.Stock)]
	public class UltimateOscilliator : Indicator
	{
		#region Indicator Overrides
		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return new DataSeries[] { new DataSeries(this, "UltOsc", System.Drawing.Color.Red) };
			}
		}
		#endregion

		#region Constructor
		public UltimateOscilliator()
		{
		}
		#endregion

		#region Variables
		private int _FastWindow = 7;
		private int _SlowWindow = 28;
		private int _MedianWindow = 14;
		/// <summary>
		/// There is one true-range summator per window; the TL summators hold close minus true low
		/// for the same windows.
		/// </summary>
		private readonly Summator Slow = new Summator();
		private readonly Summator Median = new Summator();
		private readonly Summator Fast = new Summator();
		private readonly Summator SlowTL = new Summator();
		private readonly Summator MedianTL = new Summator();
		private readonly Summator FastTL = new Summator();
		#endregion

		#region Properties
		/// <summary>Fast Window</summary>
		[DisplayName("Fast"),
		Description("Fast window"),
		Category("Periods"),
		XmlSerializable]
		public int FastWindow
		{
			get { return _FastWindow; }
			set
			{
				if (_FastWindow != value)
				{
					_FastWindow = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		/// <summary>Slow Window</summary>
		[DisplayName("Slow"),
		Description("Slow window"),
		Category("Periods"),
		XmlSerializable]
		public int SlowWindow
		{
			get { return _SlowWindow; }
			set
			{
				if (_SlowWindow != value)
				{
					_SlowWindow = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		/// <summary>Median Window</summary>
		[DisplayName("Median"),
		Category("Periods"),
		Description("Median window"),
		XmlSerializable]
		public int MedianWindow
		{
			get { return _MedianWindow; }
			set
			{
				if (_MedianWindow != value)
				{
					_MedianWindow = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}
		#endregion

		#region Overrides
		public override void Recalculate(RecalculateArg arg)
		{
			// The slow summator decides the restart index, and the other five start from that same
			// index so all six cover the same bars.
			int start = Slow.Start(arg.Start, SlowWindow);
			Fast.Start(start, FastWindow);
			Median.Start(start, MedianWindow);

			SlowTL.Start(start, SlowWindow);
			FastTL.Start(start, FastWindow);
			MedianTL.Start(start, MedianWindow);

			int end = arg.End;
			for (int i = start; i < end; i++)
			{
				double TrueRange = AverageTrueRange.Calculate(arg.Stock, i);
				double TrueLow = AverageTrueRange.CalculateTrueLow(arg.Stock, i);
				double Value = arg.Close[i, SeriesOrder.Direct] - TrueLow;

				Slow.Add(i, TrueRange);
				Median.Add(i, TrueRange);
				Fast.Add(i, TrueRange);

				SlowTL.Add(i, Value);
				MedianTL.Add(i, Value);
				FastTL.Add(i, Value);

				// A zero true-range sum in any window would divide by zero, so the bar is written
				// as 0 and the ratios are skipped.
				if (Slow.Sum == 0 || Fast.Sum == 0 || Median.Sum == 0)
				{
					arg.RArray[i, 0] = 0;
					continue;
				}

				// The weights are relative to the slow window. With 7, 14 and 28 they are 4 and 2,
				// and the slow ratio has weight 1.
				double co1 = 1.0 * SlowWindow / FastWindow;
				double co2 = 1.0 * SlowWindow / MedianWindow;

				double fa = FastTL.Sum / Fast.Sum * co1;
				double me = MedianTL.Sum / Median.Sum * co2;
				double sl = SlowTL.Sum / Slow.Sum;
				// Example: ratios 0.6, 0.5 and 0.4 with weights 4, 2 and 1 give (2.4 + 1.0 + 0.4)
				// / 7 ≈ 0.543, stored as 54.3.
				double res = (fa + me + sl) / (co1 + co2 + 1);

				arg.RArray[i, 0] = res * 100;
			}
		}
		#endregion
	}
}
