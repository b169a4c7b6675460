/*
 * Edits UIStoredColor properties through a modal UICustomColorDialog that opens at full size with
 * the current color preselected, and paints a swatch of the stored color in the property grid.
 * Confirming the dialog produces a new UIStoredColor; cancelling it returns the incoming value.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

using Drawing = System.Drawing;
using Windows = System.Windows.Forms;

namespace BRIRETO.WinForms.Colors
{
    public class UIStoredColorEditor : Drawing.Design.UITypeEditor
    {
        [XmlSerializable]
        public class CustomColorConfig
        {
            public int[] Colors = new int[0];
        }
        /// <summary>
        /// Static, so every editor instance shares one set of custom colors; the array starts empty
        /// rather than null.
        /// </summary>
        public static CustomColorConfig CustomColors = new CustomColorConfig();

        public override Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return Drawing.Design.UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (var colorDialog = new UICustomColorDialog { FullOpen = true })
            {
                UIStoredColor rt = value as UIStoredColor;
                // Both a UIStoredColor and a plain Color set the dialog's starting color; any
                // other value leaves the dialog's own initial color.
                if (rt != null)
                {
                    colorDialog.Color = rt.Color;
                }
                else if (value is Drawing.Color)
                {
                    var drawingColor = (Drawing.Color)value;
                    colorDialog.Color = drawingColor;
                }
                // Cancelling returns the original object, even a plain Color, so no new value is
                // created.
                return colorDialog.ShowDialog() == DialogResult.OK ? new UIStoredColor(colorDialog.Color) : value;
            }
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(Drawing.Design.PaintValueEventArgs e)
        {
            // Only UIStoredColor values are painted; for anything else the swatch is left
            // untouched.
            var rt = e.Value as UIStoredColor;
            if (rt != null)
            {
                Drawing.Color c = rt.Color;
                var evArgs = new Drawing.Design.PaintValueEventArgs(e.Context, c, e.Graphics, e.Bounds);
                using (var brush = new Drawing.SolidBrush(c))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }
            }
        }
    }
}
