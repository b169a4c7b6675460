/*
 * Standard deviation over a sliding window, computed from two Summators, one of values and one of
 * squares, as the square root of mean of squares minus squared mean. For example, values 2 and 4
 * give 10 − 9 = 1, so 1.
 */
using System;
using BRIRETO.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators
{
	public class StdDevSummator : ISummator
	{
		private readonly Summator _sum    = new Summator();
		private readonly Summator _square = new Summator();

        public int Start(int start, int window)
        {
            _sum.Start(start, window);
            return _square.Start(start, window);
        }

        public void Add(int indx, double value)
        {
            _sum.Add(indx, value);
            _square.Add(indx, value * value);
        }

		public double Average => _sum.Average;

		public double StdDev
		{
			get
			{
                var avg = _sum.Average;
                var diff = _square.Average - avg * avg;
				// Rounding can make the difference zero or slightly negative, and 0 is returned
				// then rather than NaN from Sqrt.
				if (diff <= 0 || GFTools.EqualDouble(diff, 0, double.Epsilon))
					return 0;

				return Math.Sqrt(diff);
			}
		}
	}
}
