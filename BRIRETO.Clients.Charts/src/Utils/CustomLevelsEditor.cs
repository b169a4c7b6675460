/*
 * Drop-down property editor for a CustomLevels collection. The grid cell shows a fixed
 * "(Settings)" caption instead of the value. Editing opens a CustomLevelControl, waits for it to
 * close, and then refills the same collection from the control's list.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BRIRETO.WinForms.Classes;
using BRIRETO.Clients.Charts.Details;

namespace BRIRETO.Clients.Charts.Utils
{
	internal class CustomLevelsEditor : UITypeEditor
	{
		public override void PaintValue(PaintValueEventArgs e)
		{
			e.Graphics.DrawString(Resources.Localize("(Settings)"), Control.DefaultFont, Brushes.Black, e.Bounds);
		}

		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without a provider or an editor service, the value is returned unchanged.
			if (provider != null) {
				if (provider.GetService(typeof(IWindowsFormsEditorService)) != null) {
					IWindowsFormsEditorService service = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
					CustomLevels customLevels = value as CustomLevels;
					CustomLevelControl customLevelControl = new CustomLevelControl();
					customLevelControl.LoadLines(customLevels);
					customLevelControl.WindowsService = service;
					// DropDownControl blocks until the drop-down closes, so the lines below see
					// the user's final list.
					service.DropDownControl(customLevelControl);
					// The collection is rebuilt in place from the list-view item tags, in list
					// order. OnChanged then notifies listeners, and the same instance is returned.
					customLevels.Clear();
					foreach (ListViewItem lvi in customLevelControl.listView.Items)
						customLevels.Add(lvi.Tag as CustomLevel);
					customLevels.OnChanged();
					customLevelControl.Dispose();
				}
			}
			return value;
		}
	}
}
