/*
 * Holds the runtime state of one tradable contract, identified by its ID. Descriptive data such as
 * symbol, strike, kind and expiration is fixed at construction. Exchange, currency, description,
 * formatting and session hours are read through to the shared BaseContract. Mutable state is
 * changed through internal setters and methods: price, greeks, histogram, DOM, margins, tick and
 * contract size, and risk-limit types per provider. Equality, ordering and hashing all use the ID,
 * while SortKey gives the display order used by ContractDictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Groups;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Impl.Contracts.Legs;
using BRIRETO.Api.Impl.Contracts.Metrics;
using BRIRETO.Api.Impl.Contracts.Prices;
using BRIRETO.Api.Impl.Strings;
using BRIRETO.Api.Impl.Subscriptions.Doms;
using BRIRETO.Api.Impl.Subscriptions.Greeks;
using BRIRETO.Api.Impl.Subscriptions.Histograms;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Risk;
using BRIRETO.Domain.Common.Contracts;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts
{
    internal class Contract : IComparable<Contract>
    {
        private DOM _dom;

        public ContractID ID { get; set; }
        internal ContractSortKey SortKey { get; }
        internal double InitialMargin { get; set; }
        internal double MaintenanceMargin { get; set; }

        public double Strike { get; }
        public bool IsPut { get; }
        public IReadOnlyList<Leg> Legs { get; }
        internal ContractKind ContractKind { get; }
        public string Suffix { get; }

        /// <summary>
        /// Falls back to 0 when no price has been received.
        /// </summary>
        internal double LastPrice => CurrentPrice.Map(p => p.LastPrice).IfNone(0);

        public string Symbol { get; }
        public string BaseSymbol => BaseContract.Symbol;
        public BaseContract BaseContract { get; }
        public Option<Contract> ParentContract { get; }
        public string Description => BaseContract.Description;
        public ICurrency Currency => BaseContract.Currency;
        public Exchange Exchange => BaseContract.Exchange;
        public double TickSize { get; private set; }
        public double ContractSize { get; private set; }
        public int PriceFormat => BaseContract.PriceFormat;
        public int PriceMultiplier => BaseContract.PriceMultiplier;
        public DateTime ExpirationDate { get; }
        public DateTime ExpirationTime { get; }
        public int ExpirationMonth { get; }
        public ExpirationType ExpirationType { get; }
        /// <summary>
        /// ExpirationMonth packs year * 100 + month, so Month is the value modulo 100 and Year
        /// (below) is the integer quotient.
        /// </summary>
        public int Month => ExpirationMonth % 100;
        /// <summary>
        /// Gives a blank character when the month number has no code.
        /// </summary>
        public char MonthChar => Domain.Common.Contracts.ContractMonth.NumberToCode(Month).IfNone(' ');
        public int Year => ExpirationMonth / 100;
        public string MonthYear { get; }
        public ContractGroup ContractGroup => BaseContract.ContractGroup;
        public double? Commission => BaseContract.Commission;
        public TimeSpan StartTime => BaseContract.StartTime;
        public TimeSpan StopTime => BaseContract.StopTime;
        /// <summary>
        /// The DOM is created lazily on the first read; an internal set can replace it.
        /// </summary>
        public DOM DOM { get => _dom ?? (_dom = new DOM()); internal set => _dom = value; }
        public bool IsCompound => ContractKind.IsCompound();
        public bool IsCustomCompound => ContractKind.IsCustomCompound();
        public bool IsContinuous => ContractKind.IsContinuous();
        public bool IsIndex => ContractKind.IsIndex();
        public bool IsOption => ContractKind.IsOption();
        public bool IsFuture => ContractKind.IsFuture();
        public bool IsMarginal => ContractKind.IsMarginal();
        public bool IsSubscribable { get; }

        /// <summary>
        /// True when the kind itself marks option legs. Otherwise, for compounds only, true when
        /// any leg contract is an option; non-compounds never touch Legs.
        /// </summary>
        public bool HasOptionLegs
        {
            get
            {
                if (ContractKind.HasOptionLegs()) return true;

                return IsCompound && Legs.Any(l => l.Contract.IsOption);
            }
        }

        public bool HasOnlyFutureLegs => ContractKind.HasOnlyFutureLegs();

        private readonly bool _hasOptions;

        public bool HasExpiration
        {
            get
            {
                // Uses the base contract's kind, not this contract's own kind, to detect
                // continuous contracts.
                var isContinuous = BaseContract.ContractKind.IsContinuous();
                // Only dates strictly between ten years ago and twenty years ahead of today count
                // as real expirations, so placeholder dates outside that window report no
                // expiration.
                var validDate = DateTime.Today.AddYears(-10) < ExpirationDate && ExpirationDate < DateTime.Today.AddYears(20);
                return validDate && !isContinuous;
            }
        }

        /// <summary>
        /// True when the constructor flag says so or when any option contracts have been added to
        /// Options.
        /// </summary>
        public bool HasOptions => _hasOptions || Options.Count > 0;
        public bool IsFrontMonth => BaseContract.FrontExpirationMonth == ExpirationMonth;

        public bool IsTAS { get; }
        public CompoundType CompoundType { get; }

        private readonly IDictionary<int, RiskLimitsType> _riskLimitsTypes = new Dictionary<int, RiskLimitsType>();

        public Option<Price> CurrentPrice { get; internal set; } = Prelude.None;

        public Option<PriceMetrics> PriceMetrics { get; internal set; } = Prelude.None;

        public Option<Greeks> Greeks { get; private set; } = Prelude.None;

        public ContractDictionary Options { get; } = new ContractDictionary();
        public Option<Histogram> Histogram { get; internal set; } = Prelude.None;

        /// <summary>
        /// Returns a fresh copy on every read, so callers cannot change the per-provider map.
        /// </summary>
        public IReadOnlyDictionary<int, RiskLimitsType> RiskLimitsTypes => _riskLimitsTypes.ToDictionary(pair => pair.Key, pair => pair.Value);
        public ContractSortKey Key => SortKey;

        /// <summary>
        /// Only baseContract, symbol, monthYear and suffix are checked for null; ID stays publicly
        /// settable afterwards.
        /// </summary>
        internal Contract(
            ContractID id,
            double tickSize,
            double contractSize,
            double strike,
            bool isPut,
            DateTime expirationTime,
            ExpirationType expirationType,
            bool hasOptions,
            double initialMargin,
            double maintenanceMargin,
            Option<Contract> parent,
            IReadOnlyList<Leg> legs,
            BaseContract baseContract,
            ContractKind contractKind,
            ContractSortKey sortKey,
            DateTime expirationDate,
            int expirationMonth,
            string symbol,
            string monthYear,
            string suffix,
            bool isTas,
            bool isCompound,
            CompoundType compoundType,
            bool isSubscribable)
        {
            ID = id;
            TickSize = tickSize;
            Strike = strike;
            IsPut = isPut;
            ExpirationTime = expirationTime;
            ExpirationType = expirationType;
            InitialMargin = initialMargin;
            MaintenanceMargin = maintenanceMargin;
            ParentContract = parent;
            BaseContract = baseContract ?? throw new ArgumentNullException(nameof(baseContract));
            ContractKind = contractKind;
            SortKey = sortKey;
            ContractSize = contractSize;
            _hasOptions = hasOptions;
            Symbol = symbol ?? throw new ArgumentNullException(nameof(symbol));
            MonthYear = monthYear ?? throw new ArgumentNullException(nameof(monthYear));
            Suffix = suffix ?? throw new ArgumentNullException(nameof(suffix));
            CompoundType = compoundType;
            IsSubscribable = isSubscribable;
            ExpirationDate = expirationDate;
            ExpirationMonth = expirationMonth;
            Legs = legs;
            IsTAS = isTas;
        }

        /// <summary>
        /// One tenth of the tick size, for example 0.25 becomes 0.025.
        /// </summary>
        internal double GetPreciseTickSize() => TickSize / 10;

        /// <summary>
        /// Stores the result of Clone for the given delta rather than the passed instance; the
        /// delta defaults to 0.
        /// </summary>
        internal void SetPrice(Price price, float delta = 0)
        {
            CurrentPrice = price.Clone(delta);
        }

        /// <summary>
        /// Creates the Greeks holder on the first volatility message, then applies every message to
        /// that same holder.
        /// </summary>
        internal void SetImpliedVolatility(ImpliedVolatilityMsg volatilityMsg)
        {
            if (Greeks.IsNone)
                Greeks = new Greeks();
            Greeks.IfSome(i => { i.Update(volatilityMsg); });
        }
        public override string ToString() => Symbol;

        /// <summary>
        /// Formatting depends on the base contract's price format and multiplier plus this
        /// contract's current tick size.
        /// </summary>
        public string PriceToString(double? price, CultureInfo culture)
            => StringFuncs.PriceToString(PriceFormat, PriceMultiplier, TickSize, price, culture);

        public string PriceToString(double? price) =>
            PriceToString(price, null);

        internal void ClearHistogram()
        {
            Histogram = null;
        }

        /// <summary>
        /// One risk-limits type is kept per provider ID; a later update for the same provider
        /// overwrites it.
        /// </summary>
        internal void Update(int providerId, RiskLimitsType riskType)
        {
            _riskLimitsTypes[providerId] = riskType;
        }

        /// <summary>
        /// Returns false and changes nothing when both values match the current ones within 1e-08,
        /// for example 0.25 against 0.2500000001. Otherwise both are replaced and it returns true.
        /// </summary>
        internal bool Update(double tickSize, double contractSize)
        {
            if (GFTools.EqualDouble(TickSize, tickSize, 1e-08) && GFTools.EqualDouble(ContractSize, contractSize, 1e-08))
                return false;
            TickSize = tickSize;
            ContractSize = contractSize;
            return true;
        }

        /// <summary>
        /// Ordering by ID; Equals and GetHashCode below use the same ID, so a set or dictionary
        /// treats contracts with the same ID as one.
        /// </summary>
        public int CompareTo(Contract other) => ID.CompareTo(other.ID);
        public override bool Equals(object obj) => obj is Contract rhs && rhs.CompareTo(this) == 0;
        public override int GetHashCode() => ID.Value;
    }
}
