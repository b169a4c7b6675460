/*
 * A property-grid converter for history series timeframes. It shows any value as its ToString
 * text. It turns the text "Chart-wide" into a HistorySeriesTimeframe built from true and a new
 * Timeframe, and passes every other conversion to the base LocalizedTypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Controls
{
    public class HistorySeriesTimeframeConverter : LocalizedTypeConverter
    {

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string)) return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return value.ToString();
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Left to the base entirely, so whether string input is offered depends on
        /// LocalizedTypeConverter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The match is case-sensitive after trimming: " Chart-wide " matches, while
            // "chart-wide" goes to the base converter.
            if (value is string && (value.ToString().Trim() == "Chart-wide"))
            {
                return new HistorySeriesTimeframe(true, new Timeframe());
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
