/*
 * Presents a domain Account to clients as an IAccount by forwarding scalar properties straight
 * from the backing account. Nested objects such as subaccounts, root, trader, balances and
 * positions are converted through the ToClient transforms each time they are read. Collection
 * properties therefore build new lists and dictionaries on every access rather than exposing live
 * views. Optional links come back as null when absent. Equality, hashing and ordering all key on
 * the account ID.
 */
using BRIRETO.Api.Balances;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Traders;
using BRIRETO.Api.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.Risk;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Accounts;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Accounts
{
    internal class ApiAccount : IAccount, IComparable
    {
        /// <summary>
        /// Set once in the constructor and never null after it, because the constructor rejects a
        /// null argument.
        /// </summary>
        private readonly Account _backing;
        public AccountID ID => _backing.ID;
        public string Spec => _backing.Spec;
        public int RiskProviderId => _backing.RiskProviderId;
        public bool IsComplianceRiskLimit => _backing.IsComplianceRiskLimit;
        public bool IsMarginCallExempt => _backing.MarginCallExempt;
        public bool IsReadOnly => _backing.IsReadOnly;

        /// <summary>
        /// Builds a new list on every read, so repeated calls return separate snapshots of the
        /// current subaccounts.
        /// </summary>
        public IReadOnlyList<IAccount> Subaccounts => _backing.Subaccounts.Values.Select(DomainToClientTransforms.ToClient).ToList();
        public IAccount Root
        {
            get
            {
                var rootOption = _backing.Root;
                // ValueUnsafe turns None into null. LinkAccounts sets None on top-level accounts,
                // so those report a null Root.
                return rootOption.Map(DomainToClientTransforms.ToClient).ValueUnsafe();
            }
        }
        public Api.ClearingHouses.ClearingHouse ClearingHouse => _backing.ClearingHouse;
        public IBalance TotalBalance => _backing.TotalBalance.ToClient();
        public PostAllocationPermission PostAllocationPermission => _backing.PostAllocationPermission;
        public AccountType Type => _backing.Type;

        public IReadOnlyDictionary<Api.Contracts.IContract, Api.Positions.IPosition> AvgPositions =>
            _backing.AvgPositions.ToDictionary(pos => pos.Key.ToClient(), pos => ((Positions.IPosition)pos.Value).ToClient());
        public IReadOnlyDictionary<ICurrency, IBalance> Balances =>
            _backing.Balances.ToDictionary(pair => pair.Key, pair => pair.Value.ToClient());
        public ICurrency BaseCurrency => _backing.BaseCurrency;

        public ITrader Trader
        {
            get
            {
                var traderOption = _backing.Trader;
                // Yields null when the backing account has no trader. ProcessAccounts creates
                // accounts with None here.
                return traderOption.Map(DomainToClientTransforms.ToClient).ValueUnsafe();
            }
        }

        /// <summary>
        /// Each contract maps to its own read-only list of converted positions, and the lists are
        /// rebuilt on each read.
        /// </summary>
        public IReadOnlyDictionary<Api.Contracts.IContract, IReadOnlyList<Api.Positions.IPosition>> DetailedPositions =>
            _backing.DetailedPositions.Pairs.ToDictionary(pair => pair.Key.ToClient(),
                pair => (IReadOnlyList<Api.Positions.IPosition>)pair.Value.Select(pos => pos.ToClient()).ToReadOnlyList());
        public MarginAccountType MarginAccountType => _backing.MarginAccountType;
        public RiskLimitsType RiskLimitsType => _backing.RiskLimitsType;
        public ApiAccount(Account backing)
        {
            var checkedBacking = backing;
            // Rejects null up front, so no property getter has to guard against a missing backing
            // account.
            if (checkedBacking == null) throw new System.ArgumentNullException("backing");
            else _backing = checkedBacking;
        }

        /// <summary>
        /// Orders by ID only. Any argument that is not an ApiAccount is passed on to
        /// AccountID.CompareTo as a null ID.
        /// </summary>
        public int CompareTo(object obj) =>
            ID.CompareTo((obj as ApiAccount)?.ID);

        /// <summary>
        /// Matches any IAccount with the same ID, not only ApiAccount instances. This agrees with
        /// GetHashCode, which hashes the same ID.
        /// </summary>
        public override bool Equals(object obj) =>
            (obj as IAccount)?.ID == ID;

        public override int GetHashCode() =>
            ID.GetHashCode();

        public override string ToString() =>
            _backing.ToString();
    }
}
