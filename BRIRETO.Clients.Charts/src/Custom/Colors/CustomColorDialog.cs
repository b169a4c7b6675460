/*
 * Converts colors for property editing and keeps one shared custom palette for the color dialog.
 * StoredColorConverter wraps each Color it receives or parses in a StoredColor and shows
 * Color.Empty as localized default text. CustomColorDialog loads its custom colors from the static
 * StoredColorEditor.CustomColors before opening and saves them back after OK, so every dialog
 * shares one palette.
 */
namespace BRIRETO.Clients.Charts.Custom.Colors
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;
    using System.Drawing.Design;
    using Paths;
    using System.Globalization;
    using BRIRETO.WinForms.Classes;

    public class StoredColorConverter : ColorConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            try
            {
                // An empty color is shown as the localized "Default" text instead of the base
                // converter's text.
                if (destinationType == typeof(string) && value is Color && ((Color)value == Color.Empty))
                    return Resources.Localize("Default");
                else
                    return base.ConvertTo(context, culture, value, destinationType);
            }
            catch when (destinationType != typeof(string))
            {
                // Only failures converting to a non-string type reach here and yield a new
                // StoredColor; a failed conversion to string still throws.
                return new StoredColor();
            }
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is StoredColor)
                return value;
            if (value is Color)
                return new StoredColor((Color)value);
            try
            {
                // The base parses strings; a Color result is wrapped so callers get a StoredColor,
                // any other result passes through unchanged.
                var base_ = base.ConvertFrom(context, culture, value);
                if (base_ is Color)
                {
                    var color = (Color)base_;

                    return new StoredColor(color);
                }
                else
                    return base_;
            }
            catch (Exception ex)
            {
                // A null value gives the message with nothing after the colon.
                throw new Exception("Invalid color: " + (value != null ? value.ToString() : null), ex);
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

    public class CustomColorDialog : ColorDialog
    {
        protected override bool RunDialog(IntPtr hwndOwner)
        {
            // Load the shared palette first so the dialog opens with colors kept by earlier
            // instances.
            var colors = StoredColorEditor.CustomColors?.Colors;
            if (colors != null)
                CustomColors = colors;
            // A cancelled dialog leaves the shared palette as it was; only a confirmed one stores
            // its colors, creating the config on first use.
            if (!base.RunDialog(hwndOwner)) return false;

            if (CustomColors != null)
            {
                if (StoredColorEditor.CustomColors == null)
                    StoredColorEditor.CustomColors = new StoredColorEditor.CustomColorConfig();
                StoredColorEditor.CustomColors.Colors = CustomColors;
            }

            return true;
        }
    }
}
