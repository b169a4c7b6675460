/*
 * Presents one combined position for a contract across every account in an allocation block, built
 * by summing each member account's average position for that contract. Totals are computed lazily
 * and cached, and every cached getter first calls CheckRevision, which compares the stored
 * revision with the global counter from the injected delegate. Changes to the block's own accounts
 * arrive through the position-changed event, which raises MaxItemRevision and moves Date and
 * CutOff forward. Caches are dropped through Reset only when that raised revision is newer than
 * the last one seen; unrelated changes just advance the stored revision and keep the cached sums.
 */
using static LanguageExt.Prelude;
using System;
using System.Collections.Generic;
using System.Linq;
using LanguageExt;
using BRIRETO.Api.Utils;
using BRIRETO.Domain.Common.Structures;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Prices;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Impl.Allocation;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Positions;

namespace BRIRETO.Api.Impl.Positions
{
    internal class ABAggregatedPosition : IPosition
    {
        /// <summary>
        /// Maps each block member's account ID to its item; built once in the constructor and used
        /// by the event handler to ignore changes in accounts outside the block.
        /// </summary>
        private readonly IReadOnlyDictionary<AccountID, AllocationBlockItem> _blockLookup;
        /// <summary>
        /// Supplies the global average-position revision counter, compared against Revision to
        /// decide whether cached totals may be stale.
        /// </summary>
        private readonly Func<long> _getCurrentAvgPositionRevision;
        private readonly IWeakAvgPositionChangedEvent _weakAvgPositionChangedEvent;
        /// <summary>
        /// Cached totals: each is summed over Positions on its first read after construction or
        /// Reset, then reused until the next Reset.
        /// </summary>
        private readonly LazyValue<double> _costBasis;
        private readonly LazyValue<double> _currencyCostBasis;
        private readonly LazyValue<double> _hypoPnL;
        private readonly LazyValue<double> _currencyHypoPnL;
        private readonly LazyValue<double> _currencyMarketValue;
        private readonly LazyValue<double> _marketValue;
        private readonly LazyValue<double> _currencyGain;
        private readonly LazyValue<double> _currencyInitialMargin;
        private readonly LazyValue<double> _currencyMaintenanceMargin;
        private readonly LazyValue<double> _currencyNetGain;
        private readonly LazyValue<double> _currencyOTE;
        private readonly LazyValue<double> _currencySettlePnL;
        private readonly LazyValue<double> _gain;
        private readonly LazyValue<double> _initialMargin;
        private readonly LazyValue<VolPrice> _long;
        private readonly LazyValue<double> _maintenanceMargin;
        private readonly LazyValue<VolPrice> _net;
        private readonly LazyValue<double> _netGain;
        private readonly LazyValue<double> _openCommissions;
        private readonly LazyValue<double> _ote;
        private readonly LazyValue<VolPrice> _prev;
        private readonly LazyValue<double> _realizedCommissions;
        private readonly LazyValue<double> _settlePnL;
        private readonly LazyValue<VolPrice> _short;
        private AllocationBlock AllocationBlock { get; }
        /// <summary>
        /// Recomputed on every enumeration. Accounts with no position for Contract contribute
        /// nothing, so an empty block or a block with no holdings yields an empty sequence.
        /// </summary>
        private IEnumerable<Position> Positions
            => AllocationBlock.Items.Bind(abi => abi.Account.AvgPositions.Lookup(Contract));
        /// <summary>
        /// An aggregate spans several accounts, so it reports no single account and no fill list.
        /// </summary>
        public bool IsDetailed => false;
        public Account Account => null;
        public Contract Contract { get; }
        public double ContractSize {
            get
            {
                // Takes the size only from the first block item's position. If that account holds
                // nothing for the contract, it falls back to the contract's own size even when
                // later members hold it.
                return AllocationBlock.Items.HeadOrNone()
                    .Bind(abi => abi.Account.AvgPositions.Lookup(Contract))
                    .Map(pos => pos.ContractSize)
                    .IfNone(Contract.ContractSize);
            }
        }
        public VolPrice Long
        {
            get
            {
                // Drops stale caches before reading; the same step comes before every cached
                // getter below.
                CheckRevision();
                return _long.Value;
            }
        }
        public VolPrice Short
        {
            get
            {
                CheckRevision();
                return _short.Value;
            }
        }
        public VolPrice Net
        {
            get
            {
                CheckRevision();
                return _net.Value;
            }
        }
        public VolPrice Prev
        {
            get
            {
                CheckRevision();
                return _prev.Value;
            }
        }
        public double CurrencyNetGain
        {
            get
            {
                CheckRevision();
                return _currencyNetGain.Value;
            }
        }
        public double NetGain
        {
            get
            {
                CheckRevision();
                return _netGain.Value;
            }
        }
        public double CurrencyOTE
        {
            get
            {
                CheckRevision();
                return _currencyOTE.Value;
            }
        }
        public double OTE
        {
            get
            {
                CheckRevision();
                return _ote.Value;
            }
        }
        public double CurrencyGain
        {
            get
            {
                CheckRevision();
                return _currencyGain.Value;
            }
        }
        public double Gain
        {
            get
            {
                CheckRevision();
                return _gain.Value;
            }
        }
        public double CurrencySettlePnL
        {
            get
            {
                CheckRevision();
                return _currencySettlePnL.Value;
            }
        }
        public double SettlePnL
        {
            get
            {
                CheckRevision();
                return _settlePnL.Value;
            }
        }
        public double HypoPnL
        {
            get
            {
                CheckRevision();
                return _hypoPnL.Value;
            }
        }
        public double CurrencyHypoPnL
        {
            get
            {
                CheckRevision();
                return _currencyHypoPnL.Value;
            }
        }
        public double CurrencyMarketValue
        {
            get
            {
                CheckRevision();
                return _currencyMarketValue.Value;
            }
        }
        public double MarketValue
        {
            get
            {
                CheckRevision();
                return _marketValue.Value;
            }
        }
        public double CurrencyCostBasis
        {
            get
            {
                CheckRevision();
                return _currencyCostBasis.Value;
            }
        }
        public double CostBasis
        {
            get
            {
                CheckRevision();
                return _costBasis.Value;
            }
        }
        public IList<PositionFill> Fills => null;
        /// <summary>
        /// Latest date among member positions. It is set in the constructor, only moved forward by
        /// AvgPositionChanged and never recomputed by Reset; CutOff behaves the same way.
        /// </summary>
        public DateTime Date { get; private set; }
        public double RealizedCommissions
        {
            get
            {
                CheckRevision();
                return _realizedCommissions.Value;
            }
        }
        public double OpenCommissions
        {
            get
            {
                CheckRevision();
                return _openCommissions.Value;
            }
        }
        public double CurrencyMaintenanceMargin
        {
            get
            {
                CheckRevision();
                return _currencyMaintenanceMargin.Value;
            }
        }
        public double MaintenanceMargin
        {
            get
            {
                CheckRevision();
                return _maintenanceMargin.Value;
            }
        }
        public double CurrencyInitialMargin
        {
            get
            {
                CheckRevision();
                return _currencyInitialMargin.Value;
            }
        }
        public double InitialMargin
        {
            get
            {
                CheckRevision();
                return _initialMargin.Value;
            }
        }
        public DateTime CutOff { get; private set; }
        public string DisplayContractSymbol
        {
            get
            {
                // Read live without a revision check: the first member position found supplies the
                // symbol, otherwise the contract's own symbol is used.
                return Positions.Find(p => p != null)
                    .Map(p => p.DisplayContractSymbol)
                    .IfNone(Contract.Symbol);
            }
        }
        public Contract PositionContract { get; }
        public double MarketPrice
        {
            get
            {
                // Read live; NaN rather than 0 signals that no member account holds a position in
                // the contract.
                return Positions.Find(p => p != null)
                    .Map(p => p.MarketPrice)
                    .IfNone(double.NaN);
            }
        }
        /// <summary>
        /// Last global revision this instance has caught up with; it is long.MinValue only until
        /// the constructor reads the current counter.
        /// </summary>
        private long Revision { get; set; } = long.MinValue;
        /// <summary>
        /// Highest revision seen on a member position through AvgPositionChanged; a value above
        /// Revision means a member changed since the caches were last validated.
        /// </summary>
        private long MaxItemRevision { get; set; } = long.MinValue;
        /// <summary>
        /// Assigned from PositionID.CreateNext when the instance is built; ApiPosition equality and
        /// hashing rely on this ID.
        /// </summary>
        public PositionID ID { get; } = PositionID.CreateNext();

