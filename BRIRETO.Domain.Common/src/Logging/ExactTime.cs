/*
 * Gives timestamps at stopwatch resolution: Now returns a DateTime.Now reference plus the
 * stopwatch's elapsed time. Once more than a minute has passed, it takes a fresh reference and
 * restarts the stopwatch, which keeps drift from the system clock bounded.
 */
using System;
using System.Diagnostics;

namespace BRIRETO.Domain.Common.Logging
{
    public static class ExactTime
    {
        private static DateTime _reftime;
        private static readonly Stopwatch sw;
        private static readonly object _sync = new object();
        static ExactTime()
        {
            sw = new Stopwatch();
            _reftime = DateTime.Now;
            sw.Start();
        }
        public static DateTime Now
        {
            get
            {
                lock (_sync)
                {
                    // The lock makes reading and resetting the reference and the stopwatch one
                    // step for all threads.
                    if (sw.Elapsed > TimeSpan.FromMinutes(1))
                    {
                        _reftime = DateTime.Now;
                        sw.Reset();
                        sw.Start();
                        return _reftime;
                    }
                    return _reftime + sw.Elapsed;
                }
            }
        }
    }
}
