/*
 * A property-grid drop-down editor for a TimeLines collection. The grid cell shows a localized
 * "(Settings)" label instead of the value. When editing, the collection is loaded into a
 * TimeLineControl, which is shown as a drop-down until it closes. The collection is then rebuilt
 * in place from the control's row tags, in list order.
 */
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.WinForms.Classes;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace BRIRETO.Clients.Charts.Details {
    internal class TimeLinesEditor : UITypeEditor {
        public override void PaintValue(PaintValueEventArgs e) {
            e.Graphics.DrawString(Resources.Localize("(Settings)"),
                                  Control.DefaultFont,
                                  Brushes.Black, e.Bounds);
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            return UITypeEditorEditStyle.DropDown;
        }

        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value) {
            // Without an editor service nothing is shown, and the value is returned untouched.
            if (provider != null && provider.GetService(typeof(IWindowsFormsEditorService)) != null) {
                var exSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                var Lines = value as TimeLines;

                var clx = new TimeLineControl();
                clx.LoadLines(Lines);
                clx.WindowsService = exSvc;
                // DropDownControl returns only after the drop-down closes, so the lines are read
                // back after the user has finished.
                exSvc.DropDownControl(clx);

                // The same collection object is cleared and refilled rather than replaced. The
                // caller gets the original reference back, and OnChanged is raised after the
                // refill.
                Lines.Clear();
                foreach (ListViewItem item in clx.listView.Items) {
                    Lines.Add(item.Tag as TimeLine);
                }
                Lines.OnChanged();
                clx.Dispose();
            }
            return value;
        }
    }
}
