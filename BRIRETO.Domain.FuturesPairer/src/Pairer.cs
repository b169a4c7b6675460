/*
 * Reads transaction batches from a source and hands each one to a task dispatcher. For each batch,
 * the algorithm pairs the transactions against per-account-and-contract data held in a cache. The
 * resulting edit package is written to the repository, and the batch is then completed at the
 * source as succeeded or failed. Cached data is built by the algorithm's Preprocess from a
 * repository load, or from an empty load when preloading is off, and is rebuilt when missing or
 * incomplete for the batch's business day. When the package has changes, it is filled in with a
 * purchase-and-sale difference split at the last sweep date and with the cost basis of what stays
 * unpaired. One algorithm, cache and dispatcher instance serve every batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.FuturesPairer.CommonInterfaces;
using BRIRETO.Domain.FuturesPairer.DataClasses;

namespace BRIRETO.Domain.FuturesPairer
{
    public class Pairer<AlgorithmT, AlgorithmDataUnitT, TaskDispatcherT, CacheT, DataRepositoryT>
        where AlgorithmT : Algorithm<AlgorithmDataUnitT>, new()
        where AlgorithmDataUnitT : CacheItem<AccountAndContract>, AlgorithmDataUnit
        where CacheT : Cache<AccountAndContract, AlgorithmDataUnitT>, new()
        where TaskDispatcherT : ITaskDispatcher, new()
        where DataRepositoryT : IDataRepository
    {
        protected readonly DataRepositoryT DataRepository;
        private readonly AlgorithmT _algorithm;
        private readonly CacheT _cache;
        private readonly ITaskDispatcher _taskDispatcher;
        private readonly ILogger _logger;
        private readonly bool _isPreloadFromDb;
        private readonly TransactionSource _transactionSource;

        public Pairer(TransactionSource transactionSource, DataRepositoryT dataRepository, ILogger logger)
            : this(transactionSource, dataRepository, logger, true)
        {
        }

        /// <summary>
        /// With isPreloadFromDB false, cache entries start from an empty DataLoad instead of
        /// repository history; the three-argument constructor passes true.
        /// </summary>
        public Pairer(TransactionSource transactionSource, DataRepositoryT dataRepository, ILogger logger, bool isPreloadFromDB)
        {
            _transactionSource = transactionSource;
            DataRepository = dataRepository;
            _logger = logger;
            _isPreloadFromDb = isPreloadFromDB;

            _algorithm = new AlgorithmT();
            _cache = new CacheT();
            _taskDispatcher = new TaskDispatcherT();
            // The algorithm logs through the same logger as the pairer.
            _algorithm.SetLogger(logger);
        }

        public void Process()
        {
            _logger.Info("Start reading transactions");
            foreach (var batch in _transactionSource.GetTransactions())
            {
                // Copied into a loop-local so each dispatched closure captures its own batch
                // rather than a shared loop variable.
                var _transactionBatch = batch;
                _taskDispatcher.Dispatch(() =>
                    {
                        Process(_transactionBatch);
                        return;
                    });
            }
            _logger.Info("Stop reading transactions");
        }

        protected void Process(TransactionBatch batch)
        {
            // Every log line written while this batch is processed is scoped under its position
            // key.
            using (_logger.Stack("session", batch.PositionKey))
            {
                try
                {
                    MakePairing(batch);
                    // The batch is marked successful only after pairing and the repository write
                    // have both finished. Any exception, including one thrown by this call, leads
                    // to Complete with false.
                    _transactionSource.Complete(batch, true);
                }
                catch (Exception exc)
                {
                    _logger.Error(exc);
                    _transactionSource.Complete(batch, false);
                }
            }
        }

        protected CostBasis GetCurrentCostBasis(PositionKey positionKey)
        {
            // May load data and populate the cache as a side effect, just as batch processing
            // does.
            var inputData = GetInputData(positionKey);
            return CalculateCost(inputData.UnpairedTransactions);
        }

        private void MakePairing(TransactionBatch batch)
        {
            var firstTrans = batch.Transactions[0];

            // Lag is measured from the first transaction only, and busts are skipped. For example,
            // a fill executed at 10:00:00 that is handled at 10:00:05 logs "behind 5 seconds"; at
            // 3 seconds or less nothing is logged.
            if (firstTrans.IsBust == false)
            {
                var dif = (DateTime.Now - firstTrans.ExecutionDateTime).TotalSeconds;
                if (dif > 3)
                    _logger.Info("We are behind {0} seconds", dif);
            }

            var inputData = GetInputData(batch.PositionKey);
            var editPackage = _algorithm.Pair(inputData, batch);
            if (editPackage.HasChanges)
            {
                editPackage.PurchaseAndSalesDifference = CalculatePnS(
                    editPackage.NewPairs, editPackage.DiscardedPairs, batch);
                // Read after Pair, so it reflects the unpaired transactions as Pair has just left
                // them in the cached data unit.
                editPackage.CostBasis = CalculateCost(inputData.UnpairedTransactions);
                editPackage.AccountAndContract = batch.PositionKey.AccountAndContract;
                _logger.Debug("Cost Basis: {0:c}, P&S: {1:c} swept, {2:c} unswept",
                              editPackage.CostBasis.AvgPrice, editPackage.PurchaseAndSalesDifference.Swept,
                              editPackage.PurchaseAndSalesDifference.Unswept);
                DataRepository.Apply(editPackage);
            }
        }

        /// <summary>
        /// Signs quantities, so buys are positive and sells negative, and returns the
        /// value-weighted average over the net position. Example: buy 2 at 100 and sell 1 at 110
        /// give net 1 and total 200 − 110 = 90, so AvgPrice is 90. A flat net position returns
        /// default(CostBasis).
        /// </summary>
        protected CostBasis CalculateCost(
            IEnumerable<Transaction> unpairedTransactions)
        {
            long netPosition = 0L;
            decimal totalValue = default(decimal);
            foreach (var item in unpairedTransactions)
            {
                long qty = item.UnpairedQty;
                if (!item.IsBuy)
                    qty = -qty;
                netPosition += qty;
                totalValue += qty*item.Price;
            }
            if (netPosition != 0)
                return new CostBasis
                    {
                        NetPos = netPosition,
                        AvgPrice = totalValue/netPosition
                    };
            return default(CostBasis);
        }

        /// <summary>
        /// Every new and discarded pair gets its purchase-and-sale value from the contract's
        /// currency rate. Swept and Unswept are each the new-pair total minus the discarded-pair
        /// total, split by whether the pair's latest business date falls on or before the last
        /// sweep business date.
        /// </summary>
        private PurchaseAndSalesDifference CalculatePnS(
            IEnumerable<Pair> newPairs, IEnumerable<Pair> discardedPairs,
            TransactionBatch transactionBatch)
        {
            decimal exchangeRate = DataRepository.GetCurrencyRate(
                transactionBatch.PositionKey.ContractID);
            foreach (var item in newPairs.Concat(discardedPairs))
                item.CalculatePurchaseAndSale(exchangeRate);

            DateTime lastRunDate = DataRepository.GetLastSweepBusinessDate();
            return new PurchaseAndSalesDifference
                {
                    Swept = GetSweptPairs(newPairs, lastRunDate).Sum(x => x.PurchaseAndSale) -
                            GetSweptPairs(discardedPairs, lastRunDate).Sum(x => x.PurchaseAndSale),
                    Unswept = GetUnsweptPairs(newPairs, lastRunDate).Sum(x => x.PurchaseAndSale) -
                              GetUnsweptPairs(discardedPairs, lastRunDate).Sum(x => x.PurchaseAndSale),
                };
        }

        private IEnumerable<Pair> GetSweptPairs(IEnumerable<Pair> pairs, DateTime lastRunBusinessDate)
        {
            // A pair dated exactly on the last sweep date counts as swept.
            return pairs.Where(x => x.LatestBusinessDate <= lastRunBusinessDate);
        }

        private IEnumerable<Pair> GetUnsweptPairs(IEnumerable<Pair> pairs, DateTime lastRunBusinessDate)
        {
            return pairs.Where(x => x.LatestBusinessDate > lastRunBusinessDate);
        }

        private AlgorithmDataUnitT GetInputData(PositionKey positionKey)
        {
            // The cache is keyed by account and contract only, so the business day is checked
            // separately through IncompleteData. A rebuild replaces the whole entry.
            var item = _cache.Get(positionKey.AccountAndContract);
            if (item == null || item.IncompleteData(positionKey.BusinessDay))
            {
                var dataLoad = ObtainDataLoad(positionKey);
                item = _algorithm.Preprocess(dataLoad);
                _cache.Set(item);
            }
            return item;
        }

        private DataLoad ObtainDataLoad(PositionKey positionKey)
        {
            // Without preloading, the load carries only the position key, with no transactions or
            // pairs.
            return _isPreloadFromDb ? DataRepository.Load(positionKey) : new DataLoad(positionKey, Enumerable.Empty<Transaction>(), Enumerable.Empty<Pair>());
        }
    }
}
