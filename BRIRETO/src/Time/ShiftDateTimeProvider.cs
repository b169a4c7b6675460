/*
 * Real clock offset by a fixed span; a negative shift moves it into the past.
 */
using System;

namespace BRIRETO.Timing
{
    public class ShiftDateTimeProvider : IDateTimeProvider
    {
        private readonly TimeSpan _shift;
        public DateTime Now => DateTime.Now + _shift;
        public DateTime UtcNow => DateTime.UtcNow + _shift;

        public ShiftDateTimeProvider(TimeSpan shift)
        {
            _shift = shift;
        }
    }
}
