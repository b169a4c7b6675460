/*
 * View models for the performance-analysis screens, built over records from the
 * performance-analysis web service. OpenPosition wraps one fill and exposes its unpaired
 * remainder; its PurchaseAndSale value is refreshed against the latest price through UpdatePrice.
 * PurchaseAndSale joins a pair with its buy and sell fills and orders the two fills by timestamp
 * to decide entry and exit. Statistics exposes precalculated figures read-only and orders by
 * currency ID. Both position types resolve their base contract through the global client on first
 * access and cache it.
 */
using System;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Web_References.PerformanceAnalyzeService;

namespace BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze
{
    internal class OpenPosition
    {
        /// <summary>
        /// Most properties read straight through to this fill.
        /// </summary>
        private readonly Transaction _transaction;
        private IBaseContract _baseContract;

        public OpenPosition(Transaction transaction)
        {
            // Both PurchaseAndSale and CurrentPrice stay 0 until UpdatePrice is called for the
            // first time.
            PurchaseAndSale = 0;
            _transaction = transaction;
            Timestamp = transaction.Timestamp.ToLocalTime();
        }

        public int TransactionID
        {
            get { return _transaction.FillID; }
        }

        public string Symbol
        {
            get { return _transaction.Symbol; }
        }

        public DateTime Timestamp { get; }

        public double Price
        {
            get { return _transaction.Price; }
        }

        public double CurrentPrice { get; private set; }

        public double PurchaseAndSale { get; private set; }

        public int Quantity
        {
            // Removes the paired part while keeping the sign of the fill. For a sell of -5 with
            // PairedQty 2, the result is -5 - (-1 × 2) = -3.
            get { return _transaction.Quantity - Math.Sign(_transaction.Quantity) * _transaction.PairedQty; }
        }

        public int ContractID
        {
            get { return _transaction.ContractID; }
        }

        public IBaseContract BaseContract
        {
            // The contract is fetched on first access and then cached. A null result is not
            // cached, so the lookup repeats on the next access.
            get { return _baseContract ?? (_baseContract = Global.Global.Client.Contracts.Base.Get(BaseContractID.Create(_transaction.BaseContractID))); }
        }

        public double TickSize
        {
            get { return _transaction.TickSize; }
        }

        public void UpdatePrice(Api.Contracts.IPrice price)
        {
            CurrentPrice = price.LastPrice;

            // The sign is +1 for a buy fill, -1 for a sell fill and 0 for a zero quantity, and a
            // zero sign makes the result 0.
            var buySell = Math.Sign(_transaction.Quantity);
            // For a buy with 3 units still open, Price 100, CurrentPrice 102, ContractSize 50 and
            // Rate 1, the result is ((100 × -1) + (102 × 1)) × 50 × 3 × 1 = 300.
            PurchaseAndSale = ((Price * -buySell) + (CurrentPrice * buySell)) * _transaction.ContractSize *
                              Quantity * _transaction.Rate;
        }
    }

    /// <summary>
    /// Describes one paired round trip. Symbol, quantity, profit and base contract come from the
    /// Pair, and the two fills supply times, prices and tick size.
    /// </summary>
    internal class PurchaseAndSale
    {
        private readonly Transaction _buyTransaction;
        private readonly Pair _pair;
        private readonly Transaction _sellTransaction;
        private IBaseContract _baseContract;

        public PurchaseAndSale(Pair pair, Transaction buyTransaction, Transaction sellTransaction)
        {
            _pair = pair;
            _buyTransaction = buyTransaction;
            _sellTransaction = sellTransaction;

            // The local entry and exit times are fixed once here, and Duration is derived from
            // them.
            EntryTime = EntryTransaction.Timestamp.ToLocalTime();
            ExitTime = ExitTransaction.Timestamp.ToLocalTime();
        }

        private Transaction EntryTransaction
        {
            // If the timestamps are equal, EntryTransaction returns the sell fill and
            // ExitTransaction returns the buy fill, so the two fills never collapse into one.
            get { return _buyTransaction.Timestamp < _sellTransaction.Timestamp ? _buyTransaction : _sellTransaction; }
        }

        private Transaction ExitTransaction
        {
            get { return _sellTransaction.Timestamp > _buyTransaction.Timestamp ? _sellTransaction : _buyTransaction; }
        }

        public string Symbol
        {
            get { return _pair.Symbol; }
        }

        public DateTime EntryTime { get; }

        public DateTime ExitTime { get; }

        public TimeSpan Duration
        {
            // Exit is never earlier than entry, so the duration is zero or positive.
            get { return ExitTime - EntryTime; }
        }

        public double EntryPrice
        {
            get { return EntryTransaction.Price; }
        }

        public double ExitPrice
        {
            get { return ExitTransaction.Price; }
        }

        public double PnS
        {
            // The value is taken as reported on the pair and is not recomputed from EntryPrice and
            // ExitPrice.
            get { return _pair.PurchaseAndSale; }
        }

