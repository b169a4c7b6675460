/*
 * Turns a sequence of RiskLimitMsg into risk limit data grouped by entity key. Each message maps
 * to a RiskLimitEntity key and, by its Status, to at most one of the active, new or approved
 * slots. The first message for a key creates the data through RiskLimitDataFactory. Later messages
 * merge their slot into the stored data one slot at a time, so message order matters because each
 * merge builds on the result before it.
 */
namespace BRIRETO.Api.Impl.Risk
{
    using System.Collections.Generic;

    using BRIRETO.Api.Msgs;
    using BRIRETO.Api.Msgs.Risk;
    using BRIRETO.Api.Values.Risk;

    using global::BRIRETO.Api.Accounts;
    using global::BRIRETO.Api.Contracts;
    using global::BRIRETO.Api.Exchanges;
    using global::BRIRETO.Api.Traders.Categories;

    using Internal.Risk;

    using LanguageExt;

    using static LanguageExt.Prelude;

    internal static class RiskLimitDataFuncs
    {
        internal static RiskLimitDataList CreateRiskLimitDataList(IEnumerable<RiskLimitMsg> msgs)
        {
            var coll = new RiskLimitDataList();

            foreach (var msg in msgs)
            {
                var key = CreateRiskLimitEntity(msg);

                // Update both inserts a key seen for the first time and replaces the data already
                // stored under a known key.
                coll.Update(
                    key,
                    coll.Lookup(key).Match(
                        limitData => ModifyRiskLimitData(msg, limitData),
                        () => CreateRiskLimitData(msg)));
            }

            return coll;
        }

        public static IRiskLimitData CreateRiskLimitData(RiskLimitMsg msg)
        {
            return RiskLimitDataFactory.Create(
                CreateRiskLimitEntity(msg),
                GetActiveLimit(msg),
                GetNewLimit(msg),
                GetApproveLimit(msg));
        }

        public static IRiskLimitData ModifyRiskLimitData(RiskLimitMsg msg, IRiskLimitData existing)
        {
            // The factory has already dropped deleted values from the existing slots, so a slot
            // deleted earlier is None here. A later message for that slot is then taken as it is
            // instead of being merged.
            return RiskLimitDataFactory.Create(
                CreateRiskLimitEntity(msg),
                Merge(existing.Limit, GetActiveLimit(msg)),
                Merge(existing.NewLimit, GetNewLimit(msg)),
                Merge(existing.ApproveLimit, GetApproveLimit(msg)));
        }

        public static RiskLimitEntity CreateRiskLimitEntity(RiskLimitMsg data)
        {
            return new RiskLimitEntity(
                data.LimitType,
                Optional(data.AccountId).Map(AccountID.Create),
                Optional(data.AccountType),
                Optional(data.UserCategory).Map(TraderCategoryID.Create),
                Optional(data.ContractId).Map(ContractID.Create),
                data.BaseSymbol,
                data.ParentBaseSymbol,
                Optional(data.ExchangeId).Map(ExchangeID.Create),
                Optional(data.ContractKind),
                data.ProviderId,
                data.Override);
        }

        private static Option<IRiskLimitValue> Merge(Option<IRiskLimitValue> existing, Option<IRiskLimitValue> newData)
        {
            // If both are present, the existing value merges the new one, and a null merge result
            // becomes None. If only the existing value is present, it is kept. If the existing
            // value is absent, the new value is used, and it may itself be None.
            return existing
                .BiBind(
                    existingV => newData.Map(newV => Optional(existingV.MergeWith(newV)))
                        .IfNone(existing),
                    () => newData);
        }

        private static Option<IRiskLimitValue> GetApproveLimit(RiskLimitMsg msg)
        {
            return GetLimit(msg, RiskLimitStatus.Approved);
        }

        private static Option<IRiskLimitValue> GetNewLimit(RiskLimitMsg msg)
        {
            return GetLimit(msg, RiskLimitStatus.New);
        }

        private static Option<IRiskLimitValue> GetActiveLimit(RiskLimitMsg msg)
        {
            return GetLimit(msg, RiskLimitStatus.Active);
        }

        private static Option<IRiskLimitValue> GetLimit(RiskLimitMsg msg, RiskLimitStatus status)
        {
            // A null message, a status mismatch or a null factory result each give None.
            return Optional(msg)
                .Where(m => m.Status == status)
                .Bind(m => Optional(RiskLimitValueFactories.Create(m)));
        }
    }
}
