using System;
using System.Linq;
using BRIRETO.Domain.FuturesPairer.DataClasses;
using BRIRETO.Domain.FuturesPairer.StandardAlgorithm;
using Xunit;

namespace BRIRETO.Tests.FuturesPairer
{
    public class PairingTests
    {
        private static readonly DateTime Day = new DateTime(2024, 5, 6);

        private static Transaction Fill(int id, long qty, decimal price, int minute) =>
            new Transaction(id, 7, id, Day.AddHours(9).AddMinutes(minute), 42, qty, price, Day, 50m, 1);

        [Fact]
        public void IntradayFillsPairCheapestFirstAndGiveRealizedPnL()
        {
            var algorithm = new StandardAlgorithm();
            var activity = algorithm.Preprocess(new DataLoad(new PositionKey(7, 42, Day), new Transaction[0], new Pair[0]));
            var patch = algorithm.Pair(activity, new TransactionBatch(new[] { Fill(1, 2, 100m, 0), Fill(2, -1, 105m, 1), Fill(3, -1, 98m, 2) }));

            Assert.Equal(3, patch.NewTransactions.Count);
            var pairs = patch.NewPairs;
            Assert.Equal(2, pairs.Count);
            Assert.All(pairs, p => Assert.Equal(1, p.BuyTransactionId));
            Assert.Equal(new[] { 3, 2 }, pairs.Select(p => p.SellTransactionId));   // sold at 98 pairs before 105
            Assert.All(pairs, p => Assert.Equal(1L, p.Quantity));

            pairs.ForEach(p => p.CalculatePurchaseAndSale(1m));
            Assert.Equal(new[] { -100m, 250m }, pairs.Select(p => p.PurchaseAndSale));   // (98-100)*50, (105-100)*50
            Assert.Equal(0, activity[Day].UnpairedTransactions.Sum(t => t.UnpairedQty));

            // a cheaper sell ranks before the one at 105: that pair is discarded and the buy pairs with 101 instead
            var next = algorithm.Pair(activity, new TransactionBatch(new[] { Fill(4, -3, 101m, 3) }));
            Assert.Equal(2, next.DiscardedPairs.Single().SellTransactionId);
            Assert.Equal(4, next.NewPairs.Single().SellTransactionId);
            Assert.Equal(3L, activity[Day].UnpairedTransactions.Sum(t => t.UnpairedQty));   // 2 left at 101, 1 at 105

            pairs[1].CalculatePurchaseAndSale(0.5m);
            Assert.Equal(125m, pairs[1].PurchaseAndSale);
        }
    }
}