        public int Quantity
        {
            get { return _pair.Quantity; }
        }

        public IBaseContract BaseContract
        {
            get { return _baseContract ?? (_baseContract = Global.Global.Client.Contracts.Base.Get(BaseContractID.Create(_pair.BaseContractID))); }
        }

        public double TickSize
        {
            // The tick size comes from the entry fill only.
            get { return EntryTransaction.TickSize; }
        }
    }

    /// <summary>
    /// A read-only pass-through over service-side statistics. No figure is computed here except the
    /// local-time conversion of MaxDrawdownDate.
    /// </summary>
    internal class Statistics: IComparable<Statistics>
    {
        private readonly PrecalculatedStatistics _statistics;

        public Statistics(PrecalculatedStatistics statistics)
        {
            _statistics = statistics;
        }

        public double AdjustedGrossLoss
        {
            get { return _statistics.AdjustedGrossLoss; }
        }

        public double AdjustedGrossProfit
        {
            get { return _statistics.AdjustedGrossProfit; }
        }

        public double AdjustedNetProfit
        {
            get { return _statistics.AdjustedNetProfit; }
        }

        public double AnnualReturnRate
        {
            get { return _statistics.AnnualReturnRate; }
        }

        public double AnnualReturnRateCapitalization
        {
            get { return _statistics.AnnualReturnRateCapitalization; }
        }

        public double AvgLosingTrade
        {
            get { return _statistics.AvgLosingTrade; }
        }

        public double AvgTradeNetProfit
        {
            get { return _statistics.AvgTradeNetProfit; }
        }

        public double AvgWinningTrade
        {
            get { return _statistics.AvgWinningTrade; }
        }

        public DateTime EndDate
        {
            get { return _statistics.EndDate; }
        }

        public DateTime FromDate
        {
            get { return _statistics.FromDate; }
        }

        public double GrossLoss
        {
            get { return _statistics.GrossLoss; }
        }

        public double GrossProfit
        {
            get { return _statistics.GrossProfit; }
        }

        public InitialLiq InitialLiqInfo
        {
            get { return _statistics.InitialLiqInfo; }
        }

        public double InitialNetLiq
        {
            get { return _statistics.InitialNetLiq; }
        }

        public double LargestLosingSequence
        {
            get { return _statistics.LargestLosingSequence; }
        }

        public double LargestLosingTrade
        {
            get { return _statistics.LargestLosingTrade; }
        }

        public double LargestWinningSequence
        {
            get { return _statistics.LargestWinningSequence; }
        }

        public double LargestWinningTrade
        {
            get { return _statistics.LargestWinningTrade; }
        }

        public int LosingTrades
        {
            get { return _statistics.LosingTrades; }
        }

        public int MaxConsecutiveLosingTrade
        {
            get { return _statistics.MaxConsecutiveLosingTrade; }
        }

        public int MaxConsecutiveWinningTrade
        {
            get { return _statistics.MaxConsecutiveWinningTrade; }
        }

        public int MaxContractsHeld
        {
            get { return _statistics.MaxContractsHeld; }
        }

        public DateTime MaxDrawdownDate
        {
            // Only this date is converted to local time. FromDate and EndDate are returned exactly
            // as received.
            get { return _statistics.MaxDrawdownDate.ToLocalTime(); }
        }

        public double MaxDrawdownPercent
        {
            get { return _statistics.MaxDrawdownPercent; }
        }

        public double MaxDrawdownValue
        {
            get { return _statistics.MaxDrawdownValue; }
        }

        public double MaxNetLiq
        {
            get { return _statistics.MaxNetLiq; }
        }

        public double NetLiq
        {
            get { return _statistics.NetLiq; }
        }

        public double ProfitFactor
        {
            get { return _statistics.ProfitFactor; }
        }

        public double ReturnOnInitialCapital
        {
            get { return _statistics.ReturnOnInitialCapital; }
        }

        public double TotalCommission
        {
            get { return _statistics.TotalCommission; }
        }

        public double TotalNetProfit
        {
            get { return _statistics.TotalNetProfit; }
        }

        public int TradesCount
        {
            get { return _statistics.TradesCount; }
        }

        public long TradingPeriodTicks
        {
            get { return _statistics.TradingPeriodTicks; }
        }

        public int WinningTrades
        {
            get { return _statistics.WinningTrades; }
        }
        public int CurrencyID
        {
            get { return _statistics.InitialLiqInfo.CurrencyID; }
        }

        public string Currency
        {
            get { return _statistics.InitialLiqInfo.Currency; }
        }

        /// <summary>
        /// Orders by currency ID alone, so two statistics in the same currency compare as equal
        /// whatever their figures.
        /// </summary>
        public int CompareTo(Statistics other)
        {
            return CurrencyID.CompareTo(other.CurrencyID);
        }

    }
}
