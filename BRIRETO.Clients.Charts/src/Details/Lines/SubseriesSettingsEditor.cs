/*
 * Drop-down property editor for the line styles of a series' subseries (DataSeriesStyles): shows
 * them in a ChartStyleEditor, one row per subseries named by it, and edits the styles in place.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Details.Lines
{
    internal class SubseriesSettingsEditor : UITypeEditor
    {
        public override void PaintValue(PaintValueEventArgs e)
        {
            e.Graphics.DrawString(Resources.Localize("(Settings)"), Control.DefaultFont, Brushes.Black, e.Bounds);
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (service == null || !(value is DataSeriesStyles styles))
                return value;
            var editor = new ChartStyleEditor { WindowsService = service };
            editor.TextOf = (line, index) => index < styles.Count ? styles[index].Name : index.ToString();
            editor.LoadLines(styles.Select(def => def.Properties).ToList());
            service.DropDownControl(editor);
            editor.Dispose();
            return value;
        }
    }
}
