/*
 * Base for integer identifiers typed by their own subclass T: equality, ordering, hashing and text
 * all come from Value, so two IDs holding the same number match.
 */
using System;

namespace BRIRETO.Api.Utils
{
    public abstract class ID<T> : IComparable<T> where T : ID<T>
    {
        protected ID(int id) {
            Value = id;
        }

        public int Value { get; }

        public int CompareTo(T other)
        {
            // other?.Value is an int?, which binds to Int32.CompareTo(object); a null other gives
            // a positive result, so null sorts first.
            return Value.CompareTo(other?.Value);
        }

        public override int GetHashCode()
        {
            return Value;
        }

        public override bool Equals(object obj)
        {
            var other = obj as T;
            return other != null && CompareTo(other) == 0;
        }

        public static bool operator ==(ID<T> a, ID<T> b)
        {
            // Two nulls compare equal, and null never equals a non-null ID.
            return a?.Value == b?.Value;
        }

        public static bool operator !=(ID<T> a, ID<T> b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return string.Format("{0}", Value);
        }
    }
}
