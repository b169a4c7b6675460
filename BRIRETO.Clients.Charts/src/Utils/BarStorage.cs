/*
 * Holds one bar list per timeframe, kept in key order by SortedList using Timeframe's default
 * comparison.
 */
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Utils
{
    public class BarStorage
    {
        #region Bar representations

        private readonly SortedList<Timeframe, BarList> _bars = new SortedList<Timeframe, BarList>();

        /// <summary>
        /// Returns null when there is no list for the timeframe, and adds nothing.
        /// </summary>
        protected BarList TryGet(Timeframe timeframe)
        {
            BarList list = null;
            _bars.TryGetValue(timeframe, out list);
            return list;
        }

        /// <summary>
        /// Creates and stores an empty list on first access, so callers always get a list that
        /// stays attached. The indexer uses this path too.
        /// </summary>
        public BarList Get(Timeframe timeframe)
        {
            var list = TryGet(timeframe);
            if (list == null)
            {
                list = new BarList();
                _bars.Add(timeframe, list);
            }
            return list;
        }

        public void Clear()
        {
            _bars.Clear();
        }

        /// <summary>
        /// Empties the list but keeps its entry, so IsEmpty stays false. Remove drops the entry
        /// itself.
        /// </summary>
        public void Clear(Timeframe timeframe)
        {
            var l = TryGet(timeframe);
            if (l != null)
                l.Clear();
        }

        #endregion

        public BarList this[Timeframe bd]
        {
            get { return Get(bd); }
        }

        internal void Remove(Timeframe tf)
        {
            _bars.Remove(tf);
        }

        public bool IsEmpty
        {
            get { return _bars.Count == 0; }
        }
    }
}
