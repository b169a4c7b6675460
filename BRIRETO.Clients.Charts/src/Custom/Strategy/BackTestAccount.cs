/*
 * Supplies an IAccount whose members all return fixed placeholder values: zero IDs, null
 * references, default enum values and empty read-only dictionaries. Nothing here holds state, so
 * every instance behaves the same and each property call builds its own result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Balances;
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Traders;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.Risk;
using ApiStruct = BRIRETO.Api.Values;

//These will fail at runtime, but will prevent typecasting issues.
namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    /// <summary>
    /// Account ID and risk provider are 0, Spec, Subaccounts, TotalBalance, BaseCurrency and Trader
    /// are null, and IsReadOnly is true.
    /// </summary>
    class BackTestAccount : IAccount
    {
        public AccountID ID
        {
            get { return new AccountID(0); }
        }

        public string Spec
        {
            get { return null; }
        }

        public int RiskProviderId
        {
            get { return 0; }
        }

        public bool IsComplianceRiskLimit { get { return false; } }

        public bool IsMarginCallExempt { get { return false; } }

        public bool IsReadOnly { get { return true; } }

        public IReadOnlyList<IAccount> Subaccounts { get { return null; } }

        /// <summary>
        /// Each call returns a new instance, so comparing Root to this by reference is never true.
        /// </summary>
        public IAccount Root { get { return new BackTestAccount(); } }

        /// <summary>
        /// The clearing house is built on each call with ID 0 and an empty name.
        /// </summary>
        public ClearingHouse ClearingHouse { get { return new ClearingHouse(new ClearingHouseID(0), string.Empty); } }

        public IBalance TotalBalance { get { return null; } }

        public PostAllocationPermission PostAllocationPermission { get { return default(PostAllocationPermission); } }

        public AccountType Type { get { return default(AccountType); } }

        /// <summary>
        /// Each call wraps a new empty dictionary, so callers can enumerate it safely but will
        /// never find a position.
        /// </summary>
        public IReadOnlyDictionary<IContract, IPosition> AvgPositions { get { return new ReadOnlyDictionary<IContract, IPosition>(new Dictionary<IContract, IPosition>()); } }

        public IReadOnlyDictionary<ICurrency, IBalance> Balances { get { return new ReadOnlyDictionary<ICurrency, IBalance>(new Dictionary<ICurrency, IBalance>()); } }

        public ICurrency BaseCurrency { get { return null; } }

        public ITrader Trader { get { return null; } }

        public IReadOnlyDictionary<IContract, IReadOnlyList<IPosition>> DetailedPositions { get { return new ReadOnlyDictionary<IContract, IReadOnlyList<IPosition>>(new Dictionary<IContract, IReadOnlyList<IPosition>>()); } }

        public MarginAccountType MarginAccountType { get { return default(MarginAccountType); } }

        public RiskLimitsType RiskLimitsType { get { return default(RiskLimitsType); } }

        /// <summary>
        /// Comparing throws, so sorting or ordering a collection that holds this account fails.
        /// </summary>
        public int CompareTo(object obj)
        {
            throw new NotSupportedException();
        }
    }
}
