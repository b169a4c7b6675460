/*
 * Clock abstraction letting callers swap real, fixed, relative or shifted time.
 */
using System;

namespace BRIRETO.Timing
{
    public interface IDateTimeProvider
    {
        DateTime Now { get; }
        DateTime UtcNow { get; }
    }
}
