/*
 * Builds bar request Duration values from a start, a start and end, or a count.
 */
using System;

namespace BRIRETO.Api.Subscriptions.Bars
{
    /// <summary>
    /// Creates durations for bar subscriptions.
    /// </summary>
    public interface IBarDurationFactory
    {
        Duration Create(DateTime start);
        Duration Create(DateTime start, DateTime end, Continuity continuity = Continuity.OneTime);
        /// <summary>
        /// Only this count-only overload defaults to Continuous; every overload taking an end
        /// defaults to OneTime.
        /// </summary>
        Duration Create(int amount, Continuity continuity = Continuity.Continuous);
        Duration Create(int amount, DateTime end, Continuity continuity = Continuity.OneTime);
    }
}
