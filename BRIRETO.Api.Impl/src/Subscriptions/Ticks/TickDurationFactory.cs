/*
 * Builds tick Durations for four request shapes. Amount only or start only gives a Continuous
 * duration with no end, while an end with an amount, or a start with an end, gives a OneTime one;
 * unset parts are null.
 */
using System;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Ticks;

namespace BRIRETO.Api.Impl.Subscriptions.Ticks
{
    internal class TickDurationFactory : ITickDurationFactory
    {
        public Duration Create(int amount)
        {
            return new Duration(null, null, amount, Continuity.Continuous);
        }

        public Duration Create(DateTime start)
        {
            return new Duration(start, null, null, Continuity.Continuous);
        }

        public Duration Create(DateTime end, int amount)
        {
            return new Duration(null, end, amount, Continuity.OneTime);
        }

        public Duration Create(DateTime start, DateTime end)
        {
            return new Duration(start, end, null, Continuity.OneTime);
        }
    }
}
