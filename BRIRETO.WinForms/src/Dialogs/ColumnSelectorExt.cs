/*
 * The column setup dialog of the list views: which columns show, and in what order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.WinForms.Dialogs
{
    public class ColumnSelectorExt : Form
    {
        private readonly CheckedListBox _columns = new CheckedListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly CheckBox _saveAll = new CheckBox { Dock = DockStyle.Bottom, Visible = false };

        public ColumnSelectorExt()
        {
            Size = new Size(320, 420);
            MinimumSize = new Size(260, 300);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = MaximizeBox = false;
            _columns.Format += (s, e) => e.Value = ((ColumnStateBase)e.ListItem).LocalizedTitle;
            _saveAll.Text = Resources.Localize("Apply to all panels of this kind");

            var up = new Button { Text = Resources.Localize("Up"), Dock = DockStyle.Top };
            var down = new Button { Text = Resources.Localize("Down"), Dock = DockStyle.Top };
            up.Click += (s, e) => Move(-1);
            down.Click += (s, e) => Move(1);
            var side = new Panel { Dock = DockStyle.Right, Width = 80, Padding = new Padding(4, 0, 0, 0) };
            side.Controls.Add(down);
            side.Controls.Add(up);

            var ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            var body = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
            body.Controls.Add(_columns);
            body.Controls.Add(side);
            body.Controls.Add(_saveAll);
            Controls.Add(body);
            Controls.Add(buttons);
        }

        public static bool Execute<T, TState>(TColumnStates<T, TState> states, ExtView<T> view, string title)
            where T : class where TState : ColumnStateBase, new() =>
            Execute(states, view, title, false, out _);

        public static bool Execute<T, TState>(TColumnStates<T, TState> states, ExtView<T> view, string title, bool showSaveAll, out bool saveAll)
            where T : class where TState : ColumnStateBase, new()
        {
            using (var dialog = new ColumnSelectorExt())
            {
                dialog._saveAll.Visible = showSaveAll;
                var result = dialog.ShowDialog(states, view, title);
                saveAll = result && showSaveAll && dialog._saveAll.Checked;
                return result;
            }
        }

        /// <summary>Shows the dialog (loading the states first when given) and, on OK, writes the choice back into them.</summary>
        public bool ShowDialog<T>(TColumnStates<T, ColumnState> states, ExtView<T> view, string title) where T : class =>
            ShowDialog<T, ColumnState>(states, view, title);

        private bool ShowDialog<T, TState>(TColumnStates<T, TState> states, ExtView<T> view, string title)
            where T : class where TState : ColumnStateBase, new()
        {
            Text = Resources.Localize(title);
            if (states != null)
                LoadToDialog(states, view);
            if (ShowDialog(Form.ActiveForm) != DialogResult.OK)
                return false;
            if (states != null)
                SaveFromDialog(states);
            return true;
        }

        protected void LoadToDialog<T, TState>(TColumnStates<T, TState> states, ExtView<T> view)
            where T : class where TState : ColumnStateBase, new()
        {
            states.CheckCurrentViewBeforeRead();
            _columns.Items.Clear();
            foreach (var state in states.Where(s => view[s.Title] != null && view[s.Title].Accessible))
                _columns.Items.Add(state, IsVisible(state));
        }

        protected void SaveFromDialog<T, TState>(TColumnStates<T, TState> states)
            where T : class where TState : ColumnStateBase, new()
        {
            var chosen = _columns.Items.Cast<TState>().Select((s, i) => (s, visible: _columns.GetItemChecked(i))).ToList();
            var rest = states.Where(s => !chosen.Any(c => ReferenceEquals(c.s, s))).ToList();
            states.Clear();
            foreach (var (state, visible) in chosen)
            {
                state.SetVisibility(visible);
                states.Add(state);
            }
            states.AddRange(rest);
        }

        private static bool IsVisible(ColumnStateBase state) =>
            state is ColumnState column ? column.Visible
            : !(state is InverseColumnState inverse) || inverse.Visibility != InverseColumnState.Hidden;

        private void Move(int step)
        {
            var index = _columns.SelectedIndex;
            var target = index + step;
            if (index < 0 || target < 0 || target >= _columns.Items.Count)
                return;
            var item = _columns.Items[index];
            var isChecked = _columns.GetItemChecked(index);
            _columns.Items.RemoveAt(index);
            _columns.Items.Insert(target, item);
            _columns.SetItemChecked(target, isChecked);
            _columns.SelectedIndex = target;
        }
    }

    /// <summary>The column setup of the inverse (columns as rows) list views.</summary>
    public static class InverseColumnSelector
    {
        public static bool Execute<T>(TColumnStates<T, InverseColumnState> states, ExtView<T> view, string title) where T : class =>
            ColumnSelectorExt.Execute(states, view, title);
    }
}
