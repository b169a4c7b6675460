/*
 * Carries the fields of one subscription request that restraints read when they validate it; all
 * values are fixed at construction.
 */
using System;

namespace BRIRETO.Domain.Common.Restraints
{
    public class PriceRestraintContext : IPriceRestraintContext
    {
        public PriceRestraintContext(SubscribeType subscribe, SubscriptionType type, DateTime startDate, DateTime endDate, int amount, int interval)
        {
            Subscribe = subscribe;
            Type = type;
            StartDate = startDate;
            EndDate = endDate;
            Amount = amount;
            Interval = interval;
        }
        public SubscribeType Subscribe { get; }

        public SubscriptionType Type { get; }

        public DateTime StartDate { get; }

        public DateTime EndDate { get; }

        /// <summary>
        /// Restraints treat Amount 0 as a date-range request; with Amount above 0, the Days check
        /// ignores StartDate.
        /// </summary>
        public int Amount { get; }

        /// <summary>
        /// The BackprocessItems restraint compares this against its configured Value.
        /// </summary>
        public int Interval { get; }
    }
}
