/*
 * Runs the general checks shared by subscriptions and returns every error message found, with an
 * empty sequence meaning valid. Each check yields None or one message, and Concat joins them so
 * all rules are evaluated, not just the first one that fails. ValidateBarSubscription builds on
 * this set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Values.Subscriptions;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Subscriptions
{
    static class ValidateSubscription
    {
        public static IEnumerable<string> Validate(Subscription subscription)
        {
            return ValidateInterval(subscription).ToList()
                                                 .Concat(ValidateEndDate(subscription))
                                                 .Concat(ValidateAmount(subscription))
                                                 .Concat(ValidateIgnoreSessionBoundaries(subscription));
        }

        static IEnumerable<string> ValidateInterval(Subscription subscription)
        {
            // Three interval rules apply by type, and one subscription can fail more than one of
            // them. For example, a Bar with Interval 0 gets both the greater-than-0 message and
            // the 1-minute-to-1-day message.
            return ValidateIntervalSubscriptionInterval(subscription).AsEnumerable()
                                                                     .Concat(ValidateTickInterval(subscription))
                                                                     .Concat(ValidateBarInterval(subscription));
        }

        static Option<string> ValidateIntervalSubscriptionInterval(Subscription subscription)
        {
            // Only the types listed in IsIntervalSubscription need a positive Interval; all other
            // types pass.
            if(!IsIntervalSubscription(subscription.Type) || subscription.BarDescription.Interval > 0)
                return None;
            return "Interval must be more than 0";
        }

        static Option<string> ValidateTickInterval(Subscription subscription)
        {
            // A Tick subscription is reported whenever its Interval is anything other than 0.
            if(subscription.Type != SubscriptionType.Tick || subscription.BarDescription.Interval == 0)
                return None;
            return "Tick subscription Interval must not be 0";
        }

        static Option<string> ValidateBarInterval(Subscription subscription)
        {
            if(subscription.Type != SubscriptionType.Bar 
                || (subscription.BarDescription.Interval >= 1 && subscription.BarDescription.Interval <= TimeSpan.FromDays(1).TotalMinutes))
                return None;
            return "Bar subscription Interval must be not less than 1 minute or more than 1 day";
        }

        static Option<string> ValidateEndDate(Subscription subscription)
        {
            // Only a Continuous duration with an End value fails; OneTime durations may set End.
            return subscription.Duration.Continuity != Continuity.Continuous || !subscription.Duration.End.HasValue ? Option<string>.None : "Continuous subscriptions cannot define End";
        }

        static Option<string> ValidateAmount(Subscription subscription)
        {
            // Zero is allowed; only negative amounts fail.
            return subscription.Amount < 0 ? "Amount must be not be less than 0" : Option<string>.None;
        }

        static Option<string> ValidateIgnoreSessionBoundaries(Subscription subscription)
        {
            // Ignoring session boundaries is allowed for TickType, TickBar and SessionStatistics.
            // Any other type with the flag set gets a message naming the type.
            return (!subscription.IgnoreSessionBoundaries ||
                    subscription.Type == SubscriptionType.TickType ||
                    subscription.Type == SubscriptionType.TickBar ||
                    subscription.Type == SubscriptionType.SessionStatistics)
                           ? Option<string>.None
                           : string.Format("{0} cannot ignore session boundaries", subscription.Type);
        }

        static bool IsIntervalSubscription(SubscriptionType type)
        {
            switch (type)
            {
                case SubscriptionType.Bar:
                case SubscriptionType.MomentumBar:
                case SubscriptionType.RangeBar:
                case SubscriptionType.SessionStatistics:
                case SubscriptionType.TickType:
                case SubscriptionType.TickBar:
                    return true;
                default:
                    return false;
            }
        }
    }
}
