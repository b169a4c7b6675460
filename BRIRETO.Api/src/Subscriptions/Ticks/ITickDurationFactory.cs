/*
 * Builds tick Duration values from a count, a start, an end with a count, or a start and end; none
 * takes a Continuity argument.
 */
using System;

namespace BRIRETO.Api.Subscriptions.Ticks
{
    public interface ITickDurationFactory
    {
        Duration Create(int amount);
        Duration Create(DateTime start);
        Duration Create(DateTime end, int amount);
        Duration Create(DateTime start, DateTime end);
    }
}