        internal ABAggregatedPosition(
            AllocationBlock allocationBlock,
            Contract contract,
            Func<long> getCurrentAvgPositionRevision,
            IWeakAvgPositionChangedEvent weakAvgPositionChangedEvent)
        {
            if (contract == null)
                throw new ArgumentNullException(nameof(contract));
            Contract = contract;
            PositionContract = contract;
            AllocationBlock = allocationBlock;
            // ToDictionary throws if two block items share an account ID, so each account may
            // appear only once in the block.
            _blockLookup = allocationBlock.Items.ToDictionary(i => i.Account.ID);
            _getCurrentAvgPositionRevision = getCurrentAvgPositionRevision;
            _weakAvgPositionChangedEvent = weakAvgPositionChangedEvent;

            // Each cached value is only wired to a summing delegate here; nothing is computed
            // until the value is first read.
            _hypoPnL = new LazyValue<double>(() => CalculateSum(x => x.HypoPnL));
            _currencyHypoPnL = new LazyValue<double>(() => CalculateSum(x => x.CurrencyHypoPnL));

            _currencyCostBasis = new LazyValue<double>(() => CalculateSum(x => x.CurrencyCostBasis));
            _costBasis = new LazyValue<double>(() => CalculateSum(x => x.CostBasis));
            _currencyMarketValue = new LazyValue<double>(() => CalculateSum(x => x.CurrencyMarketValue));
            _marketValue = new LazyValue<double>(() => CalculateSum(x => x.MarketValue));

            _currencyGain = new LazyValue<double>(() => CalculateSum(x => x.CurrencyGain));
            _currencyInitialMargin = new LazyValue<double>(() => CalculateSum(x => x.CurrencyInitialMargin));
            _currencyMaintenanceMargin = new LazyValue<double>(() => CalculateSum(x => x.CurrencyMaintenanceMargin));
            _currencyNetGain = new LazyValue<double>(() => CalculateSum(x => x.CurrencyNetGain));
            _currencyOTE = new LazyValue<double>(() => CalculateSum(x => x.CurrencyOTE));
            _currencySettlePnL = new LazyValue<double>(() => CalculateSum(x => x.CurrencySettlePnL));
            _gain = new LazyValue<double>(() => CalculateSum(x => x.Gain));
            _initialMargin = new LazyValue<double>(() => CalculateSum(x => x.InitialMargin));
            _maintenanceMargin = new LazyValue<double>(() => CalculateSum(x => x.MaintenanceMargin));
            _netGain = new LazyValue<double>(() => CalculateSum(x => x.NetGain));
            _openCommissions = new LazyValue<double>(() => CalculateSum(x => x.OpenCommissions));
            _ote = new LazyValue<double>(() => CalculateSum(x => x.OTE));
            _realizedCommissions = new LazyValue<double>(() => CalculateSum(x => x.RealizedCommissions));
            _settlePnL = new LazyValue<double>(() => CalculateSum(x => x.SettlePnL));

            // Volume fields use a volume-weighted average price rather than a plain sum.
            _long = new LazyValue<VolPrice>(
                () => CalculateSumVolPrice(x => x.Long));
            _short = new LazyValue<VolPrice>(
                () => CalculateSumVolPrice(x => x.Short));
            _net = new LazyValue<VolPrice>(
                () => CalculateSumVolPrice(x => x.Net));
            _prev = new LazyValue<VolPrice>(
                () => CalculateSumVolPrice(x => x.Prev));

            // Both revisions start at the current counter, so the first CheckRevision sees no
            // member change and resets nothing.
            Revision = MaxItemRevision = _getCurrentAvgPositionRevision();
            // When no member holds the contract this gives DateTime.MinValue, which any later
            // event date replaces.
            Date = Positions.Where(p => p != null).ToList().OptionalMax(p => p.Date).IfNone(DateTime.MinValue);
            CutOff = Positions.Where(p => p != null).ToList().OptionalMax(p => p.CutOff).IfNone(DateTime.MinValue);

            // Registers for member changes; the finalizer removes this handler again.
            _weakAvgPositionChangedEvent.AvgPositionChanged += AvgPositionChanged;
        }

