/*
 * Clock that starts at a reference time when constructed and then advances with real elapsed time,
 * e.g. two seconds after construction Now is the reference plus two seconds.
 */
using System;
using System.Diagnostics;

namespace BRIRETO.Timing
{
    public class RelativeTimeProvider : IDateTimeProvider
    {
        private readonly DateTime _reference;
        private readonly Stopwatch _stopwatch;

        public RelativeTimeProvider(DateTime reference)
        {
            _reference = reference;
            _stopwatch = Stopwatch.StartNew();
        }

        public DateTime Now => _reference.ToLocalTime() + _stopwatch.Elapsed;
        public DateTime UtcNow => _reference.ToUniversalTime() + _stopwatch.Elapsed;
    }
}
