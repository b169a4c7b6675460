/*
 * Balance keeps one currency's totals for either an account or an allocation block. Cash and net
 * liquidating value come from CashBalanceMsg snapshots, and statement figures come from
 * StatementBalanceMsg. P/L, margin and option values are summed from positions or from other
 * balances. The Add and UpdateSumTotal methods only ever add, so a caller rebuilding totals must
 * first reset them with Clear or ClearNetLiquidatingValue. Most getters call RefreshPL first,
 * which asks the owning Account, if any, to refresh before the stored sum is read.
 */
namespace BRIRETO.Api.Impl.Balances
{
    using System;
    using System.Linq;
    using Collections.Dictionaries;
    using BRIRETO.Api.Currencies;
    using BRIRETO.Api.Impl.Allocation;
    using LanguageExt;
    using Margins;
    using Msgs.Order.Received.Accounts;
    using Positions;
    using BRIRETO.Api.Impl.Accounts;
    using BRIRETO.Collections.Lists;
    using static LanguageExt.Prelude;

    internal class Balance
    {
        public ICurrency Currency { get; }

        public string Spec { get; }

        // Note: We get P/L updates at unpredictable rate and times - whenever a price change arrives.
        // So to avoid constantly recalculating the sums of all positions when we get our balance updates
        // we instead do that when p/l properties are explicitly accessed. Calculating the P/L on-demand
        // instead instead of possibly dozens of times per second under heavy price load.
        private double _realizedPnL;
        public double RealizedPnL { get { RefreshPL(); return _realizedPnL; } }

        private double _openPnL;
        public double OpenPnL { get { RefreshPL(); return _openPnL; } }

        private double _futPnL;
        public double FutPnL { get { RefreshPL(); return _futPnL; } }

        private double _optPnL;
        public double OptPnL { get { RefreshPL(); return _optPnL; } }

        private double _equityPnL;

        private double _settlePnL;
        public double SettlePnL { get { RefreshPL(); return _settlePnL; } }

        private double _netLiquidatingValue;
        /// <summary>
        /// Holds either the Amount from the latest accepted cash snapshot or a sum built by
        /// UpdateSumTotal or AddBalance.
        /// </summary>
        public virtual double NetLiquidatingValue {
            get {
                RefreshPL();
                return _netLiquidatingValue;
            }
        }

        /// <summary>
        /// Derived on each read rather than stored. For example, Cash 1000, OpenPnL 50 and
        /// CostBasis 200 give 1250.
        /// </summary>
        public double NetLiq => Cash + OpenPnL + CostBasis;

        /// <summary>
        /// Null means no explicit cash figure is held, either because none has arrived or because
        /// ClearNetLiquidatingValue ran. Cash then derives a value instead.
        /// </summary>
        private double? _cash;

        /// <summary>
        /// Each of the two internal constructors sets exactly one of Account and AllocationBlock;
        /// the other stays None.
        /// </summary>
        public LanguageExt.Option<Account> Account { get; } = LanguageExt.Prelude.None;
        public LanguageExt.Option<AllocationBlock> AllocationBlock { get; } = LanguageExt.Prelude.None;

        /// <summary>
        ///     Statement balance is never manipulated by BalanceUpdates, only explicitly changed
        /// </summary>
        public bool HasStatement => StatementNetLiq.HasValue && StatementNetLiqRate.HasValue && StatementNetLiqDate.HasValue;
        /// <summary>
        /// The setter is internal, so code elsewhere in the assembly can change this value without
        /// going through the date check in Update(StatementBalanceMsg).
        /// </summary>
        public double? StatementNetLiq { get; internal set; }
        public double? StatementNetLiqRate { get; private set; }
        private DateTime? StatementNetLiqDate { get; set; }

        /// <summary>
        /// Falls back to NetLiquidatingValue minus SettlePnL when no cash figure is held. For
        /// example, a value of 5000 with settle P/L of 300 gives 4700.
        /// </summary>
        public double Cash { get { RefreshPL(); return _cash ?? NetLiquidatingValue - SettlePnL; } }

        private double _maintenanceMargin;
        public double MaintenanceMargin { get { RefreshPL(); return _maintenanceMargin; } }

        private double _initialMargin;
        public double InitialMargin { get { RefreshPL(); return _initialMargin; } }

        public PortfolioMargin PortfolioMargin { get; internal set; }

        public double LongCallOptionsValue { get; private set; }
        public double LongPutOptionsValue { get; private set; }
        public double ShortCallOptionsValue { get; private set; }
        public double ShortPutOptionsValue { get; private set; }
        public double CostBasis { get; private set; }