        /// <summary>
        /// Detaches the handler when the instance is collected, so the event stops calling into it.
        /// </summary>
        ~ABAggregatedPosition()
        {
            _weakAvgPositionChangedEvent.AvgPositionChanged -= AvgPositionChanged;
        }

        private void AvgPositionChanged(object source, PositionChangedEventArgs e)
        {
            // Filters out other contracts first. After that, only accounts in _blockLookup that
            // currently hold a position for Contract update the tracked state.
            if (Contract?.ID == e.ContractPosition?.Contract?.ID)
            {
                _blockLookup.Lookup(e.Account.ID).Bind(item => item.Account.AvgPositions.Lookup(Contract)).IfSome(p =>
                {
                    // Date and CutOff only move forward. The revision comes from the account's
                    // stored position, not from the event payload.
                    Date = e.ContractPosition.Date > Date ? e.ContractPosition.Date : Date;
                    CutOff = e.ContractPosition.CutOff > CutOff ? e.ContractPosition.CutOff : CutOff;
                    MaxItemRevision = Math.Max(MaxItemRevision, p.Revision);
                });
            }
        }

        /// <summary>
        /// Example: Revision is 5 and the counter is now 8. If a member event raised
        /// MaxItemRevision to 7, the caches are reset; if the changes were elsewhere and
        /// MaxItemRevision is still 5, the caches stay. Either way Revision becomes 8, so later
        /// reads skip this work until the counter moves again.
        /// </summary>
        private void CheckRevision()
        {
            if (Revision < _getCurrentAvgPositionRevision())
            {
                if (MaxItemRevision > Revision)
                {
                    Reset();
                }

                // Advancing even when no reset happened stops the same unrelated changes from
                // being checked again.
                Revision = _getCurrentAvgPositionRevision();
            }
        }

