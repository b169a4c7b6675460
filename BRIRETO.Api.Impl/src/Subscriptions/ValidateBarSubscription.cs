/*
 * Checks a bar subscription and returns its error messages, which are empty when the subscription
 * is valid. It runs the general ValidateSubscription checks, then checks that the type counts as a
 * bar, then applies extra rules for N-line-break bars. Every check runs, so several messages can
 * come back together.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Api.Values.Subscriptions;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Subscriptions
{
    static class ValidateBarSubscription
    {
        public static IEnumerable<string> Validate(Subscription subscription)
        {
            return
                ValidateSubscription.Validate(subscription).ToList()
                    .Concat(ValidateSubscriptionType(subscription.Type))
                    .Concat(ValidateNLineBreak(subscription.BarDescription));
        }

        static Option<string> ValidateSubscriptionType(SubscriptionType type)
        {
            if(IsBar(type))
                return None;
            return "SubscriptionType must be a bar";
        }

        static Option<string> ValidateNLineBreak(BarDescription description)
        {
            // Only the BarDescription's own type decides whether these rules apply, not
            // subscription.Type.
            if (description.Type != SubscriptionType.NLineBreakBar)
                return None;
            // A null SubDescription becomes None and yields "SubDescription must be defined".
            // Otherwise the inner bar must be a bar type, must not itself be an N-line-break bar,
            // and must not ignore session boundaries.
            var subDescription = Optional(description.SubDescription);
            return subDescription.Match<Option<string>>(
                                       (BarDescription subBarDescription) =>
                                       {
                                           if(!IsBar(subBarDescription.Type))
                                               return "Invalid subDescription type";
                                           if (subBarDescription.Type == SubscriptionType.NLineBreakBar)
                                               return "Invalid subDescription type";
                                           return subBarDescription.IsIgnoreSessionBoundaries ? "NLineBreak subscription's underlying subscription cannot ignore session boundaries" : Option<string>.None;
                                       },
                                       () => "SubDescription must be defined");
        }

        static bool IsBar(SubscriptionType type)
        {
            // Any type other than Histogram, DOM or ProRataPriceLevel counts as a bar, Tick
            // included.
            return !(type == SubscriptionType.Histogram || type == SubscriptionType.DOM || type == SubscriptionType.ProRataPriceLevel);
        }
    }
}
