/*
 * Declares generic creator, setter and getter delegate shapes, and a clock frozen at a fixed
 * reference time.
 */
using System;

namespace BRIRETO
{
    public delegate T CreatorDelegate<out T>();

    public delegate void SetterDelegate<in T>(T obj, object value);

    public delegate object GetterDelegate<in T>(T obj);
}

namespace BRIRETO.Timing
{
    public class StaticTimeProvider : IDateTimeProvider
    {
        private readonly DateTime _reference;

        /// <summary>
        /// An Unspecified reference is taken as local unchanged; a UTC one is converted, so 12:00Z
        /// reads as local wall time.
        /// </summary>
        public DateTime Now => _reference.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(_reference, DateTimeKind.Local) : _reference.ToLocalTime();
        public DateTime UtcNow => _reference.ToUniversalTime();

        public StaticTimeProvider(DateTime reference)
        {
            _reference = reference;
        }
    }
}
