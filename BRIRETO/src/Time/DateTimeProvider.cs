/*
 * Clock backed directly by the system's current local and UTC time.
 */
using System;

namespace BRIRETO.Timing
{
    public class DateTimeProvider : IDateTimeProvider
    {
        public DateTime Now => DateTime.Now;
        public DateTime UtcNow => DateTime.UtcNow;
    }
}
