/*
 * Describes one tradable contract. It covers its ID and sort key, and links to its base, parent,
 * option, leg and position contracts. It also gives currency, exchange, tick and size figures,
 * type flags, and expiration and month data. Further members hold commission, trading times, the
 * current price and DOM, histogram and Greeks data, with margin lookups per account and price
 * formatting. IContract implements both generic and non-generic IComparable, so contracts sort in
 * typed and untyped collections alike.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Groups;
using BRIRETO.Api.Contracts.Legs;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Subscriptions.Doms;
using BRIRETO.Api.Subscriptions.Greeks;
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Api.Values.Commissions;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Risk;

namespace BRIRETO.Api.Contracts
{
    public interface IContract : IComparable<IContract>, IComparable
    {
        ContractID ID { get; }
        ContractSortKey SortKey { get; }
        string Description { get; }
        string Symbol { get; }
        string BaseSymbol { get; }
        /// <summary>
        /// The Pit-related members (PositionSymbol, ElectronicContract, PitContract, IsPit,
        /// Commissions) are marked obsolete because Pit is not supported. Code that uses them gets
        /// an obsolete warning.
        /// </summary>
        [Obsolete("Pit is not supported")]
        string PositionSymbol { get; }
        string Suffix { get; }
        [Obsolete("Pit is not supported")]
        IContract ElectronicContract { get; }
        [Obsolete("Pit is not supported")]
        IContract PitContract { get; }
        IContract PositionContract { get; }
        IReadOnlyList<IContract> Options { get; }
        IContract ParentContract { get; }
        ContractGroup ContractGroup { get; }
        IBaseContract BaseContract { get; }
        IReadOnlyList<Leg> Legs { get; }
        ICurrency Currency { get; }
        Exchange Exchange { get; }
        ContractType Type { get; }
        CompoundType CompoundType { get; }
        double TickSize { get; }
        double ContractSize { get; }
        bool IsPut { get; }
        int PriceFormat { get; }
        int PriceMultiplier { get; }
        [Obsolete("Pit is not supported")]
        bool IsPit { get; }
        bool IsFuture { get; }
        bool IsCompound { get; }
        bool IsCustomCompound { get; }
        bool IsIndex { get; }
        bool IsContinuous { get; }
        bool IsMarginal { get; }
        bool IsOption { get; }
        bool HasOptionLegs { get; }
        bool HasOnlyFutureLegs { get; }
        bool HasOptions { get; }
        bool IsFrontMonth { get; }
        bool IsTAS { get; }
        bool HasExpiration { get; }
        /// <summary>
        /// ExpirationDate is meaningful alongside HasExpiration, and Month, MonthChar, Year and
        /// MonthYear give the same contract month in different forms.
        /// </summary>
        DateTime ExpirationDate { get; }
        int ExpirationMonth { get; }
        int Month { get; }
        char MonthChar { get; }
        int Year { get; }
        string MonthYear { get; }
        [Obsolete("Pit is not supported")]
        IReadOnlyDictionary<CommissionType, double> Commissions { get; }
        /// <summary>
        /// Commission is nullable, so a contract can report no commission instead of zero.
        /// </summary>
        double? Commission { get; }
        TimeSpan StartTime { get; }
        TimeSpan StopTime { get; }
        /// <summary>
        /// CurrentPrice returns an IPrice with last, bid, ask, volume, open, high, low and
        /// settlement figures.
        /// </summary>
        IPrice CurrentPrice { get; }
        double Strike { get; }
        /// <summary>
        /// Maps an int key to a RiskLimitsType, the same enum that IAccount.RiskLimitsType exposes.
        /// </summary>
        IReadOnlyDictionary<int, RiskLimitsType> RiskLimitsTypes { get; }
        ExpirationType ExpirationType { get; }
        IDom DOM { get; }
        IHistogram Histogram { get; }
        IGreeks Greeks { get; }
        bool IsSubscribable { get; }
        /// <summary>
        /// Margins take an account rather than being fixed on the contract, unlike IBaseContract's
        /// InitialMargin and MaintenanceMargin.
        /// </summary>
        double GetInitialMargin(IAccount account);
        double GetMaintenanceMargin(IAccount account);
        /// <summary>
        /// The price is nullable; the second overload formats with an explicit CultureInfo instead
        /// of a default culture.
        /// </summary>
        string PriceToString(double? price);
        string PriceToString(double? price, CultureInfo culture);
    }
}
