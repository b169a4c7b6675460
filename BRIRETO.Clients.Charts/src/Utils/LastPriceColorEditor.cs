/*
 * Paints the property-grid preview swatch for a last-price color. When the value equals
 * LastPriceColorConverter.DefaultColor, it fills the swatch with a diagonal five-color rainbow.
 * Any other value is painted by the base StoredColorEditor.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using BRIRETO.Clients.Charts.Converters;
using BRIRETO.Clients.Charts.Custom.Colors;

namespace BRIRETO.Clients.Charts.Utils
{
    internal class LastPriceColorEditor : StoredColorEditor
    {
        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Value as StoredColor == LastPriceColorConverter.DefaultColor)
            {
                // The black start and end colors are replaced by the multi-stop blend assigned
                // below.
                using (var b = new LinearGradientBrush(e.Bounds, Color.Black, Color.Black, 0,
                    false))
                {
                    var blend = new ColorBlend();
                    // Positions pair one-to-one with Colors and must run from 0 to 1, so the five
                    // stops fall at even quarter steps.
                    blend.Positions = new[] {0F, 0.25F, 0.50F, 0.75F, 1.0F};
                    blend.Colors = new Color[] {Color.Red, Color.Yellow, Color.Green, Color.Blue, Color.Violet};
                    b.InterpolationColors = blend;
                    // Rotating 45 degrees turns the horizontal gradient into a diagonal one across
                    // the swatch.
                    b.RotateTransform(45);
                    e.Graphics.FillRectangle(b, e.Bounds);
                }
            }
            else
            {
                base.PaintValue(e);
            }
        }
    }
}
