/*
 * Holds the buy and sell transactions of one account, contract and business day, pairs them, and
 * passes still-open trades to the following session. Assigning NextSession copies qualifying
 * transactions into that session's sorted lists. ReplacePast rebuilds this session's pairs after
 * earlier-day transactions change. DiscardNextSessionPairs walks the chain forward, collecting
 * pairs that reach past each session's day.
 */
using BRIRETO.Domain.FuturesPairer.DataClasses;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Domain.FuturesPairer.StandardAlgorithm
{
    public class TradingSession
    {
        public readonly PositionKey PositionKey;
        private TradingSession _nextSession;
        public readonly TransactionList Bought;
        public readonly TransactionList Sold;

        public TradingSession(PositionKey positionKey, IComparer<Transaction> comparer)
        {
            PositionKey = positionKey;

            Bought = new TransactionList(positionKey.BusinessDay, comparer);
            Sold = new TransactionList(positionKey.BusinessDay, comparer);
        }

        /// <summary>
        /// Account and contract come from the first transaction, so the sequence must not be empty;
        /// the business day comes from the argument, not from the transactions.
        /// </summary>
        public TradingSession(DateTime businessDay, IComparer<Transaction> comparer, IEnumerable<Transaction> transactions)
        {
            var dummyPositionKey = transactions.FirstOrDefault().PositionKey;
            PositionKey = new PositionKey(dummyPositionKey.Account, dummyPositionKey.ContractID, businessDay);

            Bought = new TransactionList(PositionKey.BusinessDay, comparer, transactions.Where(x => x.IsBuy));
            Sold = new TransactionList(PositionKey.BusinessDay, comparer, transactions.Where(x => !x.IsBuy));
        }

        public TradingSession NextSession
        {
            get => _nextSession;
            set
            {
                _nextSession = value;
                if (_nextSession != null)
                {
                    // A transaction is carried forward when it still has unpaired quantity, or
                    // when HasPairedWith finds a counterpart dated on or after the next session's
                    // day, so that pair can be rebuilt there.
                    Func<Transaction, bool> predicate = x => x.UnpairedQty != 0 || x.HasPairedWith(p => p.BusinessDay >= _nextSession.PositionKey.BusinessDay);
                    _nextSession.Bought.AddRange(Bought.Where(predicate));
                    _nextSession.Sold.AddRange(Sold.Where(predicate));
                }
            }
        }

        public IEnumerable<Transaction> UnpairedTransactions => Bought.UnpairedTransactions.Concat(Sold.UnpairedTransactions);

        public IEnumerable<Transaction> AllTransactions => Bought.Concat(Sold);

        internal IEnumerable<Pair> Zip()
        {
            return Bought.Zip(Sold);
        }

        internal DataPatch ReplacePast(IEnumerable<Transaction> pastTransactions)
        {
            var patch = new DataPatch();
            // Concat is lazy and AddRange drains it in order: old-day transactions are removed
            // first, then each past transaction is inserted, and every pair these steps break is
            // collected as discarded.
            patch.DiscardedPairs.AddRange(
                Bought.RemovePastSessionTransactions()
                    .Concat(Sold.RemovePastSessionTransactions())
                    .Concat(pastTransactions.Where(x => x.IsBuy).SelectMany(x => Bought.Add(x))
                    .Concat(pastTransactions.Where(x => !x.IsBuy).SelectMany(x => Sold.Add(x))))
                );
            // Pairing runs only after the chain above is fully consumed, so it sees the rebuilt
            // lists.
            patch.NewPairs.AddRange(Zip());
            return patch;
        }

        internal List<Pair> DiscardNextSessionPairs()
        {
            var removedPairs = Bought.DiscardNextSessionPairs().Concat(Sold.DiscardNextSessionPairs()).ToList();
            if (NextSession != null)
            {
                // Recurses through every later session linked by NextSession.
                removedPairs.AddRange(NextSession.DiscardNextSessionPairs());
            }
            return removedPairs;
        }
    }
}
