/*
 * Tracks the highest or lowest of the last Window values in a ring buffer. It updates by one
 * comparison and rescans the buffer only when the value being overwritten was the current extreme.
 * Start resets the buffer when asked to begin before Bookmark, the last added index. Add with an
 * index equal to Bookmark overwrites the newest value instead of appending.
 */
using System;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators
{
	public class HighestLowest
    {
		public enum CompareMode { Highest, Lowest }

		internal bool Debug;

		#region Buffer data access properties

		private readonly CompareMode _mode;

		private double[] _buffer;
		private int _loopIndx;
		public int Bookmark = int.MaxValue;

		/// <summary>
		/// The slot at _loopIndx holds the newest value, or after NextLoopIndx on a full buffer,
		/// the oldest one about to be overwritten.
		/// </summary>
		private double LastValue
		{
			get { return _buffer[_loopIndx]; }
			set { _buffer[_loopIndx] = value; }
		}

		#endregion

		#region Public properties

		public double Result { get; private set; } // returns result of min max computing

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

		#endregion

		public HighestLowest(CompareMode mode)
		{
			_mode = mode;
		}
		
		#region Private methods

		private void Add(double value)
		{
			NextLoopIndx();

			// Rescan if this is the first value, or if the evicted oldest value equals Result. For
			// example, with Highest, window 3 and values 5,2,4, adding 3 evicts 5, so the rescan
			// gives 4.
			bool mustRescan = Count == 0;
			if (Count == Window)
			{
				if (GFTools.EqualDouble(LastValue, Result))
					mustRescan = true;
			}

			LastValue = value;
			if (Count < _window) Count++;

			if (mustRescan)
				Scan();
			else
				Result = Func(Result, value);
		}

		private void Scan()
		{
			// Only the first Count slots are read; until the buffer is full, the values occupy
			// slots 0 to Count-1.
			Result = _buffer[0];
			for (int i = 1; i < Count; i++)
				Result = Func(Result, _buffer[i]);
		}

		private void NextLoopIndx()
		{
			_loopIndx++;
			if (_loopIndx == Window)
				_loopIndx = 0;
		}

		public void ReplaceLast(double value)
		{
			// If the replaced value was the extreme, the new one may be smaller or larger, so only
			// a rescan gives the right result.
			var mustRescan = GFTools.EqualDouble(LastValue, Result);
			LastValue = value;

			if (mustRescan)
				Scan();
			else
				Result = Func(Result, value);
		}

		private double Func(double a, double b)
		{
			return _mode == CompareMode.Highest ? Math.Max(a, b) : Math.Min(a, b);
		}

#endregion

#region Methods

		internal void Clear()
		{
			Result = double.NaN;
			Count = 0;
			// Index -1 makes the first NextLoopIndx land on slot 0.
			_loopIndx = -1;
            Bookmark = int.MaxValue;
        }
		
#endregion

#region ISummator
        /// <summary>
        /// Returns 0 when a reset happened, so the caller recomputes from the start.
        /// </summary>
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
#endregion
    }
}
