using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace BRIRETO.Clients.Charts.Details
{
    /// <summary>Line widths 1 to 10 pixels, as a list.</summary>
    public class LineWidthConverter : Int32Converter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 });
        }
    }

    /// <summary>Draws a line of the width beside the value.</summary>
    public class LineWidthEditor : UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            if (!(e.Value is int width) || width <= 0)
                return;
            float y = (e.Bounds.Top + e.Bounds.Bottom) / 2f;
            using (var pen = new Pen(Color.Black, System.Math.Min(width, e.Bounds.Height)))
                e.Graphics.DrawLine(pen, e.Bounds.Left + 1, y, e.Bounds.Right - 1, y);
        }
    }
}
