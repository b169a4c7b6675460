/*
 * Adapts position fills to the generic pairer, set up with the standard algorithm, a single-thread
 * dispatcher, a single-slot cache and a PositionDataRepository. Process turns the fills into
 * transaction batches: one bust batch per inactive fill first, then one batch holding all active
 * fills. It resets the repository totals, runs every batch through the base pairer, and then reads
 * the purchase-and-sales difference, average price and net position back from the repository.
 * Business days come from local time and the base contract's day close. RealizedPnL sums pairs
 * from the current business day onward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Orders.Fills;
using BRIRETO.Domain.FuturesPairer;
using BRIRETO.Domain.FuturesPairer.CommonInterfaces;
using BRIRETO.Domain.FuturesPairer.DataClasses;
using BRIRETO.Domain.FuturesPairer.Implementation;
using BRIRETO.Domain.FuturesPairer.StandardAlgorithm;
using BRIRETO.Api.Impl.Positions;

namespace BRIRETO.Api.Impl.FuturesPairer
{
    internal class PositionPairer : Pairer<StandardAlgorithm, TradingActivity, SingleThreadTaskDispatcher, InMemoryCache<AccountAndContract, TradingActivity>, PositionDataRepository>
    {
        private readonly Contract _contract;

        public PositionPairer(Contract contract, Action<DataPatch> applyDataPatch, ILogger logger)
            : base(new NoTransactionSource(), new PositionDataRepository(applyDataPatch), logger)
        {
            _contract = contract;
        }

        private DateTime GetBusinessDay(DateTime dateTime)
        {
            // Converts to the machine's local time before comparing with DayClose, so the result
            // depends on that time zone.
            dateTime = dateTime.ToLocalTime();
            DateTime businessDay = dateTime.Date;
            TimeSpan timeOfDay = dateTime.TimeOfDay;
            // Times more than two seconds after the day close roll into the next business day.
            // E.g. with a close of 16:00:00, a fill at 16:00:03 counts for the next date, while
            // 16:00:02 stays on the same date.
            if (_contract.BaseContract.DayClose.Add(TimeSpan.FromSeconds(2)) < timeOfDay)
            {
                businessDay = businessDay.AddDays(1);
            }
            return businessDay;
        }

        public PairingResult Process(IEnumerable<PositionFill> fills)
        {
            return Process(GroupBatch(fills));
        }

        private PairingResult Process(IEnumerable<TransactionBatch> batchs)
        {
            // Resets the totals so the result reflects only these batches.
            DataRepository.PreProcess();
            foreach (TransactionBatch batch in batchs)
                base.Process(batch);

            // CashDiff is summed over the run, while AvgPrice and NetPos come from the last cost
            // basis applied; NetPos is cast to int.
            return new PairingResult
                {
                    CashDiff = DataRepository.CurrentPurchaseAndSalesDifference.Total,
                    AvgPrice = (double)DataRepository.CurrentCostBasis.AvgPrice,
                    NetPos = (int)DataRepository.CurrentCostBasis.NetPos
                };
        }

        // break transactions to batches
        private IEnumerable<TransactionBatch> GroupBatch(IEnumerable<PositionFill> fills)
        {
            // handle old system trades becoming inactive
            foreach (PositionFill f in
                fills.Where(x => !x.Active))
            {
                // A bust transaction built from the fill's Id alone, one batch each.
                yield return new TransactionBatch(new List<Transaction>
                    {
                        Transaction.CreateBustTransaction(f.ID.Value)
                    });
            }

            // All active fills go together in one batch after every bust batch; an empty batch is
            // not yielded.
            List<Transaction> batch = fills.Where(x => x.Active).Select(ToTransaction).ToList();
            if (batch.Count > 0)
                yield return new TransactionBatch(batch);
        }

        private Transaction ToTransaction(PositionFill fill)
        {
            // Price and contract size are converted to decimal, and the business day is derived
            // from the fill's timestamp.
            return new Transaction(
                fill.ID.Value,
                0,
                0,
                fill.Timestamp, _contract.ID.Value, 
                fill.Quantity,
                (decimal)fill.Price,
                GetBusinessDay(fill.Timestamp),
                (decimal)_contract.ContractSize,
                _contract.BaseContract.Currency.ID.Value
            );
        }

        public double RealizedPnL
        {
            // Maps the current UTC time to its business day, so pairs whose latest date falls
            // before that day are excluded.
            get { return DataRepository.GetRealizedPnL(GetBusinessDay(DateTime.UtcNow)); }
        }
    }

}
