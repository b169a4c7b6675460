/*
 * Adapts an internal Contract to the client-facing IContract interface. Almost every member reads
 * through to the wrapped instance on each access, so the adapter keeps no state of its own.
 * Related objects (parent, options, legs, base contract, histogram) are converted with the
 * DomainToClientTransforms.ToClient helpers as they are read. Optional domain values are unwrapped
 * with ValueUnsafe, which yields null when the option is None. The contract always presents itself
 * as electronic, never as pit. Ordering, equality and hashing all go by the contract ID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Groups;
using BRIRETO.Api.Contracts.Legs;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Subscriptions.Doms;
using BRIRETO.Api.Subscriptions.Greeks;
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Api.Values.Commissions;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Risk;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Contracts
{
    internal class ApiContract : IContract, IComparable<IContract>, IComparable
    {
        /// <summary>
        /// Domain contract that every member reads from; it is never null.
        /// </summary>
        private readonly Contract _backing;

        public ApiContract(Contract backing)
        {
            _backing = backing ?? throw new ArgumentNullException(nameof(backing));
        }

        public ContractSortKey SortKey => _backing.Key;
        public ContractID ID => _backing.ID;
        public string Description => _backing.Description;
        public string Symbol => _backing.Symbol;
        public string BaseSymbol => _backing.BaseSymbol;
        public string Suffix => _backing.Suffix;
        /// <summary>
        /// The position symbol is the plain contract symbol, not a separate value.
        /// </summary>
        public string PositionSymbol => _backing.Symbol;

        /// <summary>
        /// Null when the backing contract has no parent; otherwise the parent is converted to its
        /// client form.
        /// </summary>
        public IContract ParentContract => _backing.ParentContract.Map(DomainToClientTransforms.ToClient).ValueUnsafe();

        /// <summary>
        /// Position and electronic views are both the backing contract converted again through
        /// ToClient.
        /// </summary>
        public IContract PositionContract => ElectronicContract;
        public IContract ElectronicContract => DomainToClientTransforms.ToClient(_backing);
        /// <summary>
        /// There is no pit counterpart, which matches IsPit being false and Type being Electronic.
        /// </summary>
        public IContract PitContract => null;
        /// <summary>
        /// Builds a new list on every read, in the sort-key order given by
        /// ContractDictionary.Values.
        /// </summary>
        public IReadOnlyList<IContract> Options => _backing.Options.Values.Select(DomainToClientTransforms.ToClient).ToList();
        public ContractGroup ContractGroup => _backing.ContractGroup;
        public IBaseContract BaseContract => DomainToClientTransforms.ToClient(_backing.BaseContract);
        public IReadOnlyList<Leg> Legs => _backing.Legs.Select(DomainToClientTransforms.ToClient).ToList();
        public ContractType Type => ContractType.Electronic;

        public CompoundType CompoundType => _backing.CompoundType;
        public bool IsPut => _backing.IsPut;
        public bool HasExpiration => _backing.HasExpiration;
        public bool IsPit => false;
        public bool IsFuture => _backing.IsFuture;
        public bool IsOption => _backing.IsOption;
        public bool IsCompound => _backing.IsCompound;
        public bool IsCustomCompound => _backing.IsCustomCompound;
        public bool IsContinuous => _backing.IsContinuous;
        public bool IsIndex => _backing.IsIndex;
        public bool IsMarginal => _backing.IsMarginal;
        public bool HasOptionLegs => _backing.HasOptionLegs;
        public bool HasOnlyFutureLegs => _backing.HasOnlyFutureLegs;
        public bool HasOptions => _backing.HasOptions;
        public bool IsFrontMonth => _backing.IsFrontMonth;
        public bool IsTAS => _backing.IsTAS;
        public int PriceFormat => _backing.PriceFormat;
        public Exchange Exchange => _backing.Exchange;
        public double TickSize => _backing.TickSize;
        public int Year => _backing.Year;
        public int Month => _backing.Month;
        public DateTime ExpirationDate => _backing.ExpirationDate;
        public int ExpirationMonth => _backing.ExpirationMonth;
        public string MonthYear => _backing.MonthYear;
        public char MonthChar => _backing.MonthChar;
        public double Strike => _backing.Strike;
        /// <summary>
        /// Null until a price has been set on the backing contract.
        /// </summary>
        public IPrice CurrentPrice => _backing.CurrentPrice.ValueUnsafe();
        public int PriceMultiplier => _backing.PriceMultiplier;
        public double ContractSize => _backing.ContractSize;
        public ICurrency Currency => _backing.Currency;
        public IReadOnlyDictionary<int, RiskLimitsType> RiskLimitsTypes => _backing.RiskLimitsTypes;
        public ExpirationType ExpirationType => _backing.ExpirationType;
        public IDom DOM => _backing.DOM;
        /// <summary>
        /// Null when no histogram is attached; otherwise it is converted with ToClient.
        /// </summary>
        public IHistogram Histogram => _backing.Histogram.Map<IHistogram>(h => h.ToClient()).ValueUnsafe();

        /// <summary>
        /// Maps the single optional commission to a dictionary: empty when there is none, otherwise
        /// one Regular entry, for example 2.5 gives {Regular: 2.5}. A new dictionary is built on
        /// every read.
        /// </summary>
        public IReadOnlyDictionary<CommissionType, double> Commissions
        {
            get
            {
                if (Commission == null)
                    return new Dictionary<CommissionType, double>();
                return new Dictionary<CommissionType, double>
                {
                    {CommissionType.Regular, (double) Commission}
                };
            }
        }

        public double? Commission => _backing.Commission;

        public TimeSpan StartTime => _backing.StartTime;
        public TimeSpan StopTime => _backing.StopTime;
        /// <summary>
        /// Null until implied volatility has first been applied to the backing contract.
        /// </summary>
        public IGreeks Greeks => _backing.Greeks.ValueUnsafe();
        public bool IsSubscribable => _backing.IsSubscribable;
        public double GetInitialMargin(IAccount account) => _backing.GetInitialMargin(account);
        public double GetMaintenanceMargin(IAccount account) => _backing.GetMaintenanceMargin(account);
        public string PriceToString(double? price) => _backing.PriceToString(price);
        public string PriceToString(double? price, CultureInfo culture) => _backing.PriceToString(price, culture);
        public override string ToString() => _backing.ToString();
        /// <summary>
        /// Orders by contract ID only, so other contract types that implement IContract compare on
        /// the same key.
        /// </summary>
        public int CompareTo(IContract other) => _backing.ID.CompareTo(other?.ID);
        /// <summary>
        /// The cast throws InvalidCastException when obj is not an IContract.
        /// </summary>
        public int CompareTo(object obj) => CompareTo((IContract)obj);
        /// <summary>
        /// Only another ApiContract can be equal, and only when its ID compares equal; GetHashCode
        /// uses the same ID, so the two stay consistent.
        /// </summary>
        public override bool Equals(object obj) => obj is ApiContract rhs && rhs.CompareTo(this) == 0;
        public override int GetHashCode() => ID.Value;
    }
}
