/*
 * Shifts a series by a fixed number of bars, so that expressions like Close[1] can read earlier
 * values. Reads, writes, emptiness checks and point styles are all redirected to the wrapped
 * series at the shifted index. The length stays that of the wrapped series.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Functionals
{
	using System.ComponentModel;
	using BRIRETO.Clients.Charts.Details;

	[TypeConverter(typeof(OffsetSeriesTypeConverter))]
	internal class OffsetSeries : WrappedSeries, IPointStyles
	{
		private readonly int _offset;
		private PointStyles _colorArr;

		public OffsetSeries(Series arr, int offset) : base(arr)
		{
			_offset = offset;
		}

		public override string Text { get { return string.Format("{0}[{1}]", Original.Text, _offset); } }

		/// <summary>
		/// Converts to true when the current Value is not equal to zero under GFTools.EqualDouble,
		/// so a shifted series can be used as a condition.
		/// </summary>
		public static implicit operator bool(OffsetSeries x) { return !GFTools.EqualDouble(x.Value, 0d); }

		public override bool IsEmpty(int Bar) { return Original.IsEmpty(Bar - _offset); }

		public override int Length { get { return Original.Length; } }

		/// <summary>
		/// Created once around this instance on first use and kept for later calls.
		/// </summary>
		public override PointStyles PointStyles { get { return _colorArr ?? (_colorArr = new PointStyles(this)); } }

		/// <summary>
		/// Subtracts the offset after the base conversion, so callers working in direct indices see
		/// the same shift as Direct-order reads.
		/// </summary>
		protected internal override int ToDirectIndex(int Bar, SeriesOrder SeriesOrder)
		{
			Bar = base.ToDirectIndex(Bar, SeriesOrder);
			Bar -= _offset;
			return Bar;
		}

		public override double this[int Bar, SeriesOrder SeriesOrder]
		{
			get
			{
				Bar = OffsetBar(Bar, SeriesOrder);
				return Original[Bar, SeriesOrder];
			}
			set
			{
				Bar = OffsetBar(Bar, SeriesOrder);
				Original[Bar, SeriesOrder] = value;
			}
		}

		/// <summary>
		/// Direct indices move back by the offset and the other order moves forward. With offset 1,
		/// Direct bar 10 reads bar 9, and other-order bar 0 reads bar 1.
		/// </summary>
		private int OffsetBar(int Bar, SeriesOrder SeriesOrder)
		{
			if (SeriesOrder == SeriesOrder.Direct)
			{
				Bar -= _offset;
			}
			else
			{
				Bar += _offset;
			}
			return Bar;
		}

		DataPointStyle IPointStyles.this[int Bar, SeriesOrder SeriesOrder]
		{
			get
			{
				Bar = OffsetBar(Bar, SeriesOrder);
				return Original.PointStyles[Bar, SeriesOrder];
			}
		}
	}

	/// <summary>Shows a shifted series by its text, such as "Close[1]".</summary>
	internal class OffsetSeriesTypeConverter : TypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			if (destinationType == typeof(string) && value is Series series)
				return series.Text;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
