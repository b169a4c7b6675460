/*
 * A boolean type converter for property editing that shows and accepts the localized words for On
 * and Off instead of True and False. Any text that matches neither word is handled by the standard
 * boolean parsing.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class BoolOnOffConverter : BooleanConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Both comparisons use the current culture and ignore case against the localized
                // word, so "on" and "ON" both give true.
                if (string.Equals(value.ToString(), Resources.Localize("Off"), StringComparison.CurrentCultureIgnoreCase))
                    return false;
                if (string.Equals(value.ToString(), Resources.Localize("On"), StringComparison.CurrentCultureIgnoreCase))
                    return true;
            }
            // Non-string values, and strings that match neither word (such as "True"), go to
            // BooleanConverter.
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType)
        {
            // The value is cast before the destination type is checked, so it must be a bool
            // whatever the target type.
            bool b = (bool)value;

            if (destinationType != typeof(string))
                return base.ConvertTo(context, culture, value, destinationType);

            string s = b ? "On" : "Off";
            return Resources.Localize(s);
        }
    }
}
