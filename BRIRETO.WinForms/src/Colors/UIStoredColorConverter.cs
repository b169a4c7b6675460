/*
 * Converts colors to and from text or Color values for property editing, and wraps every Color it
 * produces in a UIStoredColor. Converting Color.Empty to a string gives the localized "Default"
 * label instead of the base converter's text. Every other value, and every target type other than
 * string, goes to the base ColorConverter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Colors
{
    public class UIStoredColorConverter : ColorConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            try
            {
                if (destinationType == typeof(string))
                {
                    // The nullable cast gives null for anything that is not a boxed Color, so
                    // non-color values skip the Default label.
                    Color? color = value as Color?;
                    if (color != null && color == Color.Empty)
                    {
                        return Resources.Localize("Default");
                    }
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }
            catch
            {
                throw;
            }
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // A value that is already wrapped passes through unchanged, and a bare Color is
            // wrapped directly; only other inputs, such as strings, reach the base parser.
            if (value is UIStoredColor)
            {
                return value;
            }
            if (value is Color)
            {
                return new UIStoredColor((Color)value);
            }
            try
            {
                object ret = base.ConvertFrom(context, culture, value);
                if (ret is Color)
                {
                    var color = (Color)ret;
                    return new UIStoredColor(color);
                }
                return ret;
            }
            catch (Exception ex)
            {
                // A parse failure is rethrown with the offending input in the message, keeping the
                // base exception as the inner one.
                throw new Exception("Invalid color: " + value, ex);
            }
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(Color) || base.CanConvertFrom(context, sourceType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