        private double _hypoPnL;
        public double HypoPnL { get { RefreshPL(); return _hypoPnL; } }

        /// <summary>
        /// Keyed by snapshot ID, so a repeated ID replaces the earlier message. Every received
        /// message is kept here, including ones that Update does not apply.
        /// </summary>
        private readonly SafeSortedList<long, CashBalanceMsg> _balanceHistory;

        internal Balance(ICurrency currency, Account account) : this(currency, account.Spec)
        {
            Account = account;
        }

        internal Balance(ICurrency currency, AllocationBlock allocationBlock) : this(currency, allocationBlock.Name)
        {
            AllocationBlock = allocationBlock;
        }

        private Balance(ICurrency currency, string spec)
        {
            Currency = currency ?? throw new ArgumentNullException(nameof(currency));
            Spec = spec ?? throw new ArgumentNullException(nameof(spec));
            // The lambda captures this, so PortfolioMargin always sees the current sum of the four
            // option values, not the values at construction.
            PortfolioMargin = new PortfolioMargin(() => LongCallOptionsValue + LongPutOptionsValue + ShortCallOptionsValue+ShortPutOptionsValue);
            _balanceHistory = new SafeSortedList<long, CashBalanceMsg>();
        }

        public double? GetCashAt(DateTime date)
        {
            // Walks the history from the highest snapshot ID downward and takes the first message
            // dated strictly before the given date. The order follows snapshot IDs, not dates. It
            // returns null when the history is empty or no message is early enough.
            var balance = _balanceHistory.LockedValues.Reverse().FirstOrDefault(b => b.Date < date);
            return balance?.Cash;
        }

        /// <summary>
        /// Resets only the position-derived sums. Net liquidating value, cash, statement fields,
        /// history and PortfolioMargin are left untouched. Setting _snapshotID to 0 means the next
        /// cash message is accepted whatever its ID.
        /// </summary>
        internal virtual void Clear()
        {
            _futPnL = _optPnL = _openPnL = _equityPnL = _realizedPnL = _settlePnL = _maintenanceMargin = _initialMargin = _hypoPnL = 0;
            CostBasis = 0;
            ShortPutOptionsValue = 0;
            LongPutOptionsValue = 0;
            ShortCallOptionsValue = 0;
            LongCallOptionsValue = 0;
            _snapshotID = 0;
        }

        internal void ClearNetLiquidatingValue()
        {
            _netLiquidatingValue = 0;
            _cash = null;
        }

        private long _snapshotID;
        internal bool Update(CashBalanceMsg cashBalanceMsg)
        {
            // Stored before the freshness check, so GetCashAt can see even messages that are not
            // applied.
            _balanceHistory[cashBalanceMsg.SnapshotID] = cashBalanceMsg;

            // Only update if the message arrived with the newest snapshot id or the first message ever
            if (_snapshotID == 0 || cashBalanceMsg.SnapshotID == 0 || _snapshotID < cashBalanceMsg.SnapshotID || !_cash.HasValue)
            {
                // A message with ID 0 is always applied and sets _snapshotID back to 0, so the
                // message after it is also applied. When no cash is held, a stale ID is accepted
                // too. For example, with ID 7 held, a message with ID 5 returns false, and one
                // with ID 9 is applied.
                _snapshotID = cashBalanceMsg.SnapshotID;
                _netLiquidatingValue = cashBalanceMsg.Amount;
                _cash = cashBalanceMsg.Cash;
                return true;
            }

            return false;
        }

        /// <summary>
        ///     Returns true if the balance was changed
        /// </summary>
        internal bool Update(StatementBalanceMsg balanceMsg)
        {
            // Only update with newer messages
            if (StatementNetLiqDate != null && balanceMsg.Date < StatementNetLiqDate)
            {
                // Only strictly older statements are rejected. A statement with the same date
                // overwrites the current one and still reports a change.
                return false;
            }

            StatementNetLiq = balanceMsg.NetLiquidatingValue;
            StatementNetLiqRate = balanceMsg.CurrencyRate;
            StatementNetLiqDate = balanceMsg.Date;
            return true;
        }

