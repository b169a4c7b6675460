/*
 * Computes a recursive moving average of the stock close. Each step moves toward the close by a
 * fraction equal to K times the input series value. Every bar depends on the previous output,
 * which is seeded from the stored value before arg.Start or, on a full run, from the first close.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
	using BRIRETO.Clients.Charts.Converters;
	using BRIRETO.Clients.Charts.Details;
	using BRIRETO.Clients.Charts.Profiles;
	using BRIRETO.Clients.Charts.Utils;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Xml.Serialization;

	[TimeSeries("Variable Moving Average", "VMA", "Moving Averages", AreaScale.Price, SourceScale = AreaScale.Any, SourceCategories = "Volatility")]
	public class VariableMovAvg : Indicator
	{
		private double _K = 0.078;
		/// <summary>
		/// Any result whose magnitude reaches this limit is rejected, and the previous value is
		/// carried forward.
		/// </summary>
		private const double VmaLimit = 1000000.0;

		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return Tools.ToArray(new DataSeries(this, "VMA", System.Drawing.Color.Chocolate));
			}
		}
		protected internal override AreaScale Scale
		{
			get { return AreaScale.Price; }
		}

		[Description("Koefficient of indicator"),
		Category("Data"),
		XmlSerializable,
		DisplayName("Sensitivity")]
		public double K
		{
			get { return _K; }
			set
			{
				if (_K != value)
				{
					_K = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		/// <summary>Input indicator</summary>
		[Browsable(true),
		DisplayName("Volatility Ratio"),
		Description("Data feed"),
		Category("Data"),
		TypeConverter(typeof(DataFeedConverter))]
		public override string Input
		{
			get { return base.Input; }
			set { base.Input = value; }
		}

		public override void Recalculate(RecalculateArg arg)
		{
			var cur = arg.Stock;

			double prev = 0;
			// A partial recalculation continues from the last stored result, so row Start-1 must
			// already hold a valid value.
			if (arg.Start > 0)
				prev = arg.RArray[arg.Start - 1, 0];
			else
				prev = cur[arg.Start, StockArray.CloseIndex];

			for (int i = arg.Start; i < arg.End; i++)
			{
				// Bars with no input value repeat the previous result.
				if (arg.Input.IsEmpty(i))
					arg.RArray[i, 0] = prev;
				else
				{
					double vol = arg.Input[i, SeriesOrder.Direct];
					double close = cur[i, StockArray.CloseIndex];

					// Example: K = 0.078, vol = 1, close = 110 and prev = 100 give 8.58 + 0.922 *
					// 100 = 100.78.
					double vma = K * vol * close + (1 - K * vol) * prev;

					// NaN, infinite, near-zero or oversized results are neither stored nor used as
					// prev, so one bad bar does not carry into later ones.
					if (!double.IsInfinity(vma) && !double.IsNaN(vma) && Math.Abs(vma) > 1e-6 && Math.Abs(vma) < VmaLimit)
					{
						arg.RArray[i, 0] = vma;
						prev = vma;
					}
					else
						arg.RArray[i, 0] = prev;
				}
			}
		}
	}
}
