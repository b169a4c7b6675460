/*
 * Collects the pair and transaction changes produced by one pairing run, together with the
 * resulting purchase-and-sales difference, cost basis, and account and contract.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Domain.FuturesPairer.DataClasses
{
    public class DataPatch
    {
        public readonly List<Pair> DiscardedPairs = new List<Pair>();
        public readonly List<Pair> NewPairs = new List<Pair>();
        public readonly List<Transaction> RemovedTransactions = new List<Transaction>();
        public readonly List<Transaction> NewTransactions = new List<Transaction>();

        public PurchaseAndSalesDifference PurchaseAndSalesDifference;
        public CostBasis CostBasis;

        public AccountAndContract AccountAndContract;

        public bool HasChanges
        {
            get
            {
                // Only the four lists count; the value fields do not make a patch changed.
                return DiscardedPairs.Any() || NewPairs.Any() || RemovedTransactions.Any() || NewTransactions.Any();
            }
        }

        /// <summary>
        /// Appends the other patch's four lists; its value fields are not copied.
        /// </summary>
        internal void Add(DataPatch dataPatch)
        {
            DiscardedPairs.AddRange(dataPatch.DiscardedPairs);
            NewPairs.AddRange(dataPatch.NewPairs);
            RemovedTransactions.AddRange(dataPatch.RemovedTransactions);
            NewTransactions.AddRange(dataPatch.NewTransactions);
        }
    }
}
