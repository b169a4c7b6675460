/*
 * Chart view state that is saved as XML: the timeframe, the time at the right edge of the view,
 * the time of the first loaded point and the number of bars in view. MaxValue times mean "not set
 * yet". A new state can be built from an old one when the timeframe changes.
 */
using System;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Utils
{
    public class ChartLoadState
    {
        /// <summary>
        /// Defaults to 5-minute bars.
        /// </summary>
        [XmlSerializable]
        public Timeframe Timeframe = new Timeframe(BarUnit.Minutes, 5);

        private DateTime _ViewRightSideTime = DateTime.MaxValue;
        private DateTime _FirstPointTime = DateTime.MaxValue;
        /// <summary>
        /// Number of bars visible by default.
        /// </summary>
        private int _ViewSize = 140;

        public ChartLoadState()
        {
        }

        public ChartLoadState(Timeframe Initial)
        {
            Timeframe = Initial;
        }

        public ChartLoadState(Timeframe Initial, ChartLoadState OldState)
            : this(Initial)
        {
            // Switching between daily and intraday bars resets the first-point time, because the
            // old value comes from a series with a different kind of time. Between two intraday
            // timeframes it is kept.
            if (Initial.IsDaily != OldState.Timeframe.IsDaily)
            {
                FirstPointTime = DateTime.MaxValue;
            }
            else
            {
                FirstPointTime = OldState.FirstPointTime;
            }
            // The view's right edge and width always carry over.
            ViewRightSideTime = OldState.ViewRightSideTime;
            ViewSize = OldState.ViewSize;
        }

        [XmlSerializable]
        public DateTime ViewRightSideTime
        {
            get { return _ViewRightSideTime; }
            set { _ViewRightSideTime = value; }
        }

        [XmlSerializable]
        public DateTime FirstPointTime
        {
            get { return _FirstPointTime; }
            set { _FirstPointTime = value; }
        }

        [XmlSerializable]
        public int ViewSize
        {
            get { return _ViewSize; }
            set { _ViewSize = value; }
        }
    }
}
