/*
 * Matches flags-enum values that contain every flag in Value. Extra bits are allowed, and a zero
 * Value passes everything.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BRIRETO.Filtering.Filters
{
    public class ExactFlagFilter<T> : FlagFilter<T>
    {
        public ExactFlagFilter(IEnumerable<T> values) : base(values)
        {
        }

        public override bool Test(T value)
        {
            var selVal = Convert.ToUInt64(Value);
            var valueVal = Convert.ToUInt64(value);

            var result = selVal & valueVal;
            // For example, Value 5 with item 7 gives 5 & 7 = 5 and passes; with item 6 it gives 4
            // and fails.
            return result == selVal;
        }

        public override string ToString()
        {
            // get value of all set flags
            ulong selVal = Convert.ToUInt64(Value);

            // Builds text such as "is A+C"; a zero-valued member also passes the bit check and is
            // listed.
            var sb = new StringBuilder("is ");
            var delimiter = "";
            foreach (var val in Enum.GetValues(typeof(T)))
            {
                // get value of current flag
                var valueVal = Convert.ToUInt64(val);
                // include only set flags
                if ((valueVal & selVal) == valueVal)
                {
                    sb.AppendFormat("{1}{0}", val, delimiter);
                    delimiter = "+";
                }
            }

            return sb.ToString();
        }
    }
}
