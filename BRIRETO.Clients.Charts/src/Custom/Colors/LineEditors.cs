/*
 * Property-grid support for line settings: dash styles and line caps as lists with a preview,
 * a color picker for a plain Color, and the last-price color whose default (transparent) means
 * "colored by the price move".
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Custom.Colors
{
    /// <summary>The dash styles a line can take (all but Custom).</summary>
    public class DashStyleConverter : EnumConverter
    {
        public DashStyleConverter()
            : base(typeof(DashStyle))
        {
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Enum.GetValues(typeof(DashStyle)).Cast<DashStyle>().Where(s => s != DashStyle.Custom).ToArray());
        }
    }

    /// <summary>Draws a sample of the dash style beside the value.</summary>
    public class LineStyleEditor : UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            if (!(e.Value is DashStyle style) || style == DashStyle.Custom)
                return;
            float y = (e.Bounds.Top + e.Bounds.Bottom) / 2f;
            using (var pen = new Pen(Color.Black) { DashStyle = style })
                e.Graphics.DrawLine(pen, e.Bounds.Left + 1, y, e.Bounds.Right - 1, y);
        }
    }

    public class LineCapConverter : EnumConverter
    {
        public LineCapConverter()
            : base(typeof(LineCap))
        {
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new[] { LineCap.Flat, LineCap.Round, LineCap.Square, LineCap.Triangle, LineCap.ArrowAnchor, LineCap.RoundAnchor, LineCap.SquareAnchor, LineCap.DiamondAnchor });
        }
    }

    /// <summary>Edits a Color (or StoredColor) in the color dialog; the result keeps the value's type.</summary>
    public class ColorEditorEx : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (var dialog = new CustomColorDialog { FullOpen = true })
            {
                if (value is Color color)
                    dialog.Color = color;
                else if (value is StoredColor stored)
                    dialog.Color = stored;
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return value;
                return value is StoredColor ? (object)new StoredColor(dialog.Color) : dialog.Color;
            }
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            var color = e.Value is StoredColor stored ? (Color)stored : e.Value is Color c ? c : Color.Empty;
            using (var brush = new SolidBrush(color))
                e.Graphics.FillRectangle(brush, e.Bounds);
        }
    }

    /// <summary>The last-price runner color; the default (transparent) shows as "Auto".</summary>
    public class LastPriceColorConverter : StoredColorConverter
    {
        public static readonly StoredColor DefaultColor = new StoredColor(Color.Transparent);

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is StoredColor stored && stored == DefaultColor)
                return Resources.Localize("Auto");
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text && string.Equals(text.Trim(), Resources.Localize("Auto"), StringComparison.CurrentCultureIgnoreCase))
                return new StoredColor(Color.Transparent);
            return base.ConvertFrom(context, culture, value);
        }
    }
}
