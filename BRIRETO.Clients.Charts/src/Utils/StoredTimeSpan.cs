/*
 * Wraps a TimeSpan so XML serialization stores it as element text through AsString. Implicit
 * conversions go both ways, and less-than and greater-than compare it with a plain TimeSpan.
 */
using System;
using System.Xml.Serialization;

namespace BRIRETO.Clients.Charts.Utils
{
    public class StoredTimeSpan
    {
        public TimeSpan Value;

        public StoredTimeSpan()
        {
        }

        public StoredTimeSpan(TimeSpan Value)
        {
            this.Value = Value;
        }

        [XmlSerializable, XmlText]
        public string AsString
        {
            get { return Value.ToString(); }
            // TryParse sets Value to TimeSpan.Zero when the text cannot be parsed; for example,
            // "abc" gives 00:00:00.
            set { TimeSpan.TryParse(value, out Value); }
        }

        public static implicit operator StoredTimeSpan(TimeSpan Value) => new StoredTimeSpan(Value);

        public static implicit operator TimeSpan(StoredTimeSpan Value) => Value.Value;

        public static bool operator <(StoredTimeSpan ts1, TimeSpan ts2) => ts1.Value < ts2;

        public static bool operator >(StoredTimeSpan ts1, TimeSpan ts2) => ts1.Value > ts2;
    }
}
