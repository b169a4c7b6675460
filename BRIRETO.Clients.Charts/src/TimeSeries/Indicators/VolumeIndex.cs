/*
 * Computes the negative and positive volume indexes, which share one recursive calculation and
 * differ only in isNegative. Bar 0 gets StartValue. Each later bar applies the percent change in
 * close, but only when volume fell (negative index) or rose (positive index) against the prior
 * bar. Otherwise the previous value is carried forward.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
	using BRIRETO.Clients.Charts.Details;
	using BRIRETO.Clients.Charts.Profiles;
	using BRIRETO.Clients.Charts.Utils;
	using System.ComponentModel;
	using System.Drawing;
	using System.Xml.Serialization;

	[TimeSeries("Negative Volume Index", "NVI", "Volumes", AreaScale.Percent, SourceScale = AreaScale.Stock)]
	public class NegativeVolumeIndex : VolumeIndex
	{
		#region Indicator Overrides

		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return Tools.ToArray(new DataSeries(this, "NVI", System.Drawing.Color.DarkOrange));
			}
		}

		protected override bool isNegative
		{
			get { return true; }
		}
		#endregion //Indicator Overrides

	}

	[TimeSeries("Positive Volume Index", "PVI", "Volumes", AreaScale.Percent, SourceScale = AreaScale.Stock)]
	public class PositiveVolumeIndex : VolumeIndex
	{
		#region Indicator Overrides

		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return Tools.ToArray(new DataSeries(this, "PVI", System.Drawing.Color.DarkOrange));
			}
		}

		protected override bool isNegative
		{
			get { return false; }
		}

		#endregion //Indicator Overrides
	}

	public abstract class VolumeIndex : Indicator
	{
		/// <summary>
		/// Seed value written to bar 0; changing it raises an Insert change.
		/// </summary>
		private double _StartValue = 100;

		#region Properties

		[Browsable(true),
		XmlSerializable,
		Description("Start Value, is initial value for Negative Volume index"),
		Category("Data")]
		public double StartValue
		{
			get { return _StartValue; }
			set
			{
				if (_StartValue != value)
				{
					_StartValue = value;

					OnChanged(DataChangedMode.Insert);
				}
			}
		}
		#endregion //Properties

		/// <summary>
		/// True selects bars with falling volume and false selects bars with rising volume. Equal
		/// volumes move neither index.
		/// </summary>
		protected abstract bool isNegative { get;}

		#region Overrides

		public override void Recalculate(RecalculateArg arg)
		{
			for (int i = arg.Start; i < arg.End; i++)
			{
				if (i == 0)
					arg.RArray[0, 0] = StartValue;
				else
				{
					// Each bar reads the previous output, so recalculating from arg.Start relies
					// on row Start-1 already being filled.
					double curr = arg.RArray[i - 1, 0];

					double currentVolume = arg.Stock[i, StockArray.VolumeIndex];
					double previousVolume = arg.Stock[i - 1, StockArray.VolumeIndex];
					double currentClose = arg.Stock[i, StockArray.CloseIndex];
					double previousClose = arg.Stock[i - 1, StockArray.CloseIndex];

					// A zero previous close would divide by zero, so the value is carried forward
					// unchanged.
					if (previousClose != 0)
					{
						if (currentVolume < previousVolume && isNegative ||
							 currentVolume > previousVolume && !isNegative)
						{
							// Example: curr = 100 and a close rising from 50 to 52 give 100 + 100
							// * 2 / 50 = 104.
							curr += curr * (currentClose - previousClose) / previousClose;
						}
					}

					arg.RArray[i, 0] = curr;
				}
			}
		}
		#endregion //Overrides
	}
}