        /// <summary>
        /// Sums the selected field over all member positions. An empty sequence sums to 0, and if
        /// the wrapped summation yields no value the total also falls back to 0.
        /// </summary>
        private double CalculateSum(Func<Position, double> getValue)
        {
            return Try.Map(() => Positions.Sum(getValue)).IfNone(0);
        }

        /// <summary>
        /// Example: Long of 2 at 100 and 3 at 110 gives a sum of 530 over a volume of 5, so 5 at
        /// 106. Offsetting volumes such as +2 and -2 total 0 and return 0 at 0 instead of dividing
        /// by zero, and any exception also returns 0 at 0.
        /// </summary>
        private VolPrice CalculateSumVolPrice(Func<Position, VolPrice> field)
        {
            try
            {
                var sum = 0d;
                var vol = 0;
                // Null positions are skipped before reading the field.
                foreach (var position in Positions.Where(p => p != null)) {
                    var volprice = field(position);
                    vol += volprice.Volume;
                    sum += volprice.Volume * volprice.Price;
                }
                return vol != 0 ? VolPriceFactory.Create(vol, sum / vol) : VolPriceFactory.Create(0,0);
            }
            catch
            {
                return VolPriceFactory.Create(0, 0);
            }
        }

        /// <summary>
        /// Clears all 24 cached values so each one is recomputed on its next read. A new LazyValue
        /// field must be added here, or it will keep returning stale totals.
        /// </summary>
        internal void Reset()
        {
            _currencyGain.Reset();
            _currencyInitialMargin.Reset();
            _currencyMaintenanceMargin.Reset();
            _currencyNetGain.Reset();
            _currencyOTE.Reset();
            _currencySettlePnL.Reset();
            _gain.Reset();
            _initialMargin.Reset();
            _maintenanceMargin.Reset();
            _netGain.Reset();
            _openCommissions.Reset();
            _ote.Reset();
            _realizedCommissions.Reset();
            _settlePnL.Reset();
            _costBasis.Reset();
            _currencyCostBasis.Reset();
            _hypoPnL.Reset();
            _currencyHypoPnL.Reset();
            _currencyMarketValue.Reset();
            _marketValue.Reset();

            _long.Reset();
            _short.Reset();
            _net.Reset();
            _prev.Reset();
        }
    }
}
