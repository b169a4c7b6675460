/*
 * Presents a domain BaseContract as the client-facing IBaseContract. Most members read straight
 * through to the backing object on each call. Contract lists, the continuous rule and the nearest
 * contract are converted with DomainToClientTransforms.ToClient. Equality, hashing and ordering
 * rest on the base contract ID alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Api.Contracts.Groups;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Values.Commissions;
using BRIRETO.Api.Values.Contracts;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Contracts.Base
{
    internal class ApiBaseContract : IBaseContract, IComparable
    {
        private readonly BaseContract _backing;

        public BaseContractID ID => _backing.ID;

        public string Description => _backing.Description;

        public string Symbol => _backing.Symbol;

        /// <summary>
        /// Always the default ContractType, whatever the backing contract holds.
        /// </summary>
        public ContractType Type => default(ContractType);

        public bool IsCompound => _backing.IsCompound;

        public bool IsFuture => _backing.IsFuture;

        public bool IsOption => _backing.IsOption;

        public bool IsIndex => _backing.IsIndex;

        public bool HasOnlyFutureLegs => _backing.HasOnlyFutureLegs;

        public bool HasOptionLegs => _backing.HasOptionLegs;

        public ContractKind ContractKind => _backing.ContractKind;

        public CompoundType CompoundType => _backing.CompoundType;

        /// <summary>
        /// A new list of client contracts is built on each read, so two reads never return the same
        /// instance.
        /// </summary>
        public IReadOnlyList<IContract> Contracts => _backing.Contracts.Select(DomainToClientTransforms.ToClient).ToList();

        public ContractGroup ContractGroup => _backing.ContractGroup;

        public int PriceFormat => _backing.PriceFormat;

        public int PriceMultiplier => _backing.PriceMultiplier;

        public double StrikeDisplayFactor => _backing.StrikeDisplayFactor;

        public Exchange Exchange => _backing.Exchange;

        public IReadOnlyList<ContractMonth> ProductCalendar => _backing.ProductCalendar;

        public IContinuousContractRule ContinuousContractRule => DomainToClientTransforms.ToClient(_backing.ContinuousContractRule);

        public ICurrency Currency => _backing.Currency;

        /// <summary>
        /// Empty when there is no commission. Otherwise it has one entry: for example, a Commission
        /// of 2.5 gives {Regular: 2.5}.
        /// </summary>
        public IReadOnlyDictionary<CommissionType, double> Commissions
        {
            get
            {
                if (!Commission.HasValue)
                    return new Dictionary<CommissionType, double>();

                return new Dictionary<CommissionType, double>
                {
                    [CommissionType.Regular] = Commission.Value
                };
            }
        }

        public double? Commission => _backing.Commission;

        public double MaintenanceMargin => _backing.MaintenanceMargin;

        public double InitialMargin => _backing.InitialMargin;

        public TimeSpan StartTime => _backing.StartTime;

        public TimeSpan StopTime => _backing.StopTime;

        public TimeSpan DayClose => _backing.DayClose;

        /// <summary>
        /// A null backing is rejected at once, so every member can use it without checks.
        /// </summary>
        public ApiBaseContract(BaseContract backing) => _backing = backing ?? throw new ArgumentNullException(nameof(backing));

        /// <summary>
        /// BaseContractFuncs picks the contracts from the domain list, and only the picked ones are
        /// converted.
        /// </summary>
        public IReadOnlyList<IContract> GetContracts(int nearestNumber, List<int> months, List<int> years) =>
            BaseContractFuncs.GetContracts(_backing.Contracts, nearestNumber, months, years)
                .Select(DomainToClientTransforms.ToClient)
                .ToList();

        /// <summary>
        /// Takes at most one nearest contract. With none, ValueUnsafe gives null instead of
        /// throwing.
        /// </summary>
        public IContract GetNearestContract() => BaseContractFuncs.GetNearestContracts(_backing.Contracts, 1).HeadOrNone().Map(DomainToClientTransforms.ToClient).ValueUnsafe();

        /// <summary>
        /// Returns null when the backing contract has no such property.
        /// </summary>
        public string GetProperty(string propertyName) => _backing.GetProperty(propertyName).ValueUnsafe();

        int IComparable.CompareTo(object obj) => ID.CompareTo((obj as ApiBaseContract)?.ID);

        /// <summary>
        /// Matches any IBaseContract with the same ID, not only this wrapper type. GetHashCode uses
        /// the same ID, so the two stay consistent.
        /// </summary>
        public override bool Equals(object obj) => (obj as IBaseContract)?.ID == ID;

        public override int GetHashCode() => ID.GetHashCode();

        public override string ToString() => _backing.ToString();
    }
}
