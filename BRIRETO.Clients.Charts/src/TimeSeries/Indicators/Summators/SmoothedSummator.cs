/*
 * Keeps a smoothed running sum. Until Window values are in, values are simply added. After that,
 * each value adds value minus the current average, so Sum becomes Sum·(1 − 1/Window) + value. For
 * example, window 3 and sum 30 with a new value 12 gives 30 + (12 − 10) = 32.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators
{
	public class SmoothedSummator : ISummator
	{
		private int _window = -1;

		public double Sum { get; private set; }
		public int Window
		{
			get { return _window; }
			set
			{
				if (_window != value)
					_window = value;
			}
		}
		public int Count { get; private set; }
		/// <summary>
		/// With Count 0 this is 0/0, which is NaN.
		/// </summary>
		public double Average => Sum / Count;

		private double _lastDelta;
		private bool _lastFull;
		public int Bookmark = int.MaxValue;

		private void Add(double value)
		{
			var delta = value;
			// Remembers whether this add used the smoothed rule, so ReplaceLast can repeat the
			// same rule.
			_lastFull = Count == Window;

			if (Count == Window)
			{
				_lastDelta = delta - Average;
				Sum += _lastDelta;
			}
			else
			{
				Sum += _lastDelta = value;
			}

			if (Count < _window) Count++;
		}

		public void ReplaceLast(double value)
		{
			Sum -= _lastDelta;
			// After the last delta is removed, Sum/Count is the same average the original add
			// used, because Count does not change once full.
			_lastDelta = _lastFull ? value - Sum / Count : value;
			Sum += _lastDelta;
		}

		internal void Clear()
		{
			Sum = 0;
			Count = 0;
			_lastDelta = 0;
            Bookmark = int.MaxValue;
        }

        public int Start(int start, int window)
        {
            if (start < Bookmark)
            {
                start = 0;
				Window = window;
			    Clear();
			}
		    return start;
        }

        public void Add(int indx, double value)
        {
            if (indx == Bookmark)
                ReplaceLast(value);
            else
            {
                Add(value);
                Bookmark = indx;
            }
        }

    }
}
