/*
 * Builds a Contract from an optional parent, its legs, its base contract and many scalar fields.
 */
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Impl.Contracts.Legs;
using BRIRETO.Api.Values.Contracts;
using System;
using System.Collections.Generic;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts
{
    internal interface ICreateContract
    {
        /// <summary>
        /// The margins, compound type and contract kind are nullable so a caller can leave them
        /// unset, while the parent's absence is expressed with Option instead. contractID is a raw
        /// int, not a ContractID.
        /// </summary>
        Contract Create(Option<Contract> parent, IReadOnlyList<Leg> legs, BaseContract baseContract,
            double tickSize, double contractSize, double strike, bool isPut, DateTime expirationTime,
            DateTime expirationDate, int expirationMonth, ExpirationType expirationType, bool hasOptions,
            double? initialMargin, double? maintenanceMargin, CompoundType? compoundType,
            ContractKind? contractKind, int contractID, bool isSubscribable);
    }
}
