/*
 * Holds order tag text, rejecting null, which throws ArgumentNullException, or more than 64
 * characters, which throws ArgumentException, at construction; Create is shorthand for the
 * constructor.
 */
using System;

namespace BRIRETO.Api.Utils
{
    public class Tag50
    {
        public Tag50(string value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (value.Length > 64)
                throw new ArgumentException("Value must be less than or equal to 64 characters", "value");

            Value = value;
        }

        public static Tag50 Create(string value)
        {
            return new Tag50(value);
        }

        public string Value { get; }
    }
}
