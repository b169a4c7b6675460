/*
 * Combines the accounts of a group of allocation items into one view of balances and positions.
 * Items without an account are dropped first, and every cache and the account-ID filter work from
 * that filtered list. The total balance, the detailed positions and the aggregated average
 * positions are built lazily and cached until an event for a member account resets them.
 * Per-currency balances are cached differently: they are rebuilt on every read of Balances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Balances;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Margins;
using BRIRETO.Api.Impl.Positions;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.AllocBlock;
using BRIRETO.Domain.Common.Structures;
using Position = BRIRETO.Api.Impl.Positions.Position;

namespace BRIRETO.Api.Impl.Allocation
{
    #region AllocationBlock

    internal class AllocationBlock
    {

        #region Fields

        /// <summary>
        /// Per-currency sums kept between reads of Balances, so existing Balance objects are
        /// cleared and refilled rather than replaced.
        /// </summary>
        private readonly IDictionary<ICurrency, Balance> _balances = new Dictionary<ICurrency, Balance>();
        private readonly Func<long> _getCurrentAvgPositionRevision;
        private readonly IWeakAvgPositionChangedEvent _weakAvgPositionChangedEvent;
        private readonly IWeakAccountSummaryChangedEvent _weakAccountSummaryChangedEvent;
        private readonly IWeakOrderFilledEvent _weakOrderFilledEvent;
        private readonly LazyValue<Dictionary<Contract, IReadOnlyList<Position>>> _detailedPositions;
        private readonly LazyValue<List<IPosition>> _aggregatedAveragePositions;
        private readonly LazyValue<Balance> _totalBalance;
        /// <summary>
        /// IDs of member accounts; events for any other account are ignored, so only these accounts
        /// invalidate the caches.
        /// </summary>
        private readonly HashSet<AccountID> _accounts;

        #endregion

        #region Properties

        public string Name { get; }
        public AllocationRule Rule { get; }
        public IReadOnlyList<AllocationBlockItem> Items { get; }
        public IReadOnlyDictionary<Contract, IReadOnlyList<Position>> DetailedPositions => _detailedPositions.Value;
        /// <summary>
        /// Builds a new dictionary on each read; keys cannot repeat because the cached list holds
        /// one position per contract.
        /// </summary>
        public IReadOnlyDictionary<Contract, ABAggregatedPosition> AvgPositions =>
            GetAggregatedAvgPositions().ToDictionary(pos => pos.Contract, pos => (ABAggregatedPosition)pos);

        public Balance TotalBalance => _totalBalance.Value;
        /// <summary>
        /// Counts only items that kept an account after filtering.
        /// </summary>
        public int TotalLots => Items.Sum(item => item.Lots);
        public IReadOnlyDictionary<ICurrency, Balance> Balances
        {
            get
            {
                UpdateBalances();
                // The dictionary is new, but its Balance objects are the cached ones and are
                // cleared and refilled by the next read.
                return _balances.ToDictionary(x => x.Key, x => x.Value);
            }
        }
        #endregion

        #region Construction
        public AllocationBlock(
            string name, 
            AllocationRule rule, 
            IReadOnlyList<AllocationBlockItem> items, 
            ICurrency defaultCurrency, 
            Func<long> getCurrentAvgPositionRevision,
            IWeakAvgPositionChangedEvent weakAvgPositionChangedEvent,
            IWeakAccountSummaryChangedEvent weakAccountSummaryChangedEvent,
            IWeakOrderFilledEvent weakOrderFilledEvent)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Rule = rule;
            _getCurrentAvgPositionRevision = getCurrentAvgPositionRevision;
            _weakAvgPositionChangedEvent = weakAvgPositionChangedEvent;
            _weakAccountSummaryChangedEvent = weakAccountSummaryChangedEvent;
            _weakOrderFilledEvent = weakOrderFilledEvent;
            // Filtering must happen before _accounts and the lazy factories are set up, because
            // all of them dereference item.Account.
            Items = items.Where(i=>i.Account != null).ToList();
            _accounts = new HashSet<AccountID>(Items.Select(i => i.Account.ID));
            _totalBalance = new LazyValue<Balance>(() =>
            {
                var totalBalance = new Balance(defaultCurrency, this);
                // The margin is computed when requested, as the sum of the four option values of
                // the total.
                totalBalance.PortfolioMargin = new PortfolioMargin(() => totalBalance.LongCallOptionsValue + totalBalance.LongPutOptionsValue +
                                                                         totalBalance.ShortCallOptionsValue + totalBalance.ShortPutOptionsValue);
                foreach (var item in Items)
                {
                    var part = item.Account.TotalBalance;
                    // Each part is scaled by the reciprocal of its currency's CurrentPrice,
                    // falling back to the account base currency; a price of 1.25 gives a rate of
                    // 0.8.
                    var rate = 1 / (part.Currency ?? item.Account.BaseCurrency).CurrentPrice;
                    AccumulateBalance(totalBalance, part, rate);
                }

                return totalBalance;
            });
            // Keeps only positions flagged IsDetailed and groups them by contract across all
            // member accounts.
            _detailedPositions = new LazyValue<Dictionary<Contract, IReadOnlyList<Position>>>(() => Items.
                SelectMany(abi => abi.Account.DetailedPositions.Positions).
                Where(pos => pos.IsDetailed).
                GroupBy(pos => pos.Contract).
                ToDictionary(grp => grp.Key, grp => grp.ToReadOnlyList()));
            // One aggregated position per distinct contract; only the contract key is passed, not
            // the grouped positions.
            _aggregatedAveragePositions = new LazyValue<List<IPosition>>(() =>
                Items.SelectMany(abi => abi.Account.AvgPositions.Values).GroupBy(position => position.Contract)
                    .Select(gr => new ABAggregatedPosition(this, gr.Key, _getCurrentAvgPositionRevision, _weakAvgPositionChangedEvent))
                    .OfType<IPosition>().ToList());
            _weakAccountSummaryChangedEvent.AccountSummaryChanged += AccountSummaryChanged;
            _weakOrderFilledEvent.OrderFilled += OrderFilled;
        }

        private void OrderFilled(object sender, OrderFilledEventArgs e)
        {
            // A fill changes positions, so both position caches are reset; the total balance stays
            // cached.
            if (_accounts.Contains(e.Order.Account.ID))
            {
                _detailedPositions.Reset();
                _aggregatedAveragePositions.Reset();
            }
        }

        private void AccountSummaryChanged(object sender, AccountSummaryChangedEventArgs e)
        {
            if (_accounts.Contains(e.Account.ID))
            {
                // Only the total balance is reset; the position caches stay valid.
                _totalBalance.Reset();
            }
        }
        ~AllocationBlock()
        {
            // Removes the handlers added in the constructor once the block is finalized.
            _weakAccountSummaryChangedEvent.AccountSummaryChanged -= AccountSummaryChanged;
            _weakOrderFilledEvent.OrderFilled -= OrderFilled;
        }
        #endregion
        
        #region Balances

        private void UpdateBalances()
        {
            // Records the currencies present before this pass; any currency no item reports is
            // removed at the end.
            var balancesUnused = new SortedList<ICurrency, int>();
            foreach (var value in _balances.Values)
            {
                value.Clear();
                value.ClearNetLiquidatingValue();
                balancesUnused.Add(value.Currency, 0);
            }

            foreach (var (currency, account) in Items.SelectMany(i => i.Account.Balances))
            {
                // Removing a currency that is not in the list does nothing, so the same currency
                // can be reported by several accounts.
                balancesUnused.Remove(currency);
                var itemBalance = _balances.Lookup(currency).IfNone(() =>
                {
                    // The first account reporting a currency creates an empty sum for it, and
                    // later ones add to it.
                    var zeroBalance = new Balance(currency, this);
                    _balances.Add(currency, zeroBalance);
                    return zeroBalance;
                });
                // The rate is 1 because the part and the sum share the same currency.
                AccumulateBalance(itemBalance, account, 1);
            }

            foreach (var c in balancesUnused.Keys)
            {
                _balances.Remove(c);
            }
        }

        private void AccumulateBalance(Balance sum, Balance part, double rate)
        {
            sum.AddBalance(part, rate);
        }
        #endregion

        #region Positions
        public IEnumerable<IPosition> GetIndividualAvgPositions()
        {
            // Not grouped: a contract held by several accounts appears once per account.
            return Items.SelectMany(abi => abi.Account.AvgPositions.Values);
        }

        public IEnumerable<IPosition> GetAggregatedAvgPositions()
        {
            // Cached until a fill on a member account resets it.
            return _aggregatedAveragePositions.Value;
        }

        #endregion

        public override string ToString()
        {
            return Name;
        }
    }
    #endregion

    #region AllocationBlockItem

    internal class AllocationBlockItem
    {
        #region Properties
        public Account Account { get; }
        public int Lots { get; }
        #endregion

        #region Construction
        internal AllocationBlockItem(Account account, int lots)
        {
            Account = account;
            Lots = lots;
        }
        #endregion
    }

    #endregion
}
