/*
 * Computes the difference between a short and a long exponential average of volume. The result is
 * given either in raw volume units or as a percent of the short average. Both summators are fed
 * every bar in one loop, and the Percentage flag also switches the scale reported by Scale.
 * Changing either period or the flag raises an Insert change.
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

	[TimeSeries("Volume Oscillator", "VOSC", "Volumes", AreaScale.Percent, SourceScale = AreaScale.Stock)]
	public class VolumeOscillator : Indicator
	{
		private int _ShortPeriod = 14;
		private int _LongPeriod = 28;
		private bool _Percentage = true;
		private readonly EMASummator _Fast = new EMASummator();
		private readonly EMASummator _Slow = new EMASummator();

		#region Indicator Overrides
		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return Tools.ToArray(new DataSeries(this, "VOSC", System.Drawing.Color.ForestGreen));
			}
		}

		[Browsable(true),
		XmlSerializable,
		Category("Periods"),
		Description("Short Period - Period for shorter Moving Average")]
		public int ShortPeriod
		{
			get { return _ShortPeriod; }
			set
			{
				if (_ShortPeriod != value)
				{
					_ShortPeriod = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		[Browsable(true),
		XmlSerializable,
		Category("Periods"),
		Description("Long Period - Period for longer Moving Average")]
		public int LongPeriod
		{
			get { return _LongPeriod; }
			set
			{
				if (_LongPeriod != value)
				{
					_LongPeriod = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		[Browsable(true),
		XmlSerializable,
		Category("Data"),
		Description("The Volume Oscillator can display the difference between the two moving averages as either points or percentages")]
		public bool Percentage
		{
			get { return _Percentage; }
			set
			{
				if (_Percentage != value)
				{
					_Percentage = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		/// <summary>
		/// Raw differences have no fixed range, so a free scale is reported when Percentage is off.
		/// </summary>
		protected internal override AreaScale Scale
		{
			get
			{
				if (!Percentage)
					return AreaScale.Free;
				return AreaScale.Percent;
			}
		}

		public override void Recalculate(RecalculateArg arg)
		{
			// The loop starts at the index returned for the short summator; the index returned for
			// the long one is not used.
			int start = _Fast.Start(arg.Start, ShortPeriod);
			_Slow.Start(arg.Start, LongPeriod);
			for (int i = start; i < arg.End; i++)
			{
				double vol = arg.Volume[i, SeriesOrder.Direct];
				_Fast.Add(i, vol);
				_Slow.Add(i, vol);

				double result = _Fast.Average - _Slow.Average;
				if (Percentage)
					result = _Fast.Average != 0 ? result / _Fast.Average * 100 : 0;

				arg.RArray[i, 0] = result;
			}
		}

		#endregion //Indicator Overrides

	}
}
