/*
 * Bundles one position's stored transactions and pairs, copying both into new lists and linking
 * every pair to its buy and sell transactions by Id on construction.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Domain.FuturesPairer.DataClasses
{
    public class DataLoad
    {
        public readonly PositionKey PositionKey;
        public readonly List<Pair> Pairs;
        public readonly List<Transaction> Transactions;

        public DataLoad(PositionKey positionKey, IEnumerable<Transaction> transactions, IEnumerable<Pair> pairs)
        {
            PositionKey = positionKey;
            Transactions = new List<Transaction>(transactions);
            Pairs = new List<Pair>(pairs);
            PreparePairs();
        }

        private void PreparePairs()
        {
            PreparePairs(Transactions, Pairs);
        }

        public static void PreparePairs(IEnumerable<Transaction> transactions, IEnumerable<Pair> pairs)
        {
            // ToDictionary throws if two transactions share an Id.
            var transactionsById = transactions.ToDictionary(x => x.Id);

            foreach (var pair in pairs)
            {
                // A pair is linked only when both its Ids are found; otherwise it keeps no
                // transaction references and neither side is told of it.
                if (transactionsById.TryGetValue(pair.BuyTransactionId, out var buyTransaction)
                    && transactionsById.TryGetValue(pair.SellTransactionId, out var sellTransaction))
                {
                    pair.BuyTransaction = buyTransaction;
                    buyTransaction.AssignPair(pair);

                    pair.SellTransaction = sellTransaction;
                    sellTransaction.AssignPair(pair);
                }
            }
        }
    }
}
