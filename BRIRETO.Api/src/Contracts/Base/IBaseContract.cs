/*
 * Describes a base contract that groups individual IContract instances. It covers symbol,
 * description, currency, exchange, price format and multiplier, trading times and fixed margins.
 * It also has kind and compound flags, a product calendar and a continuous contract rule. Methods
 * return its contracts, the nearest unexpired one, or a named property as a string. Through
 * IComparable, base contracts can be sorted.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Api.Contracts.Groups;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Values.Commissions;
using BRIRETO.Api.Values.Contracts;

namespace BRIRETO.Api.Contracts.Base
{
    public interface IBaseContract : IComparable
    {
        BaseContractID ID { get; }
        string Symbol { get; }
        string Description { get; }
        ICurrency Currency { get; }
        Exchange Exchange { get; }
        int PriceFormat { get; }
        int PriceMultiplier { get; }
        double StrikeDisplayFactor { get; }
        ContractGroup ContractGroup { get; }
        /// <summary>
        /// Commissions is marked obsolete because Pit is not supported. The separate Commission is
        /// nullable, so it can be missing rather than zero.
        /// </summary>
        [Obsolete("Pit is not supported")]
        IReadOnlyDictionary<CommissionType, double> Commissions { get; }
        double? Commission { get; }
        ContractType Type { get; }
        TimeSpan StartTime { get; }
        TimeSpan StopTime { get; }
        TimeSpan DayClose { get; }
        IReadOnlyList<IContract> Contracts { get; }
        IReadOnlyList<ContractMonth> ProductCalendar { get; }
        /// <summary>
        /// InitialMargin and MaintenanceMargin are single values here, whereas IContract looks its
        /// margins up per account.
        /// </summary>
        double InitialMargin { get; }
        double MaintenanceMargin { get; }
        bool IsCompound { get; }
        bool IsOption { get; }
        bool IsFuture { get; }
        bool IsIndex { get; }
        ContractKind ContractKind { get; }
        CompoundType CompoundType { get; }
        bool HasOptionLegs { get; }
        bool HasOnlyFutureLegs { get; }
        /// <summary>
        /// The rule holds either spot month or schedule splicing data, as its RuleType says, plus a
        /// price adjustment and a user-defined flag.
        /// </summary>
        IContinuousContractRule ContinuousContractRule { get; }
        IReadOnlyList<IContract> GetContracts(int nearestNumber, List<int> months, List<int> years);
        /// <summary>
        /// Returns the nearest contract with expiration date greater or equal to the current date.
        /// </summary>
        IContract GetNearestContract();
        string GetProperty(string propertyName);
    }
}
