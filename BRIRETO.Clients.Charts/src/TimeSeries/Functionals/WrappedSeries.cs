/*
 * Base for series that decorate another series. By default every property and bar access is
 * forwarded to Original. The indexer first turns the caller's index into a direct one through the
 * virtual ToDirectIndex, so subclasses can remap bars by overriding it.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Functionals
{
	public class WrappedSeries : Series
	{
		#region Protected fields

		protected Series Original;

		#endregion

		#region Public functions

		protected WrappedSeries(Series Original)
		{
			this.Original = Original;
		}

		#endregion

		#region Public properties

		public override string Text { get { return Original.Text; } }

		public override int Length { get { return Original.Length; } }

		public override PointStyles PointStyles { get { return Original.PointStyles; } }

		public override ITimeArr Timestamps { get { return Original.Timestamps; } }

		public override double this[int Bar, SeriesOrder SeriesOrder]
		{
			get
			{
				Bar = ToDirectIndex(Bar, SeriesOrder);
				return Original[Bar, SeriesOrder.Direct];
			}
			set
			{
				Bar = ToDirectIndex(Bar, SeriesOrder);
				Original[Bar, SeriesOrder.Direct] = value;
			}
		}

		public override bool IsEmpty(int PointDirectIndex) { return Original.IsEmpty(PointDirectIndex); }

		#endregion

		/// <summary>
		/// Follows the chain of wrappers down to the first series that is not a WrappedSeries. For
		/// example, an offset over a constant operation over Close returns Close.
		/// </summary>
		public Series Unwind()
		{
			var wrappedSeries = Original as WrappedSeries;
			if (wrappedSeries == null)
			{
				return Original;
			}
			return wrappedSeries.Unwind();
		}
	}
}
