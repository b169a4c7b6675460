/*
 * Turns a plain number into a series so it can take part in series arithmetic. Every bar in either
 * order returns the same value, writes are discarded, the length is 1, and the series acts as its
 * own timestamp array, returning DateTime.MinValue for every bar.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Functionals
{
	using System;

	using BRIRETO.Clients.Charts.Details;

	/// <Summary>
	/// Series, representing a constant.
	/// </Summary>
	public class ConstSeries : Series, IPointStyles, ITimeArr
	{
		private readonly double _value;

		public ConstSeries(double value) { _value = value; }

		/// <summary>
		/// Lets a double be passed wherever a ConstSeries is expected.
		/// </summary>
		public static implicit operator ConstSeries(double value) { return new ConstSeries(value); }

		#region Implementation of Series

		public override int Length { get { return 1; } }

		public override string Text { get { return _value.ToString(); } }

		public override double this[int Bar, SeriesOrder SeriesOrder] { get { return _value; } set {} }

		public override ITimeArr Timestamps { get { return this; } }

		DataPointStyle IPointStyles.this[int Bar, SeriesOrder SeriesOrder] { get { return DataPointStyle.Stub; } }

		DateTime ITimeArr.this[int Bar] { get { return DateTime.MinValue; } }

		#endregion
	}
}
