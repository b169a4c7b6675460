using System;

namespace BRIRETO.WinForms.Classes
{
    /// <summary>A value others follow: setting a different value (or forcing) tells the PropertyChanged listeners.</summary>
    public class TrackedProperty<T>
    {
        private T _value;

        public TrackedProperty()
        {
        }

        public TrackedProperty(T value)
        {
            _value = value;
        }

        public event Action<T> PropertyChanged;

        /// <summary>Told after the value was set to its default (null), so a listener can supply the actual default.</summary>
        public event Action PropertyDefaulted;

        public T Value
        {
            get => _value;
            set => Set(value, false);
        }

        public void Set(T value) => Set(value, false);

        public void Set(T value, bool force)
        {
            if (force || !Equals(_value, value))
            {
                _value = value;
                PropertyChanged?.Invoke(value);
            }
            if (Equals(value, default(T)))
                PropertyDefaulted?.Invoke();
        }

        public static implicit operator T(TrackedProperty<T> property) => property._value;
    }

    /// <summary>Event data carrying one value.</summary>
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }

    /// <summary>A numeric property's allowed range, read by the property grid editors.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValueRangeAttribute : Attribute
    {
        public ValueRangeAttribute()
        {
        }

        public ValueRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double? Min { get; set; }
        public double? Max { get; set; }
    }

    /// <summary>How often a scheduled item runs.</summary>
    public enum IntervalType
    {
        OneTime,
        Daily,
        DailyWorkdays,
        Weekly,
        Monthly
    }
}
