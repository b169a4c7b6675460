/*
 * Turns a risk limit message into the matching value object, choosing the kind from the message's
 * limit type and downcasting the message to the shape that kind needs. Margin level limits become
 * a level set filled from the message. Single-number limits become a boolean, integer or real
 * value carrying the message's deletion flag and submitter.
 */
using BRIRETO.Api.Internal.Risk;
using BRIRETO.Api.Msgs.Risk;
using BRIRETO.Api.Values.Risk;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Risk
{
    internal static class RiskLimitValueFactories
    {
        #region Methods

        public static IRiskLimitValue Create(RiskLimitMsg msg)
        {
            switch (msg.LimitType)
            {
                // The level set starts with only the submitter; its levels come from the following
                // Update call.
                case LimitType.MarginLevel:
                    var levelValue = new RiskLimitMarginLevels(
                        Optional(msg.Submitter));

                    levelValue.Update(msg as RiskLimitMarginLevelMsg);
                    return levelValue;

                case LimitType.PriceTowards:
                    var limitValueMsg = msg as RiskLimitValueMsg;
                    // A number of 1 or more reads as true, so 1.0 gives true and 0.5 gives false.
                    return new RiskLimitBoolValue(msg.IsDeleted, Optional(limitValueMsg.Value).Map(v => v >= 1).ValueUnsafe(),
                        Optional(msg.Submitter));

                case LimitType.Locked:
                case LimitType.LiqOnly:
                case LimitType.MaxLiqOrderSize:
                case LimitType.PersonalRiskReport:
                case LimitType.ClearOnly:
                case LimitType.PriceTowardsCount:
                case LimitType.MarketRestart:
                case LimitType.MarketRestartFutures:
                    var limitIntValue = msg as RiskLimitValueMsg;
                    // The cast to int? truncates, so 2.9 becomes 2, and null stays null.
                    return new RiskLimitIntValue(msg.IsDeleted, (int?)limitIntValue.Value, Optional(msg.Submitter));

                case LimitType.MaxDeltaPerContract:
                    return new RiskLimitRealValue(msg.IsDeleted, (msg as RiskLimitValueMsg).Value, Optional(msg.Submitter));

                // Limit types not listed above yield null.
                default:
                    return default;
            }
        }
        #endregion
    }
}
