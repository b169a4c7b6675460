using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.WinForms.Dialogs
{
    /// <summary>
    /// Edits the shortcut keys of the main window's actions and of each open kind of view: select an
    /// action and press the keys (Delete clears them); OK stores and applies them.
    /// </summary>
    public class ShortcutManagerForm : DialogBase
    {
        private readonly ListView _list = new ListView
        {
            Dock = DockStyle.Fill,
            View = View.Details,
            FullRowSelect = true,
            HideSelection = false,
            MultiSelect = false,
            HeaderStyle = ColumnHeaderStyle.Nonclickable
        };

        private readonly List<HeaderShortcutListViewItem> _headers = new List<HeaderShortcutListViewItem>();
        private readonly List<(string Name, ActionList.ActionList Actions, PanelShortcuts Shortcuts)> _sections = new List<(string, ActionList.ActionList, PanelShortcuts)>();

        private ShortcutManagerForm(ActionList.ActionList mainActions)
        {
            Text = Resources.Localize("Shortcut Keys");
            ClientSize = new Size(520, 460);
            _list.Columns.Add(Resources.Localize("Action"), 260);
            _list.Columns.Add(Resources.Localize("Keys"), 150);
            _list.Columns.Add(Resources.Localize("Local"), 60);
            var images = new ImageList();
            images.Images.Add(Glyph(true));
            images.Images.Add(Glyph(false));
            _list.SmallImageList = images;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK };
            var reset = new Button { Text = Resources.Localize("Reset"), AutoSize = true };
            var local = new Button { Text = Resources.Localize("Local"), AutoSize = true };
            reset.Click += (s, e) => { if (_list.SelectedItems.Count > 0 && _list.SelectedItems[0] is ShortcutListViewItem item) item.IsDefault = true; };
            local.Click += (s, e) => { if (_list.SelectedItems.Count > 0 && _list.SelectedItems[0] is ShortcutListViewItem item) item.IsLocal = !item.IsLocal; };
            buttons.Controls.AddRange(new Control[] { cancel, ok, reset, local });
            Controls.Add(_list);
            Controls.Add(buttons);
            CancelButton = cancel;

            AddSection("Main", Resources.Localize("Main Window"), mainActions);
            foreach (ViewRegistry.Category category in ViewManager.Manager.ViewRegistry)
                if (category.First != null && category.Accessible)
                    AddSection(category.PanelType.Name, category.Attribute.Category, category.First.actionList);

            _list.MouseClick += List_MouseClick;
            _list.KeyDown += List_KeyDown;
        }

        private static Image Glyph(bool collapsed)
        {
            var bmp = new Bitmap(16, 16);
            using (var g = Graphics.FromImage(bmp))
            {
                g.DrawRectangle(Pens.Gray, 3, 3, 9, 9);
                g.DrawLine(Pens.Black, 5, 8, 10, 8);
                if (collapsed)
                    g.DrawLine(Pens.Black, 8, 5, 8, 10);
            }
            return bmp;
        }

        private void AddSection(string name, string caption, ActionList.ActionList actions)
        {
            if (actions == null) return;
            var stored = ShortcutManager.Instance.Find(name);
            var edited = new PanelShortcuts(name);
            var header = new HeaderShortcutListViewItem(caption);
            foreach (var action in actions.Actions.Where(a => !string.IsNullOrEmpty(a.Name)))
            {
                var current = stored?.Find(action);
                var item = new ShortcutItem(action);
                if (current != null)
                {
                    item.Shortcut = current.Shortcut;
                    item.IsLocal = current.IsLocal;
                }
                edited.List.Add(item);
                header.ShortcutItems.Add(new ShortcutListViewItem(action, edited, item, ShortcutManager.Instance.GetDefaultShortcut(name, action)));
            }
            if (header.ShortcutItems.Count == 0) return;
            _sections.Add((name, actions, edited));
            _headers.Add(header);
            _list.Items.Add(header);
        }

        private void List_MouseClick(object sender, MouseEventArgs e)
        {
            if (!(_list.GetItemAt(e.X, e.Y) is HeaderShortcutListViewItem header)) return;
            _list.BeginUpdate();
            header.IsExpanded = !header.IsExpanded;
            if (header.IsExpanded)
            {
                var index = header.Index;
                foreach (var item in header.ShortcutItems)
                    _list.Items.Insert(++index, item);
            }
            else
                foreach (var item in header.ShortcutItems)
                    _list.Items.Remove(item);
            _list.EndUpdate();
        }

        private void List_KeyDown(object sender, KeyEventArgs e)
        {
            if (_list.SelectedItems.Count == 0 || !(_list.SelectedItems[0] is ShortcutListViewItem item)) return;
            var code = e.KeyCode;
            if (code == Keys.ControlKey || code == Keys.ShiftKey || code == Keys.Menu || code == Keys.Up || code == Keys.Down || code == Keys.Tab)
                return;
            item.Shortcut = code == Keys.Delete || code == Keys.Back ? Keys.None : e.KeyData;
            e.Handled = e.SuppressKeyPress = true;
        }

        private void Apply()
        {
            foreach (var (name, actions, edited) in _sections)
            {
                var stored = ShortcutManager.Instance.Find(name);
                if (stored == null)
                    ShortcutManager.Instance.List.Add(stored = new PanelShortcuts(name));
                stored.List = edited.List;
                if (name == "Main")
                    ShortcutManager.Instance.ReadShortcuts(name, actions);
            }
            ViewManager.Manager.UpdateShortcuts();
        }

        public static void Execute(ActionList.ActionList mainActions)
        {
            using (var form = new ShortcutManagerForm(mainActions))
            {
                if (form.ShowDialog() == DialogResult.OK)
                    form.Apply();
            }
        }
    }
}
