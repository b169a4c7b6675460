/*
 * Identifies which risk limit a message or data item belongs to: a limit type, a provider,
 * optional account, exchange, contract, trader category, symbol and kind scope, and an override
 * flag. The constructor flattens optional inputs into nullable properties. Identity is defined by
 * CompareTo, which Equals reuses, so two entities with the same field values are equal.
 */
namespace BRIRETO.Api.Impl.Risk
{
    using System;

    using BRIRETO.Api.Accounts;
    using BRIRETO.Api.Values.Accounts;
    using BRIRETO.Api.Values.Contracts;
    using BRIRETO.Api.Values.Risk;

    using global::BRIRETO.Api.Contracts;
    using global::BRIRETO.Api.Exchanges;
    using global::BRIRETO.Api.Traders.Categories;

    using global::BRIRETO.Domain.Common.HashTools;

    using Internal.Risk;

    using LanguageExt;
    using LanguageExt.UnsafeValueAccess;

    internal class RiskLimitEntity : IRiskLimitEntity
    {
        public RiskLimitEntity(
            LimitType limitType,
            Option<AccountID> accountID,
            Option<AccountType> accountType,
            Option<TraderCategoryID> userCategoryID,
            Option<ContractID> contractKey,
            Option<string> baseSymbol,
            Option<string> parentBaseSymbol,
            Option<ExchangeID> exchangeID,
            Option<ContractKind> contractKind,
            int providerID,
            bool _override = false)
        {
            Type = limitType;
            // ValueUnsafe turns None into null, so an absent account id is stored as null rather
            // than 0. The same holds for the other ids and for both symbols.
            AccountID = accountID.Map(a => (int?)a.Value).ValueUnsafe();
            AccountType = global::OptionExtensions.ToNullable(accountType);
            ExchangeID = exchangeID.Map(e => (int?)e.Value).ValueUnsafe();
            ContractID = contractKey.Map(c => (int?)c.Value).ValueUnsafe();
            BaseSymbol = baseSymbol.ValueUnsafe();
            ParentBaseSymbol = parentBaseSymbol.ValueUnsafe();
            ContractKind = global::OptionExtensions.ToNullable(contractKind);
            TraderCategoryID = userCategoryID.Map(uc => (int?)uc.Value).ValueUnsafe();
            ProviderID = providerID;
            Override = _override;
        }

        public int? AccountID { get; }
        public int? ExchangeID { get; }

        public int? ContractID { get; }

        public int? TraderCategoryID { get; }

        public string BaseSymbol { get; }

        public string ParentBaseSymbol { get; }

        public ContractKind? ContractKind { get; }

        public AccountType? AccountType { get; }

        public int ProviderID { get; }

        public LimitType Type { get; }
        public bool Override { get; }

        /// <summary>
        /// Orders by ProviderID, AccountID, ExchangeID, ContractKind, ContractID, BaseSymbol
        /// (ordinal), Type, TraderCategoryID, AccountType, Override and then ParentBaseSymbol,
        /// stopping at the first difference. Missing numbers and enums count as 0 and missing
        /// strings as empty. So an entity with no account id compares equal to one with account id
        /// 0 when everything else matches.
        /// </summary>
        public int CompareTo(IRiskLimitEntity other)
        {
            var res = ProviderID.CompareTo(other.ProviderID);

            if (res == 0)
            {
                res = (AccountID ?? 0).CompareTo(other.AccountID ?? 0);
            }

            if (res == 0)
            {
                res = (ExchangeID ?? 0).CompareTo(other.ExchangeID ?? 0);
            }

            if (res == 0)
            {
                res = (ContractKind ?? 0).CompareTo(other.ContractKind ?? 0);
            }

            if (res == 0)
            {
                res = (ContractID ?? 0).CompareTo(other.ContractID ?? 0);
            }

            if (res == 0)
            {
                res = string.Compare(BaseSymbol ?? "", other.BaseSymbol ?? "", StringComparison.Ordinal);
            }

            if (res == 0)
            {
                res = Type.CompareTo(other.Type);
            }

            if (res == 0)
            {
                res = (TraderCategoryID ?? 0).CompareTo(other.TraderCategoryID ?? 0);
            }

            if (res == 0)
            {
                res = (AccountType ?? 0).CompareTo(other.AccountType ?? 0);
            }

            if (res == 0)
            {
                res = Override.CompareTo(other.Override);
            }

            if (res == 0)
            {
                res = string.Compare(ParentBaseSymbol ?? "", other.ParentBaseSymbol ?? "", StringComparison.Ordinal);
            }

            return res;
        }

        public override bool Equals(object obj)
        {
            // Requires exactly the same runtime type, so a different IRiskLimitEntity
            // implementation is never equal, even when its fields match.
            if ((obj == null) || (GetType() != obj.GetType())) return false;
            return CompareTo((RiskLimitEntity)obj) == 0;
        }

        public override int GetHashCode()
        {
            // Combines ProviderID, the nullable ids and enums, Override and BaseSymbol. Type and
            // ParentBaseSymbol are compared by CompareTo but are not hashed.
            return HashCode.Generate(
                true,
                ProviderID,
                AccountID,
                AccountType,
                ContractID,
                ContractKind,
                ExchangeID,
                Override,
                TraderCategoryID,
                BaseSymbol);
        }
    }
}
