/*
 * Running exponential average with factor k = 2/(window+1), so window 9 gives 0.2. A start before
 * the last added index resets it.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators
{
	public class EMASummator : ISummator
	{
		public double Average { get; private set; }
		public double Yesterday { get; private set; }
		private double _k;
		private int _bookmark = int.MaxValue;

        public int Start(int start, int window)
        {
		    if (start < _bookmark)
            {
                start = 0;
                _k = 2.0/(window + 1);
                Average = double.NaN;
            }
            return start;
        }

        public void Add(int indx, double value)
        {
            // A repeated index restores the previous average before applying the new value.
            if (indx == _bookmark)
                Average = Yesterday;
            else
            {
                Yesterday = Average;
                _bookmark = indx;
            }

            // While the average is NaN, the first value seeds it.
            Average = double.IsNaN(Average) ? value : Average * (1 - _k) + value * _k;
        }
	}
}
