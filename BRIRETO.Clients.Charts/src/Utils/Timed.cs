/*
 * Stores a settable timestamp and orders items by it, with the untyped comparison casting to Timed
 * and reusing the typed one.
 */
using System;

namespace BRIRETO.Clients.Charts.Utils
{
    public class Timed : IComparable<Timed>, IComparable
    {
        public DateTime Time { get; set; }

        public Timed(DateTime Time)
        {
            this.Time = Time;
        }
        public Timed()
        {

        }

        public int CompareTo(Timed other)
        {
            return Time.CompareTo(other.Time);
        }

        public int CompareTo(object obj)
        {
            // A non-Timed argument makes this cast throw InvalidCastException.
            return CompareTo((Timed)obj);
        }
    }
}
