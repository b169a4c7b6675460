using System;

namespace BRIRETO.Time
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
