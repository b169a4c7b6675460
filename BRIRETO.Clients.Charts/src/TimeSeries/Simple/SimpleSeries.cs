/*
 * Exposes a plain double array as a series whose first element sits at direct index _firstIndex.
 * The reported length counts those leading bars too.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Simple
{
	using System;

	public class SimpleSeries : Series
	{
		private readonly double[] _underlyingData;
		private readonly int _firstIndex;

		public SimpleSeries(double[] underlyingData, int firstIndex)
		{
			_underlyingData = underlyingData;
			_firstIndex = firstIndex;
		}

		public override string Text { get { throw new System.Exception("The method or operation is not implemented."); } }

		public override double this[int Index, SeriesOrder SeriesOrder]
		{
			get
			{
				Index = ToDirectIndex(Index, SeriesOrder);
				// All indices before _firstIndex map to element 0. With _firstIndex 3 and five
				// values, Length is 8, direct bar 2 reads element 0, and bar 5 reads element 2.
				return _underlyingData[Math.Max(0, Index - _firstIndex)];
			}
			set
			{
				Index = ToDirectIndex(Index, SeriesOrder);
				// Writes below _firstIndex likewise land on element 0.
				_underlyingData[Math.Max(0, Index - _firstIndex)] = value;
			}
		}

		public override int Length { get { return _underlyingData.Length + _firstIndex; } }

		public override ITimeArr Timestamps { get { throw new System.Exception("The method or operation is not implemented."); } }

		public static explicit operator SimpleSeriesArray(SimpleSeries SimpleSeries) { return new SimpleSeriesArray(SimpleSeries); }
	}
}
