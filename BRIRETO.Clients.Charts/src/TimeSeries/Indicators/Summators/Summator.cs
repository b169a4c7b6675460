/*
 * Sliding-window sum over a ring buffer of Window values. Once the buffer is full, each new value
 * adds itself and subtracts the value it overwrites, so Sum covers only the last Window values.
 * Start resets when asked to begin before Bookmark, the last added index. Add skips NaN, and it
 * replaces rather than appends when the index repeats Bookmark.
 */
using System;
using BRIRETO.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators
{
	public class Summator : ISummator
	{
		#region Buffer data access properties

		private int _loopIndx;

		private double[] _buffer;

		private double LastValue
		{
			get { return _buffer[_loopIndx]; }
			set { _buffer[_loopIndx] = value; }
		}

		#endregion

		#region Public properties

		public double Sum { get; private set; } // returns result of sum

		private int _window = -1;
		public int Window
		{
			get { return _window; }
			set
			{
				if (_window != value)
				{
					_loopIndx = 0;
					_window = value;
					_buffer = new double[_window]; // alloc total buffer size at startup and keep it during summator lifetime
				}
			}
		}

		// returns number of items, that was add to buffer, not greater than Window
		public int Count { get; private set; }

		/// <summary>
		/// NaN when Count is 0.
		/// </summary>
		public double Average => Sum / Count;

		#endregion

		private void Add(double value)
		{
            var delta = value;
		    next_loop_indx();

            // When the buffer is full, the next slot holds the oldest value. For example, window 3
            // holding 1, 2 and 3 with sum 6, then adding 4, gives delta 3 and sum 9.
            if (Count == Window) delta -= _buffer[_loopIndx];

			Sum += delta;
			
			LastValue = value;
			if (Count < _window) Count++;
		}

        private void next_loop_indx()
        {
            _loopIndx++;
            if (_loopIndx == Window)
                _loopIndx = 0;
        }

        public void ReplaceLast(double value)
		{
			// Adjusts Sum by the difference, so Count and the buffer position stay the same.
			Sum += value - LastValue;
			LastValue = value;
		}

		internal void Clear()
		{
			Sum = 0;
			Count = 0;
			_loopIndx = 0;
            Bookmark = int.MaxValue;
        }
		
#region ISummator
        public int Bookmark = int.MaxValue;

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
            // A NaN value neither changes the sum nor moves Bookmark.
            if (double.IsNaN(value)) return;

            if (indx == Bookmark)
                ReplaceLast(value);
            else
            {
                Add(value);
                Bookmark = indx;
            }
        }
#endregion
    }
}
