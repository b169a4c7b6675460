/*
 * Regression-based indicators and MACD. TangentLinearRegression and LeastSquareMovingAverage fit a
 * linear or parabolic RegAnalyze over an odd-length window and return either the scaled, negated
 * derivative or the fitted value at position 0. ForecastOscillator reuses the LSMA value to
 * express how far data[0] lies from it, as a percentage of data[0]. MACD makes one pass with three
 * EMA summators, filling the histogram, MACD and signal columns at the same time.
 */
using System.ComponentModel;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
	#region Indicators
	[TimeSeries("Tangent of Linear Regression", "LinearR", "Trend Followers", AreaScale.Free)]
	public class TangentLinearRegression : WindowCalculatedIndicator
	{
		private RegressionOrder _RegressionOrder;
		private double _Multiplier = 1;

		public TangentLinearRegression()
		{
			// Default window of 9.
			Window = 9;
		}

		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return new DataSeries(this, "Tangent", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Purple)).AsArray();
			}
		}
		
		[XmlSerializable]
		[Description("Order of regression analyze")]
		[Category("Data")]
		public RegressionOrder RegressionOrder
		{
			get
			{
				return _RegressionOrder;
			}
			set
			{
				_RegressionOrder = value;
				OnChanged(DataChangedMode.Insert);
			}
		}
		
		[XmlSerializable]
		[Description("Multiplier")]
		[Category("Data")]
		public double Multiplier
		{
			get
			{
				return _Multiplier;
			}
			set
			{
				_Multiplier = value;
				OnChanged(DataChangedMode.Insert);
			}
		}

		protected override double CalculateWindow(double[] data, int Window)
		{
			// Windows below 3 give 0. An even window is reduced by one, for example 10 to 9,
			// before fitting.
			if (Window < 3)
				return 0;
			else
			{
				if (Window % 2 == 0)
					Window--;

				RegAnalyze analyze;
				if (RegressionOrder == RegressionOrder.Linear)
					analyze = new LinearAnalyze();
				else
					analyze = new ParabolicAnalyze();

				analyze.Setup(Window);
				analyze.Analyze(data);

				// The derivative at position 0 is negated and then scaled by Multiplier.
				return -analyze.derivative(0) * Multiplier;
			}
		}
	}

	[TimeSeries("Least Square Moving Average", "LSMA", "Moving Averages", AreaScale.Any)]
	public class LeastSquareMovingAverage : WindowCalculatedIndicator
	{
		private RegressionOrder _RegressionOrder;

		public LeastSquareMovingAverage()
		{
			Window = 9;
		}

		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return new DataSeries(this, "LSMA", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Plum)).AsArray();
			}
		}

		[XmlSerializable]
		[Description("Order of regression analyze")]
		[Category("Data")]
		public RegressionOrder RegressionOrder
		{
			get
			{
				return _RegressionOrder;
			}
			set
			{
				_RegressionOrder = value;
				OnChanged(DataChangedMode.Insert);
			}
		}

		protected override double CalculateWindow(double[] data, int Window)
		{
			// Windows below 3 return data[0] unchanged.
			if (Window < 3)
				return data[0];

			if (Window % 2 == 0)
				Window--;

			RegAnalyze analyze;
			if (RegressionOrder == RegressionOrder.Linear)
				analyze = new LinearAnalyze();
			else
				analyze = new ParabolicAnalyze();

			analyze.Setup(Window);
			analyze.Analyze(data);

			// The fitted value at position 0 of the window.
			return analyze.y(0);
		}
	}

	[TimeSeries("Forecast Oscillator", "FO", "Oscillator", AreaScale.Percent, SourceScale = AreaScale.Any)]
	public class ForecastOscillator : LeastSquareMovingAverage
	{
		public ForecastOscillator()
		{
			Window = 13;
		}

		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return new DataSeries(this, "FO", new ChartStyle(SeriesChartType.Column, System.Drawing.Color.Plum)).AsArray();
			}
		}

		protected override double CalculateWindow(double[] data, int Window)
		{
			// A zero data[0], or one equal to the LSMA, gives 0. Example: data[0] = 105 and LSMA =
			// 100 give 100 * 5 / 105, about 4.76.
			double val = data[0];
			if (val != 0)
			{
				double LSMA = base.CalculateWindow(data, Window);
				if (!GFTools.EqualDouble(val, LSMA))
					return 100 * (val - LSMA) / val;
			}

			return 0;
		}
	}

	[TimeSeries("MACD", "MACD", "Trend Followers", AreaScale.Free, SourceScale = AreaScale.Price)]
	public class MACD : Indicator
	{
		private int _SlowWindow = 26;
		[Description("Window size of slow moving average")]
		[Category("Periods")]
		[XmlSerializable]
		[DisplayName("Slow Period")]
		public int SlowWindow
		{
			get
			{
				return _SlowWindow;
			}
			set
			{
				if (_SlowWindow != value)
				{
					_SlowWindow = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		private int _SignalWindow = 9;
		[Description("Window size of signal moving average")]
		[Category("Periods")]
		[XmlSerializable]
		[DisplayName("Signal Period")]
		public int SignalWindow
		{
			get
			{
				return _SignalWindow;
			}
			set
			{
				if (_SignalWindow != value)
				{
					_SignalWindow = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		private int _FastWindow = 12;
		[Description("Window size of fast moving average")]
		[Category("Periods")]
		[XmlSerializable]
		[DisplayName("Fast Period")]
		public int FastWindow
		{
			get
			{
				return _FastWindow;
			}
			set
			{
				if (_FastWindow != value)
				{
					_FastWindow = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		private double _Multiplier = 1;
		[DisplayName("Histogram Multiplier")]
		[Description("Histogram Multiplier")]
		[Category("Appearance")]
		[XmlSerializable]
		public double Multiplier
		{
			get { return _Multiplier; }
			set
			{
				// Only positive, changed values are accepted; zero or a negative value is ignored
				// without notice.
				if (value != _Multiplier && value > 0)
				{            
					_Multiplier = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				// The order sets the result columns used in Recalculate: 0 is the histogram, 1 is
				// MACD and 2 is the signal.
				return new []
				{
					new DataSeries(this, "Histogram", new ChartStyle(SeriesChartType.Column, System.Drawing.Color.Red)),
					new DataSeries(this, "MACD", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Blue)),
					new DataSeries(this, "Signal", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Plum))
				};
			}
		}

		public override void Recalculate(RecalculateArg arg)
		{
			// The loop starts where the fast summator's Start says. The values returned by the
			// slow and signal summators' Start are not used.
			int Start = _Fast.Start(arg.Start, FastWindow);
			int End = arg.End;
			_Slow.Start(arg.Start, SlowWindow);
			_Signal.Start(arg.Start, SignalWindow);

			for (int i = Start; i < End; i++)
			{
				double d = arg.Input[i, SeriesOrder.Direct];

				_Fast.Add(i, d);
				_Slow.Add(i, d);
				// Example: a fast EMA of 101.2 and a slow EMA of 100.5 give a MACD of 0.7. A
				// signal of 0.5 then gives a histogram of 0.2 with a multiplier of 1.
				double macd = _Fast.Average - _Slow.Average;
				arg.RArray[i, 1] = macd;

				_Signal.Add(i, macd);
				double signal = _Signal.Average;
				arg.RArray[i, 2] = signal;

				arg.RArray[i, 0] = (macd - signal) * Multiplier;
			}
		}

		protected internal override int MinPointCount
		{
			get
			{
				// With the defaults this is 26 + 9 = 35.
				return SlowWindow + SignalWindow;
			}
		}

		/// <summary>
		/// These summators are fields shared across calls. Each Recalculate starts them again
		/// before adding points.
		/// </summary>
		private readonly Summators.EMASummator _Fast = new Summators.EMASummator();
		private readonly Summators.EMASummator _Slow = new Summators.EMASummator();
		private readonly Summators.EMASummator _Signal = new Summators.EMASummator();
	}
	#endregion
}
