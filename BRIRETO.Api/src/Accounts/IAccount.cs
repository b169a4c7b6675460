/*
 * Read-only view of a trading account. It covers its ID and spec, its place in an account tree
 * through Root and Subaccounts, and its clearing house and trader. It also exposes balances per
 * currency plus a total, and positions keyed by contract. Through IComparable, accounts can be
 * sorted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BRIRETO.Api.Balances;
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Traders;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.Risk;

namespace BRIRETO.Api.Accounts
{
    public interface IAccount : IComparable
    {
        AccountID ID { get; }
        string Spec { get; }
        int RiskProviderId { get; }
        bool IsComplianceRiskLimit { get; }
        bool IsMarginCallExempt { get; }
        bool IsReadOnly { get; }
        IReadOnlyList<IAccount> Subaccounts { get; }
        IAccount Root { get; }
        ClearingHouse ClearingHouse { get; }
        IBalance TotalBalance { get; }
        /// <summary>
        /// EditorBrowsable(Never) hides PostAllocationPermission from IntelliSense, but it stays
        /// public and callable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        PostAllocationPermission PostAllocationPermission { get; }
        AccountType Type { get; }
        /// <summary>
        /// AvgPositions holds one position per contract, while DetailedPositions holds a list of
        /// positions per contract.
        /// </summary>
        IReadOnlyDictionary<IContract, IPosition> AvgPositions { get; }
        IReadOnlyDictionary<ICurrency, IBalance> Balances { get; }
        ICurrency BaseCurrency { get; }
        ITrader Trader { get; }
        IReadOnlyDictionary<IContract, IReadOnlyList<IPosition>> DetailedPositions { get; }
        MarginAccountType MarginAccountType { get; }
        RiskLimitsType RiskLimitsType { get; }
    }
}
