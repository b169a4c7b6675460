/*
 * Converts API-side restraint and subscription enums to their Domain.Common.Restraints
 * counterparts, with each overload delegating to the generic EnumMap for its pair of types. The
 * overloads share one name, so the argument's enum type picks the target; PriceRestraints relies
 * on this when it converts subscribe and restraint messages.
 */
using BRIRETO.Api.Values.Restraints;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Domain.Common.Structures;

namespace BRIRETO.Api.Impl.Subscriptions.Price
{
    static class PriceRestraintTransforms
    {
        public static Domain.Common.Restraints.SubscriptionType ToPriceRestraints(this SubscriptionType value)
        {
            return EnumMap<SubscriptionType, Domain.Common.Restraints.SubscriptionType>.Map(value);
        }

        public static Domain.Common.Restraints.SubscribeType ToPriceRestraints(this SubscribeType value)
        {
            return EnumMap<SubscribeType, Domain.Common.Restraints.SubscribeType>.Map(value);
        }

        public static Domain.Common.Restraints.GroupType ToPriceRestraints(this Values.Restraints.GroupType value)
        {
            return EnumMap<Values.Restraints.GroupType, Domain.Common.Restraints.GroupType>.Map(value);
        }

        public static Domain.Common.Restraints.RestraintType ToPriceRestraints(this Values.Restraints.RestraintType value)
        {
            return EnumMap<Values.Restraints.RestraintType, Domain.Common.Restraints.RestraintType>.Map(value);
        }
    }
}
