/*
 * Describes a price data request: the subscription action and data kind, a date range, an amount
 * and an interval.
 */
using System;

namespace BRIRETO.Domain.Common.Restraints
{
    public interface IPriceRestraintContext
    {
        SubscribeType Subscribe { get; }

        SubscriptionType Type { get; }

        DateTime StartDate { get; }

        DateTime EndDate { get; }

        int Amount { get; }

        int Interval { get; }
    }
}
