/*
 * Cache item for one account and contract that holds a chain of trading sessions ordered by date
 * and built from a DataLoad. Loading groups the loaded transactions by business day into sessions,
 * each with its own comparer. It adds an empty session for the load's own position key if none
 * matches, sorts by business day and links each session to the next. The indexer finds a session
 * by day, IncompleteData tells Pairer when to rebuild, and UnpairedTransactions reports the last
 * session's leftovers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.Common;
using BRIRETO.Domain.FuturesPairer.BasicAlgorithm;
using BRIRETO.Domain.FuturesPairer.CommonInterfaces;
using BRIRETO.Domain.FuturesPairer.DataClasses;

namespace BRIRETO.Domain.FuturesPairer.StandardAlgorithm
{
    public class TradingActivity :
            CacheItem<AccountAndContract>,
            AlgorithmDataUnit
    {
        private readonly List<TradingSession> _sessions;
        private readonly PositionKey _Key;
        /// <summary>
        /// A single static comparer instance is shared by every session created through LoadBasic.
        /// </summary>
        private static readonly BasicComparer BasicComparer = new BasicComparer();

        public IEnumerable<TradingSession> Sessions
        {
            get { return _sessions; }
        }

        internal TradingActivity(PositionKey key, IEnumerable<TradingSession> sessions)
        {
            _Key = key;
            _sessions = new List<TradingSession>(sessions);
        }

        public TradingSession this[DateTime businessDay]
        {
            get { return _sessions.Find(x => x.PositionKey.BusinessDay == businessDay); }
        }

        public AccountAndContract Key
        {
            get { return _Key.AccountAndContract; }
        }

        internal static TradingActivity Load(DataLoad dataLoad)
        {
            return Load(dataLoad, businessDay => new IntradayPreferedComparer(businessDay));
        }

        internal static TradingActivity LoadBasic(DataLoad dataLoad)
        {
            return Load(dataLoad, businessDay => BasicComparer);
        }

        private static TradingActivity Load(DataLoad dataLoad, Func<DateTime, IComparer<Transaction>> createComparer)
        {
            var sessions = Tools.GroupBy<DateTime, Transaction>(dataLoad.Transactions, x => x.BusinessDay)
                .Select(g => new TradingSession(g.Left, createComparer(g.Left), g.Right))
                .ToList();
            // Matched with PositionKey.Equals on the whole key, so the batch's own session exists
            // even when it has no transactions yet.
            if( ! sessions.Any(x => x.PositionKey.Equals(dataLoad.PositionKey)))
                sessions.Add(new TradingSession(dataLoad.PositionKey, createComparer(dataLoad.PositionKey.BusinessDay)));
            // Sorting before linking makes NextSession always point forward in time.
            sessions.Sort((x, y) => x.PositionKey.BusinessDay.CompareTo(y.PositionKey.BusinessDay));

            TradingSession prior = null;
            foreach (var session in sessions)
            {
                if (prior != null)
                    prior.NextSession = session;
                prior = session;
            }
            return new TradingActivity(dataLoad.PositionKey, sessions);
        }

        public bool IncompleteData(DateTime businessDay)
        {
            // Also true for a day earlier than the day the activity was loaded for. For example,
            // data loaded for day 5 with a batch for day 3 is reloaded even when a day 3 session
            // exists.
            return this[businessDay] == null || businessDay < _Key.BusinessDay;
        }


        public IEnumerable<Transaction> UnpairedTransactions
        {
            get
            {
                // Guards against an activity built with no sessions; the Load paths always add at
                // least one.
                if (Sessions.Any() == false)
                    return Enumerable.Empty<Transaction>();
                return Sessions.Last().UnpairedTransactions;
            }
        }
    }
}
