using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Dialogs
{
    /// <summary>
    /// Edits a named set of objects (a map of name to object) in a property grid: the combo picks the
    /// entry; a new name (when allowed) adds a new object of the item type; Delete drops the entry.
    /// </summary>
    public class PropertyMapDialog : PropertyDialog
    {
        private readonly ComboBox cbName;
        private readonly Button btnDelete;
        private readonly IDictionary _map;
        private readonly Type _itemType;
        private readonly bool _allowNew;

        private PropertyMapDialog(IDictionary map, Type itemType, bool allowNew)
        {
            _map = map;
            _itemType = itemType;
            _allowNew = allowNew;
            cbName = new ComboBox { Name = "cbName", Dock = DockStyle.Top, DropDownStyle = allowNew ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList };
            btnDelete = new Button { Name = "btnDelete", Text = Resources.Localize("Delete"), Size = new Size(75, 23), Location = new Point(8, 8) };
            cbName.Items.AddRange(map.Keys.Cast<object>().ToArray());
            cbName.SelectedIndexChanged += (_, __) => ShowSelected();
            cbName.Leave += (_, __) => ShowSelected();
            btnDelete.Click += (_, __) => DeleteSelected();
            panel1.Controls.Add(btnDelete);
            Controls.Add(cbName);
        }

        /// <summary>The entry shown when the dialog closed with OK, or null.</summary>
        public static object Edit(string title, string selectedName, IDictionary map, Type itemType, bool allowNew)
        {
            using (var dlg = new PropertyMapDialog(map, itemType, allowNew))
            {
                dlg.Text = title;
                dlg.cbName.Text = selectedName ?? string.Empty;
                dlg.ShowSelected();
                return dlg.ShowDialog() == DialogResult.OK ? dlg.ShowSelected() : null;
            }
        }

        private object ShowSelected()
        {
            var name = cbName.Text;
            object item = null;
            if (!string.IsNullOrEmpty(name))
            {
                if (_map.Contains(name))
                    item = _map[name];
                else if (_allowNew)
                {
                    item = Activator.CreateInstance(_itemType);
                    _map.Add(name, item);
                    cbName.Items.Add(name);
                }
            }
            propertyGrid.SelectedObject = item;
            return item;
        }

        private void DeleteSelected()
        {
            var name = cbName.Text;
            if (string.IsNullOrEmpty(name) || !_map.Contains(name)) return;
            _map.Remove(name);
            cbName.Items.Remove(name);
            cbName.Text = string.Empty;
            propertyGrid.SelectedObject = null;
        }
    }
}
