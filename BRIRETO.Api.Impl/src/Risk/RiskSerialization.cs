/*
 * Converts risk limit values back into outgoing risk limit messages, tagged with the owner fields
 * of their entity and a status of approved or under review. Serialize dispatches on the key's
 * limit type. Margin level limits go through SerializeMarginLevels, which combines the new levels
 * with those of the current limit. All other limits serialize their new value through
 * SerializeWith, which emits one value message for a boolean, integer or real value and one margin
 * level message per level.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Internal.Risk;
using BRIRETO.Api.Msgs.Risk;
using BRIRETO.Api.Values.Risk;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Risk
{
    internal static class RiskSerialization
    {
        #region Methods

        /// <summary>
        /// NewLimit must be Some here; SubmitRiskLimitData.Submit rejects records without one
        /// before calling this.
        /// </summary>
        public static IEnumerable<RiskLimitMsg> Serialize(IRiskLimitData data, bool approve)
        {
            var serialized = data.Key.Type == LimitType.MarginLevel ? SerializeMarginLevels(data.Key, data.Limit, data.NewLimit, approve) :
                                                                                            SerializeWith(data.Key, data.NewLimit.ValueUnsafe(), approve);

            return serialized;
        }

        /// <summary>
        /// Returns null, not an empty sequence, for any other kind of value, which is why
        /// SerializeMarginLevels guards the result with a null check.
        /// </summary>
        public static IEnumerable<RiskLimitMsg> SerializeWith(IRiskLimitEntity entity, IRiskLimitValue value, bool approve = false)
        {
            switch (value)
            {
                case RiskLimitBoolValue valueBool:
                    // True is sent as 1, false as 0 and an unset flag as null, which the factory
                    // reads back the same way since it treats 1 or more as true.
                    return new RiskLimitValueMsg
                    {
                        ProviderId = entity.ProviderID,
                        AccountId = entity.AccountID,
                        ContractId = entity.ContractID,
                        ContractKind = entity.ContractKind,
                        ExchangeId = entity.ExchangeID,
                        BaseSymbol = entity.BaseSymbol,
                        ParentBaseSymbol = entity.ParentBaseSymbol,
                        UserCategory = entity.TraderCategoryID,
                        AccountType = entity.AccountType,
                        Override = entity.Override,
                        Type = entity.Type,
                        Value = valueBool.BoolValue == null ? default(double?) : valueBool.BoolValue.Value ? 1 : 0,
                        Status = ToRiskLimitStatus(approve)
                    }.Yield();

                case RiskLimitIntValue valueInt:
                    // The integer widens to double exactly, and null stays null.
                    return new RiskLimitValueMsg
                    {
                        ProviderId = entity.ProviderID,
                        AccountId = entity.AccountID,
                        ContractId = entity.ContractID,
                        ContractKind = entity.ContractKind,
                        ExchangeId = entity.ExchangeID,
                        BaseSymbol = entity.BaseSymbol,
                        ParentBaseSymbol = entity.ParentBaseSymbol,
                        UserCategory = entity.TraderCategoryID,
                        AccountType = entity.AccountType,
                        Override = entity.Override,
                        Type = entity.Type,
                        Value = valueInt.IntValue == null ? default(double?) : valueInt.IntValue.Value,
                        Status = ToRiskLimitStatus(approve)
                    }.Yield();

                case RiskLimitRealValue valueReal:
                    return new RiskLimitValueMsg
                    {
                        ProviderId = entity.ProviderID,
                        AccountId = entity.AccountID,
                        ContractId = entity.ContractID,
                        ContractKind = entity.ContractKind,
                        ExchangeId = entity.ExchangeID,
                        BaseSymbol = entity.BaseSymbol,
                        ParentBaseSymbol = entity.ParentBaseSymbol,
                        UserCategory = entity.TraderCategoryID,
                        AccountType = entity.AccountType,
                        Override = entity.Override,
                        Type = entity.Type,
                        Value = valueReal.RealValue,
                        Status = ToRiskLimitStatus(approve)
                    }.Yield();

                // Emits one message per level, taking the level number, position limit and margin
                // from each pair; the absolute flag picks the margin type.
                case RiskLimitMarginLevels valueLevels:
                    return valueLevels.Levels.Select(pair => new RiskLimitMarginLevelMsg
                    {
                        ProviderId = entity.ProviderID,
                        AccountId = entity.AccountID,
                        ContractId = entity.ContractID,
                        ContractKind = entity.ContractKind,
                        ExchangeId = entity.ExchangeID,
                        BaseSymbol = entity.BaseSymbol,
                        ParentBaseSymbol = entity.ParentBaseSymbol,
                        UserCategory = entity.TraderCategoryID,
                        AccountType = entity.AccountType,
                        Override = entity.Override,
                        Level = pair.Key,
                        Limit = pair.Value.PositionLimit,
                        Margin = pair.Value.Value,
                        MarginType = pair.Value.Absolute ? MarginType.Absolute : MarginType.Percentage,
                        Status = ToRiskLimitStatus(approve)
                    });
            }

            return default;
        }

        /// <summary>
        /// Approval maps to Approved, and anything else maps to UnderReview.
        /// </summary>
        private static RiskLimitStatus ToRiskLimitStatus(bool isApprove) => isApprove ? RiskLimitStatus.Approved : RiskLimitStatus.UnderReview;

        /// <summary>
        /// Suppose the current levels are 1, 2 and 3 and the new levels are 1 and 2. The output has
        /// full messages for 1 and 2, plus a bare message for 3 built from the owner and level
        /// alone, so it names every level of both limits.
        /// </summary>
        private static IEnumerable<RiskLimitMsg> SerializeMarginLevels(IRiskLimitEntity key, Option<IRiskLimitValue> currentLimit, Option<IRiskLimitValue> newLimit, bool approve)
        {
            var ownerMsg = CreateRiskLimitOwner(key);

            // Drops anything that is not a margin level message and treats a null result as empty.
            IEnumerable<RiskLimitMarginLevelMsg> ToLevelMsgs(IRiskLimitValue level) =>
                (SerializeWith(key, level, approve) ?? Enumerable.Empty<RiskLimitMsg>()).OfType<RiskLimitMarginLevelMsg>();

            // ToDictionary throws if two new messages share a level, so the new levels must be
            // distinct.
            var newLevelMsgs = ToLevelMsgs(newLimit.ValueUnsafe()).ToDictionary(l => l.Level);

            // Only levels missing from the new limit are added, so levels present in the new limit
            // keep their serialized values.
            currentLimit.IfSome(limit => ToLevelMsgs(limit).
                            Select(l => l.Level).
                            Where(l => !newLevelMsgs.ContainsKey(l)).
                            ForEach(current =>
                            {
                                newLevelMsgs[current] = new RiskLimitMarginLevelMsg(ownerMsg, current);
                            }));
            return newLevelMsgs.Values;
        }

        /// <summary>
        /// Copies the entity's key fields into the owner used for the bare level messages.
        /// </summary>
        private static RiskLimitOwner CreateRiskLimitOwner(IRiskLimitEntity key)
        {
            return new RiskLimitOwner(
                key.ProviderID,
                key.ContractID,
                key.ContractKind,
                key.BaseSymbol,
                key.ParentBaseSymbol,
                key.ExchangeID,
                key.AccountID,
                key.AccountType,
                key.TraderCategoryID,
                key.Override
            );
        }
        #endregion
    }
}