        internal void UpdateSumTotal(Balance balance, ICurrency baseCurrency)
        {
            // Converts into the base currency through the ratio of current prices. For example, a
            // price of 1.25 against a base of 1.0 makes a value of 100 add 125. Reading
            // balance.NetLiquidatingValue also refreshes that part's P/L.
            var rate = balance.Currency.CurrentPrice / baseCurrency.CurrentPrice;

            _netLiquidatingValue += balance.NetLiquidatingValue * rate;
            // Parts without an explicit cash figure add nothing here, so this total's cash can
            // stay null and fall back to its derived value.
            if (balance._cash.HasValue)
            {
                _cash = (_cash ?? 0) + (balance.Cash * rate);
            }
        }

        /// <summary>
        /// Uses the position's Currency-prefixed figures; AddPositionNonCurrency takes the plain
        /// ones instead.
        /// </summary>
        internal void AddPositionCurrency(Position pos)
        {
            _openPnL += pos.CurrencyOTE;

            CostBasis += pos.CurrencyCostBasis;

            // Options add 0 to futures P/L; their OTE goes to _optPnL further down.
            _futPnL += pos.Contract.IsOption ? 0 : pos.CurrencyOTE;

            _realizedPnL += pos.CurrencyNetGain;
            _settlePnL += pos.CurrencySettlePnL;
            _hypoPnL += pos.CurrencyHypoPnL;
            _maintenanceMargin += pos.CurrencyMaintenanceMargin;
            _initialMargin += pos.CurrencyInitialMargin;

            // Non-option positions stop here, after the sums that every position feeds.
            if (!pos.Contract.IsOption)
                return;

            _optPnL += pos.CurrencyOTE;
            if (pos.Contract.IsPut)
            {
                // Only a positive net volume counts as long. Zero or negative volume is added to
                // the short value.
                if (pos.Net.Volume > 0)
                    LongPutOptionsValue += pos.CurrencyMarketValue;
                else
                    ShortPutOptionsValue += pos.CurrencyMarketValue;
            }
            else
            {
                if (pos.Net.Volume > 0)
                    LongCallOptionsValue += pos.CurrencyMarketValue;
                else
                    ShortCallOptionsValue += pos.CurrencyMarketValue;
            }
        }

        internal void AddPositionNonCurrency(Position pos)
        {
            _openPnL += pos.OTE;

            CostBasis += pos.CostBasis;

            _futPnL += pos.Contract.IsOption ? 0 : pos.OTE;

            _realizedPnL += pos.NetGain;
            _settlePnL += pos.SettlePnL;
            _hypoPnL += pos.HypoPnL;
            _maintenanceMargin += pos.MaintenanceMargin;
            _initialMargin += pos.InitialMargin;
            if (!pos.Contract.IsOption)
                return;

            _optPnL += pos.OTE;

            if (pos.Contract.IsPut)
            {
                if (pos.Net.Volume > 0)
                    LongPutOptionsValue += pos.MarketValue;
                else
                    ShortPutOptionsValue += pos.MarketValue;
            }
            else
            {
                if (pos.Net.Volume > 0)
                    LongCallOptionsValue += pos.MarketValue;
                else
                    ShortCallOptionsValue += pos.MarketValue;
            }
        }

        /// <summary>
        /// The caller supplies the rate. Most fields are read directly without a refresh, but
        /// part.Cash does refresh and may derive a value. Unlike UpdateSumTotal, this always leaves
        /// _cash non-null.
        /// </summary>
        internal void AddBalance(Balance part, double rate)
        {
            _realizedPnL += part._realizedPnL * rate;
            _openPnL += part._openPnL * rate;
            _settlePnL += part._settlePnL * rate;
            _hypoPnL += part._hypoPnL * rate;
            _netLiquidatingValue += part._netLiquidatingValue * rate;

            _cash = (_cash ?? 0) + (part.Cash * rate);

            _initialMargin += part._initialMargin * rate;
            _maintenanceMargin += part._maintenanceMargin * rate;

            _equityPnL += part._equityPnL * rate;
            _futPnL += part._futPnL * rate;
            _optPnL += part._optPnL * rate;

            CostBasis += part.CostBasis * rate;
            LongPutOptionsValue += part.LongPutOptionsValue * rate;
            ShortPutOptionsValue += part.ShortPutOptionsValue * rate;
            LongCallOptionsValue += part.LongCallOptionsValue * rate;
            ShortCallOptionsValue += part.ShortCallOptionsValue * rate;
            PortfolioMargin.Add(part.PortfolioMargin);
        }

        private void RefreshPL()
        {
            // Allocation-block balances have no Account, so for them this does nothing and the
            // getters return whatever was last summed.
            Account.IfSome(account => account.RefreshPL());
        }
    }
}
