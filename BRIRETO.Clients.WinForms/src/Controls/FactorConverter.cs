/*
 * Provides validators that clamp an integer factor to an inclusive range, and a converter variant
 * built from a validator type parameter that formats values as text through the base Convert with
 * its second argument set to true.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using BRIRETO.Clients.WinForms.Utils;
using BRIRETO.Utils;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class FactorWithoutPlusConverter<TFactorValidator> : FactorConverter where TFactorValidator : FactorValidator, new()
    {
        public FactorWithoutPlusConverter()
            : base(new TFactorValidator())
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return Convert((int)value, true);

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    public abstract class FactorValidator
    {
        public sealed class Default : FactorValidator
        {
            public override int MinValue => int.MinValue;
            public override int MaxValue => int.MaxValue;
        }

        public abstract int MinValue { get; }
        public abstract int MaxValue { get; }

        public virtual int Validate(ITypeDescriptorContext context, CultureInfo culture, int value)
        {
            return TruncateValue(context, culture, value);
        }

        /// <summary>
        /// Clamps to the inclusive range: with MinValue 0 and MaxValue 100, 150 becomes 100, -5
        /// becomes 0 and 42 is returned unchanged; Default spans the whole int range, so it never
        /// changes a value.
        /// </summary>
        protected virtual int TruncateValue(ITypeDescriptorContext context, CultureInfo culture, int value)
        {
            if(value < MinValue)
                return MinValue;
            if(value > MaxValue)
                return MaxValue;
            return value;
        }
    }
}
