/*
 * Collects the widest request while a chart keeps loading history. The start date only moves
 * earlier and the bar count only grows, until Clear resets both. It also keeps a history of
 * request kinds and timestamps of the last request and subscription.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Utils
{
    internal class ChartContinuesLoadingState
    {
        private int _barsNeeded = 0;
        private DateTime _startDate = DateTime.MaxValue;

        /// <summary>
        /// The 2 is only an initial capacity; the stack can hold more.
        /// </summary>
        private Stack<RequestType> _requestHistory = new Stack<RequestType>(2);

        public enum RequestType
        {
            rtTime,
            rtBars
        }

        public DateTime StartDate
        {
            get { return _startDate; }
            // Later dates are ignored. With a start date of May 10, setting May 12 keeps May 10,
            // and setting May 8 replaces it.
            set { if (value < _startDate) _startDate = value; }
        }

        public int BarsNeeded
        {
            get { return _barsNeeded; }
            // Smaller counts are ignored: with 100, setting 50 keeps 100.
            set { if (value > _barsNeeded) _barsNeeded = value; }
        }

        public Stack<RequestType> RequestHistory
        {
            get { return _requestHistory; }
            set { _requestHistory = value; }
        }

        public int OldBarsCount { get; set; }
    
        /// <summary>
        /// Replaces the history with a fresh stack instead of emptying the old one. LastRequest and
        /// LastSubscriptionTime are not reset.
        /// </summary>
        public void Clear()
        {
            _startDate = DateTime.MaxValue;
            _barsNeeded = 0;
            _requestHistory = new Stack<RequestType>(2);
            OldBarsCount = 0;
        }

        private DateTime lastRequest = DateTime.MaxValue;

        public DateTime LastRequest
        {
            get { return lastRequest; }
            set { lastRequest = value; }
        }

        private DateTime lastSubscriptionTime = DateTime.MaxValue;

        public DateTime LastSubscriptionTime
        {
            get { return lastSubscriptionTime; }
            set { lastSubscriptionTime = value; }
        }
    }
}
