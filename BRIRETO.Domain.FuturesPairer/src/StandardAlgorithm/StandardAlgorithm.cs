/*
 * Pairs the transactions of a batch inside a TradingActivity. Fills are added to, and busts
 * removed from, the bought or sold list of the session for the batch's business day, and every
 * pair those edits invalidate is collected as discarded. Pairs of any later session are then
 * discarded as well, and the session is zipped into new pairs. If anything changed, unpaired
 * transactions are carried forward session by session through ReplacePast, and each repair is
 * merged into the same DataPatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.Common.Structures;
using BRIRETO.Domain.FuturesPairer.CommonInterfaces;
using BRIRETO.Domain.FuturesPairer.DataClasses;
using BRIRETO.Domain.FuturesPairer.Implementation;

namespace BRIRETO.Domain.FuturesPairer.StandardAlgorithm
{
    public class StandardAlgorithm : Algorithm<TradingActivity>
    {
        /// <summary>
        /// Messages go to the console until SetLogger is called.
        /// </summary>
        private ILogger Logger = new ConsoleLogger();

        public void SetLogger(ILogger logger)
        {
            Logger = logger;
        }

        public TradingActivity Preprocess(DataLoad dataLoad)
        {
            return TradingActivity.Load(dataLoad);
        }

        public DataPatch Pair(TradingActivity tradingActivity, TransactionBatch transactionBatch)
        {
            // The indexer returns null when no session exists for that day; Pairer's GetInputData
            // rebuilds the activity in that case before calling Pair.
            var session = tradingActivity[transactionBatch.PositionKey.BusinessDay];

            var paket = new DataPatch();
            foreach (var item in transactionBatch.Transactions)
            {
                if (item.Quantity == 0)
                    continue;

                // Buys and sells are kept in separate lists of the same session.
                var list = item.IsBuy ? session.Bought : session.Sold;

                IEnumerable<DataClasses.Pair> editedPairs;
                // A null result from Remove or Add marks an unknown bust or a duplicate fill; such
                // a transaction is neither recorded in the patch nor contributes discarded pairs.
                if (item.IsBust)
                {
                    editedPairs = list.Remove(item);
                    if (editedPairs != null)
                    {
                        Logger.Debug("Bust: {0}", item);
                        paket.RemovedTransactions.Add(item);
                    }
                    else
                        Logger.Debug("Unknown bust: {0}", item);
                }
                else
                {
                    editedPairs = list.Add(item);
                    if (editedPairs != null)
                    {
                        Logger.Debug("Fill: {0}", item);
                        paket.NewTransactions.Add(item);
                    }
                    else
                        Logger.Debug("Duplicate fill: {0}", item);
                }
                if (editedPairs != null)
                    paket.DiscardedPairs.AddRange(editedPairs);
            }

            // Pairs already built in later sessions are discarded here and rebuilt by the repair
            // loop below.
            if (session.NextSession != null)
                paket.DiscardedPairs.AddRange(session.DiscardNextSessionPairs());

            var newPairs = session.Zip();
            paket.NewPairs.AddRange(newPairs);

            if (paket.HasChanges)
            {
                Logger.Debug("New transactions: {0}, new pairs: {1}, bust: {2}, discarded pairs: {3}",
                             paket.NewTransactions.Count, paket.NewPairs.Count, paket.RemovedTransactions.Count,
                             paket.DiscardedPairs.Count);
                var currentSession = session;
                // Walks the chain forward, pushing each session's leftovers into the next one, so
                // changes in one session ripple into every later session.
                while (currentSession.NextSession != null)
                {
                    var nextSession = currentSession.NextSession;
                    var repairPacket = RepairFIFO(currentSession, nextSession);
                    paket.Add(repairPacket);
                    currentSession = nextSession;
                }
            }
            return paket;
        }

        private DataPatch RepairFIFO(TradingSession current, TradingSession next)
        {
            // Takes a snapshot of the current session's unpaired transactions before logging their
            // count, unpaired quantity and full quantity, and passing them to the next session.
            var unpairedTransactions = new List<Transaction>(current.UnpairedTransactions);
            Logger.Debug("Move unpaired transactions to the next session {1}: {0}, unpaired qty: {2}, full qty: {3}",
                         unpairedTransactions.Count,
                         next.PositionKey.BusinessDay,
                         unpairedTransactions.Sum(x => x.UnpairedQty),
                         unpairedTransactions.Sum(x => x.AbsoluteQuantity));
            return next.ReplacePast(unpairedTransactions);
        }
    }
}
