/*
 * Converter that lets a property grid show, expand and rebuild UIStoredFont values. Conversion to
 * string uses the value's own text, conversion from Font is accepted, and CreateInstance rebuilds
 * the value from the edited Family, Size and Style entries after clamping the size and resolving
 * the family name.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Drawing;
using System.Linq;
using BRIRETO.WinForms.Colors;

namespace BRIRETO.WinForms.Classes
{
    public class StoredFontConverter : LocalizedExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof (string))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof (string))
                return value.ToString();

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var result = base.ConvertFrom(context, culture, value);

            if (result != null && result is Font)
            {
                // Fonts produced by the base conversion are wrapped so the property keeps its
                // UIStoredFont type.
                return new UIStoredFont((Font) result);
            }

            return result;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof (Font))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            var size = GetFontSize(context, propertyValues);
            var fontFamilyName = GetFontFamily(propertyValues);
            return new UIStoredFont(fontFamilyName, size, (FontStyle)propertyValues["Style"]);
        }

        private static string GetFontFamily(IDictionary propertyValues)
        {
            var fontFamilyName = (string)propertyValues["Family"];

            // An exact installed name is kept as it is.
            if (FontFamily.Families.Any(f => f.Name == fontFamilyName))
                return fontFamilyName;

            // Otherwise the first installed family whose name begins with the stored text is used,
            // in Families order, and the generic sans-serif family when none matches.
            var family = FontFamily.Families.FirstOrDefault(o => o.Name.StartsWith(fontFamilyName)) ?? FontFamily.GenericSansSerif;

            return family.Name;
        }

        private float GetFontSize(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            var result = (float)propertyValues["Size"];

            // A property without ValueRangeAttribute gets a default-constructed one, so its
            // default bounds apply.
            var range = context.PropertyDescriptor.Attributes[typeof(ValueRangeAttribute)] as ValueRangeAttribute ?? new ValueRangeAttribute();

            // Example: with Min 6 and Max 72, size 4 becomes 6 and 80 becomes 72; a null bound is
            // not checked.
            if (range.Min != null && result < range.Min)
                result = (float)range.Min;

            else if (range.Max != null && result > range.Max)
                result = (float)range.Max;

            return result;
        }
    }
}
