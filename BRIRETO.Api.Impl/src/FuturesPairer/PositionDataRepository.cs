/*
 * In-memory store for the pairing algorithm. It keeps the transaction and pair lists and answers
 * Load with the slice relevant to a position's business day. Apply receives each DataPatch,
 * updates the lists and forwards the patch to the supplied callback. PreProcess must run before a
 * pass to reset the accumulated purchase-and-sales difference and cost basis, which Apply then
 * updates. GetRealizedPnL sums pairs still in range, and Archive drops old pairs and transactions
 * that are fully hidden-paired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.FuturesPairer.CommonInterfaces;
using BRIRETO.Domain.FuturesPairer.DataClasses;

namespace BRIRETO.Api.Impl.FuturesPairer
{
    internal class PositionDataRepository : IDataRepository
    {
        /// <summary>
        /// Invoked at the end of Apply for every patch that is not a dummy cost-basis update.
        /// </summary>
        private readonly Action<DataPatch> _applyDataPatch;

        public PurchaseAndSalesDifference CurrentPurchaseAndSalesDifference;
        public CostBasis CurrentCostBasis;

        private readonly List<Transaction> _transactions = new List<Transaction>();
        private readonly List<Pair> _pairs = new List<Pair>();

        public PositionDataRepository (Action<DataPatch> applyDataPatch)
        {
            _applyDataPatch = applyDataPatch;
            // Called while both lists are still empty, at construction.
            DataLoad.PreparePairs(_transactions, _pairs);
            //remove transactions which pair with themselves partially. Could happen when we are loading fill with PrevQty = qty set, but due to multithreading that prev existing fill wasn't processed yet.
            _pairs.RemoveAll(x => x.SellTransaction == null && x.BuyTransaction == null);
        }

        public DataLoad Load(PositionKey positionKey)
        {
            // Returns transactions from the key's business day onward, plus earlier ones that are
            // still unpaired or paired into the next session. Returns pairs whose latest business
            // date is on or after that day.
            return new DataLoad(positionKey,
                _transactions.Where(
                    x => x.BusinessDay >= positionKey.BusinessDay
                        || (x.BusinessDay < positionKey.BusinessDay && (x.UnpairedQty != 0 || x.HasPairedWithNextSession))),
                _pairs.Where(x => x.LatestBusinessDate >= positionKey.BusinessDay)
            );
        }

        public void PreProcess()
        {
            CurrentPurchaseAndSalesDifference = new PurchaseAndSalesDifference();
            CurrentCostBasis = new CostBasis();
        }

        public void Apply(DataPatch dataPatch)
        {
            // The difference accumulates across patches, while the cost basis is replaced by the
            // latest patch's value.
            CurrentPurchaseAndSalesDifference = CurrentPurchaseAndSalesDifference.Add(dataPatch.PurchaseAndSalesDifference);
            CurrentCostBasis = dataPatch.CostBasis;

            // The totals above are updated before this return, so a dummy patch changes the totals
            // but leaves the lists untouched and is not forwarded to the callback.
            if (dataPatch.NewTransactions.Count > 0 && dataPatch.NewTransactions[0].Quantity == 0)
                return; //ignore dummy transaction used to update cost basis

            if (dataPatch.DiscardedPairs.Count > 0)
                _pairs.RemoveAll(dataPatch.DiscardedPairs.Contains);

            if (dataPatch.RemovedTransactions.Count > 0)
            {
                // Removal matches by Id rather than by reference; ToDictionary throws if the patch
                // lists the same Id twice.
                Dictionary<int, Transaction> removedTransactions = dataPatch.RemovedTransactions.ToDictionary(x => x.Id);
                _transactions.RemoveAll(x => removedTransactions.ContainsKey(x.Id));
            }


            _transactions.AddRange(dataPatch.NewTransactions);
            _pairs.AddRange(dataPatch.NewPairs);

            _applyDataPatch.Invoke(dataPatch);
        }

        /// <summary>
        /// Fixed values: no sweep date here, and a currency rate of 1 for every contract.
        /// </summary>
        public DateTime GetLastSweepBusinessDate()
        {
            return DateTime.MinValue;
        }

        public decimal GetCurrencyRate(int contractID)
        {
            return 1.0m;
        }

        internal double GetRealizedPnL(DateTime businessDay)
        {
            List<Pair> purchasePairs =
                _pairs.Where(x => businessDay <= x.LatestBusinessDate).ToList();
            // Sums PurchaseAndSale over pairs whose LatestBusinessDate is on or after businessDay;
            // with no such pairs the result is 0.
            return !purchasePairs.Any() ? 0.0 : purchasePairs.Sum(x => (double)x.PurchaseAndSale);
        }

        internal IEnumerable<Transaction> Archive(DateTime tradeDate)
        {
            // Iterates backwards so RemoveAt does not shift indices still to be visited.
            for (int i = _pairs.Count - 1; i >= 0; i--)
            {
                Pair pair = _pairs[i];
                if (pair.LatestBusinessDate < tradeDate)
                {
                    pair.Archive();
                    _pairs.RemoveAt(i);
                }
            }
            // Drops transactions whose whole quantity is hidden-paired, then returns the live list
            // itself rather than a copy.
            _transactions.RemoveAll(
                x => x.HiddenPairedQty == x.Quantity
                );
            return _transactions;
        }
    }
}
