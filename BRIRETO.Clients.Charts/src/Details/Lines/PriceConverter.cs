/*
 * Converts between text and a horizontal line's price value for property editing, using the line's
 * Y axis price format in both directions. Parsing goes through a price object created by the
 * global client, and formatting goes through the axis's Format method. When the edited object is
 * not a HorizontalLine, both directions fall back to the base TypeConverter.
 */
using BRIRETO.Clients.WinForms.Classes.Global;
using System;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.Domain.Common;
using BRIRETO.WinForms.Classes;
using System.ComponentModel;
using System.Security.Permissions;

namespace BRIRETO.Clients.Charts.Details.Lines {
    internal class PriceConverter: System.ComponentModel.TypeConverter {
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
            HorizontalLine line = context.Instance as HorizontalLine;
            if (line == null)
                return base.ConvertFrom(context, culture, value);

            // A new price object is built on each call from the axis format, and a successful
            // parse fills its Value.
            var price = ((BRIRETO.Api.ITalriTia)Global.Client).Strings.CreatePriceIntern(line.AxisY.PriceFormat, 0, int.MinValue, int.MaxValue);
            // A failed parse falls back to the base conversion, which in the base TypeConverter
            // throws NotSupportedException.
            return price.FromString((string)value) ? price.Value : (object)base.ConvertFrom(context, culture, value);
        }
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType) {
            // Only strings are accepted as a source, and this answer does not depend on the
            // context.
            return sourceType == typeof(string);
        }
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
            HorizontalLine line = context.Instance as HorizontalLine;
            // Only string output is handled here; value is cast to double, so any other boxed type
            // throws InvalidCastException.
            if (line != null && destinationType == typeof(string))
                return line.AxisY.Format((double)value, false);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
