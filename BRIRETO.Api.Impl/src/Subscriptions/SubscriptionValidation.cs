/*
 * Validates subscriptions and bar descriptions. IsValid returns a result, while Validate throws
 * ArgumentException. Block, Chain and VolumeProfile types are rejected. An NLineBreakBar
 * description is valid only if it wraps exactly one level of a permitted description that keeps
 * session boundaries.
 */
using System.Linq;

namespace BRIRETO.Api.Impl.Subscriptions
{
    internal static class SubscriptionValidation
    {
        /// <summary>
        /// With &amp;&amp; short-circuiting, a null Contract returns false without calling
        /// ValidateSubscription.
        /// </summary>
        public static bool IsValid(this Subscription subscription) => subscription.Contract != null && !ValidateSubscription.Validate(subscription).Any();

        public static void Validate(BRIRETO.Api.Subscriptions.Bars.BarDescription description)
        {
            Validate(description.Type);
            if (description.Type == Api.Values.Subscriptions.SubscriptionType.NLineBreakBar)
                ValidateNLineBreak(description);
        }

        private static void Validate(this BRIRETO.Api.Values.Subscriptions.SubscriptionType type)
        {
            if (type == Api.Values.Subscriptions.SubscriptionType.Block ||
                type == Api.Values.Subscriptions.SubscriptionType.Chain ||
                type == Api.Values.Subscriptions.SubscriptionType.VolumeProfile)
                throw new System.ArgumentException("Invalid subscription type");
        }

        private static void ValidateNLineBreak(BRIRETO.Api.Subscriptions.Bars.BarDescription description)
        {
            // The underlying description must exist, must not itself be an NLineBreakBar, and must
            // not ignore session boundaries.
            if (description.SubDescription == null)
                throw new System.ArgumentException("description.SubDescription");
            if (description.SubDescription.Type == BRIRETO.Api.Values.Subscriptions.SubscriptionType.NLineBreakBar)
                throw new System.ArgumentException("Incorrect SubDescription type");
            if (description.SubDescription.IsIgnoreSessionBoundaries)
                throw new System.ArgumentException("NLineBreak subscription's underlying subscription cannot ignore session boundaries");
            // The underlying type must also pass the same type check.
            Validate(description.SubDescription.Type);
        }
    }
}
