/*
 * Classifies a set of risk limit messages into an overall state for an account or a contract. Only
 * approved, undeleted messages count. A locked flag wins over liquidation-only flags, which win
 * over any other non-empty approved limit. When none of those are present, the state is under
 * review.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Msgs.Risk;
using BRIRETO.Api.Values.Risk;

namespace BRIRETO.Api.Impl.Risk
{
    public static class RiskLimits
    {
        public static readonly LimitType[] LiqOnlyLimitTypes = new[] { LimitType.ClearOnly, LimitType.LiqOnly };
        public static readonly LimitType[] LockedLimitTypes = new[] { LimitType.Locked };

        public static RiskLimitsType GetLimitType(IEnumerable<RiskLimitMsg> limitMsgs, bool isAccountCheck)
        {
            var approved = limitMsgs.Where(d => d.Status == RiskLimitStatus.Approved && !d.IsDeleted).ToList();
            if (IsLimitTypesOf(approved, LockedLimitTypes, 1, isAccountCheck))
            {
                return RiskLimitsType.Locked;
            }

            if (IsLimitTypesOf(approved, LiqOnlyLimitTypes, 1, isAccountCheck))
            {
                return RiskLimitsType.LiquidationOnly;
            }

            if (approved.Any(datum => datum.Status == RiskLimitStatus.Approved && !datum.IsEmpty))
            {
                return RiskLimitsType.None;
            }

            return RiskLimitsType.UnderReview;
        }

        /// <summary>
        /// For each listed type, every non-empty value message of that type must hold 1, and at
        /// least one must sit at the requested owner level, account or contract. Otherwise the
        /// result is false. With two types, as for liquidation-only, both must be present:
        /// LiqOnly=1 at account level without ClearOnly fails.
        /// </summary>
        private static bool IsLimitTypesOf(IList<RiskLimitMsg> limitMsgs, LimitType[] types, int val, bool isAccountCheck)
        {
            var found = false;
            foreach (var type in types)
            {
                var ownerLimitFound = false;
                foreach (var datum in limitMsgs)
                {
                    if (datum.IsEmpty) continue;
                    if ((datum is RiskLimitValueMsg msg) && msg.Type == type)
                    {
                        // Comparing against double.Epsilon effectively demands an exact match, so
                        // a value of 0 or 2 ends the whole check with false.
                        if (System.Math.Abs(msg.Value.Value - val) > double.Epsilon) return false;
                        found = true;

                        var owner = new RiskLimitOwner(datum);
                        if ((isAccountCheck && owner.IsAccountLimit) || (!isAccountCheck && owner.IsContractLimit))
                            ownerLimitFound = true;
                    }
                }

                if (!ownerLimitFound) return false;
            }
            return found;
        }
    }
}
