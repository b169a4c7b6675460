/*
 * Converts between strings and CalloutStyle values for designer property editing. Strings are
 * parsed by GFEnum<CalloutStyle>.Parse, and any other source type is passed to the base
 * LocalizedTypeConverter. A fixed, exclusive list of four styles is offered as the standard
 * values.
 */
using BRIRETO.WinForms.Classes;
namespace BRIRETO.Clients.Charts.Details
{
    using Lines;
    using System;
    using System.ComponentModel;


    using WinForms.Classes;

    /// <summary>
    /// Intended for internal use only
    /// </summary>
    class CalloutStyleConverter : LocalizedTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == typeof(string))
                || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Only strings are parsed here, so values of any other type go to the base converter
            // unchanged.
            if (!(value is string))
                return base.ConvertFrom(context, culture, value);

            return GFEnum<CalloutStyle>.Parse(value.ToString());
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Returning true limits the editor to the listed values, so free text cannot be
            // entered in place of one.
            return true;
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The order of this array is the order in which the styles are offered.
            return new TypeConverter.StandardValuesCollection(new[] { CalloutStyle.Ellipse, CalloutStyle.Rectangle, CalloutStyle.RoundedRectangle, CalloutStyle.SimpleLine });
        }
    }
}
