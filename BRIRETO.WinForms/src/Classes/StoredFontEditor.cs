/*
 * Reuses the standard FontEditor for UIStoredFont values by converting to Font before editing and
 * wrapping the result afterwards; a null result from the editor returns the original value
 * unchanged, and previews are painted from the converted Font.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using BRIRETO.WinForms.Colors;

namespace BRIRETO.WinForms.Classes
{
    public class StoredFontEditor : FontEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var edited = (Font)base.EditValue(context, provider, (Font)(value as UIStoredFont));
            return edited == null ? value : new UIStoredFont(edited);
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Value is UIStoredFont)
            {
                var font = (Font)(e.Value as UIStoredFont);
                var e2 = new PaintValueEventArgs(e.Context, font, e.Graphics, e.Bounds);

                base.PaintValue(e2);
            }
            else
                base.PaintValue(e);
        }
    }
}
