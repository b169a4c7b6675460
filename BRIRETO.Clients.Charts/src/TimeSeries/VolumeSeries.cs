/*
 * Indicator that copies a per-bar volume figure from its source's stock bars into subseries 0. Two
 * appearance properties choose the figure: Type picks volume or ticks, and Direction picks all, up
 * or down. Changing either raises OnChanged with DataChangedMode.Insert.
 */
namespace BRIRETO.Clients.Charts.TimeSeries
{
	using System.ComponentModel;

	using BRIRETO.Clients.Charts.Details;
	using BRIRETO.Clients.Charts.TimeSeries.Indicators;
	using BRIRETO.Clients.Charts.Utils;

	/// <Summary>
	/// Represents a volume or tick volume series
	/// </Summary>
	[TimeSeriesAttribute("Volume", "Vol", "Data", Profiles.AreaScale.Volume, SourceScale = Profiles.AreaScale.Stock)]
	public class VolumeSeries : Indicator
	{
		private VolumeSeriesType _Type;
		private VolumeSeriesDirection _Direction;

		public override TimeSeriesBase Source
		{
			set
			{
				// A source is accepted only if it exposes a "VOLUME" reference; null is accepted
				// as is.
				if (value != null && value.GetReference("VOLUME") == null)
				{
					throw new System.Exception("Source time series should contain bars with volumes");
				}
				base.Source = value;
			}
		}

		[XmlSerializable]
		[Category("Appearance")]
		[DefaultValue(VolumeSeriesType.Volume)]
		public VolumeSeriesType Type { get { return _Type; } set { if (_Type != value) { _Type = value; OnChanged(DataChangedMode.Insert); } } }

		[XmlSerializable]
		[Category("Appearance")]
		[DefaultValue(VolumeSeriesDirection.All)]
		public VolumeSeriesDirection Direction { get { return _Direction; } set { if (_Direction != value) { _Direction = value; OnChanged(DataChangedMode.Insert); } } }

		protected internal override DataSeries[] DefaultSubseries
		{
			get { return new DataSeries(this, "Vol", new ChartStyle(SeriesChartType.Column, System.Drawing.Color.Green)).AsArray(); }
		}

		public override void Recalculate(RecalculateArg arg)
		{
			var stock = Source.MainSeries as StockDataSeries;
			for (var i = arg.Start; i < arg.End; i++)
			{
				var stockPoint = stock[i];

				var result = 0d;
				// Direction and Type together select one of six stock point fields, so Up with a
				// non-Volume type reads UpTicks. A Direction outside the three cases leaves the
				// result at 0.
				switch (Direction)
				{
					case VolumeSeriesDirection.All:
						result = Type == VolumeSeriesType.Volume ? stockPoint.Volume : stockPoint.Ticks;
						break;
					case VolumeSeriesDirection.Up:
						result = Type == VolumeSeriesType.Volume ? stockPoint.UpVolume : stockPoint.UpTicks;
						break;
					case VolumeSeriesDirection.Down:
						result = Type == VolumeSeriesType.Volume ? stockPoint.DownVolume : stockPoint.DownTicks;
						break;
				}

				arg.RArray[i, 0] = result;
			}
		}
	}
}
