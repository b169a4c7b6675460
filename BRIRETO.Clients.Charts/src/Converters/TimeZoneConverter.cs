/*
 * Converts a time-zone setting stored as an int to and from the text shown in a property grid: 0
 * means UTC, LocalZone means local time, and any other value is an hour offset from UTC. Text is
 * matched case-insensitively against the localized labels, and the grid offers only a fixed list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Common;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Converters
{
    public class TimeZoneConverter : Int32Converter
    {
        /// <summary>
        /// Sentinel for local time; int.MaxValue can never clash with an hour offset.
        /// </summary>
        public const int LocalZone = int.MaxValue;

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string) 
            {
                var s = value.ToString().ToLower();
                var u = Resources.Localize(CValues.UTC, culture).ToLower();
                if (s == u)
                    return 0;

                if (s == Resources.Localize(CValues.Local, culture).ToLower())
                    return LocalZone;

                // With a three-character UTC label, "utc-5" is cut to "-5", which keeps the minus
                // sign and parses to -5. The plus branch below skips the sign, so "utc+3" gives 3.
                if (s.StartsWith(u + "-"))
                    return Int32.Parse(s.Substring(u.Length));

                if (s.StartsWith(u + "+"))
                    return Int32.Parse(s.Substring(u.Length + 1));
            }
            // Other text, such as a bare "5", is parsed by Int32Converter.
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The cast runs before the destination check, so value must be a boxed int for every
            // destination type.
            var n = (int)value;
            if (destinationType == typeof(string))
            {
                if (n == 0)
                    return Resources.Localize(CValues.UTC, culture);

                if (n == LocalZone)
                    return Resources.Localize(CValues.Local, culture);

                // Negative offsets bring their own sign when formatted, so 3 becomes the UTC label
                // plus "+3" and -5 becomes the label plus "-5".
                return Resources.Localize(CValues.UTC, culture) + (n > 0 ? "+" : "") + n;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Local comes first, then offsets -12 through 12, giving 26 entries.
            ArrayList a = new ArrayList();
            a.Add(LocalZone);
            for (int i = -12; i <= 12; i++)
                a.Add(i);
            return new StandardValuesCollection(a);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
