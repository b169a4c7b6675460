using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.WinForms.Dialogs
{
    /// <summary>
    /// Column setup of a list: tick the columns to show and move them up or down to order them.
    /// </summary>
    public partial class ColumnSelectorExt : DialogBase
    {
        protected readonly CheckedListBox lbColumns = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
        protected readonly CheckBox cbSaveAll = new CheckBox { AutoSize = true, Visible = false };
        protected readonly FlowLayoutPanel pnlSide = new FlowLayoutPanel { Dock = DockStyle.Right, FlowDirection = FlowDirection.TopDown, Width = 90 };

        public ColumnSelectorExt()
        {
            ClientSize = new Size(320, 380);
            var up = new Button { Text = Resources.Localize("Move Up"), Width = 80 };
            var down = new Button { Text = Resources.Localize("Move Down"), Width = 80 };
            up.Click += (s, e) => Move(-1);
            down.Click += (s, e) => Move(1);
            pnlSide.Controls.AddRange(new Control[] { up, down });
            cbSaveAll.Text = Resources.Localize("Apply to all windows");
            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK };
            bottom.Controls.AddRange(new Control[] { cancel, ok, cbSaveAll });
            Controls.Add(lbColumns);
            Controls.Add(pnlSide);
            Controls.Add(bottom);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary> A row of the list: the state with its localized title </summary>
        protected sealed class Item
        {
            public readonly ColumnStateBase State;

            public Item(ColumnStateBase state)
            {
                State = state;
            }

            public override string ToString() => State.LocalizedTitle;
        }

        private void Move(int delta)
        {
            int index = lbColumns.SelectedIndex, target = index + delta;
            if (index < 0 || target < 0 || target >= lbColumns.Items.Count) return;
            var item = lbColumns.Items[index];
            var isChecked = lbColumns.GetItemChecked(index);
            lbColumns.Items.RemoveAt(index);
            lbColumns.Items.Insert(target, item);
            lbColumns.SetItemChecked(target, isChecked);
            lbColumns.SelectedIndex = target;
        }

        public static bool Execute<T>(TColumnStates<T, ColumnState> states, ExtView<T> view, string title) where T : class
        {
            return Execute(states, view, title, false, out _);
        }

        public static bool Execute<T>(TColumnStates<T, ColumnState> states, ExtView<T> view, string title, bool showSaveAll, out bool saveAll) where T : class
        {
            using (var dlg = new ColumnSelectorExt())
            {
                dlg.cbSaveAll.Visible = showSaveAll;
                var ok = dlg.ShowDialog(states, view, title);
                saveAll = ok && dlg.cbSaveAll.Checked;
                return ok;
            }
        }

        /// <summary> Shows the states (when given) and writes the choice back on OK </summary>
        protected bool ShowDialog<T>(TColumnStates<T, ColumnState> states, ExtView<T> view, string title) where T : class
        {
            Text = Resources.Localize(title);
            if (states != null)
                LoadToDialog(states, view);
            var ok = ShowDialog() == DialogResult.OK;
            if (ok && states != null)
                SaveFromDialog(states);
            return ok;
        }

        protected void LoadToDialog<T>(TColumnStates<T, ColumnState> states, ExtView<T> view) where T : class
        {
            lbColumns.Items.Clear();
            foreach (var state in states)
                lbColumns.Items.Add(new Item(state), state.Visible);
        }

        protected void SaveFromDialog<T>(TColumnStates<T, ColumnState> states) where T : class
        {
            var ordered = new List<ColumnState>();
            for (int i = 0; i < lbColumns.Items.Count; i++)
            {
                var state = (ColumnState)((Item)lbColumns.Items[i]).State;
                state.Visible = lbColumns.GetItemChecked(i);
                ordered.Add(state);
            }
            states.Clear();
            states.AddRange(ordered);
        }
    }

    /// <summary> Row setup of an inverse list (rows are the fields): shown, hidden or bold </summary>
    public class InverseColumnSelector : ColumnSelectorExt
    {
        private readonly CheckBox _bold = new CheckBox { AutoSize = true };
        private readonly Dictionary<ColumnStateBase, bool> _boldRows = new Dictionary<ColumnStateBase, bool>();

        private InverseColumnSelector()
        {
            _bold.Text = Resources.Localize("Bold");
            pnlSide.Controls.Add(_bold);
            lbColumns.SelectedIndexChanged += (s, e) =>
            {
                if (lbColumns.SelectedItem is Item item)
                    _bold.Checked = _boldRows[item.State];
            };
            _bold.CheckedChanged += (s, e) =>
            {
                if (lbColumns.SelectedItem is Item item)
                    _boldRows[item.State] = _bold.Checked;
            };
        }

        public static bool Execute<T>(TColumnStates<T, InverseColumnState> states, ExtView<T> view, string title) where T : class
        {
            using (var dlg = new InverseColumnSelector())
            {
                dlg.Text = Resources.Localize(title);
                foreach (var state in states)
                {
                    dlg._boldRows[state] = state.Visibility == InverseColumnState.Bold;
                    dlg.lbColumns.Items.Add(new Item(state), state.Visibility != InverseColumnState.Hidden);
                }
                if (dlg.ShowDialog() != DialogResult.OK)
                    return false;
                var ordered = new List<InverseColumnState>();
                for (int i = 0; i < dlg.lbColumns.Items.Count; i++)
                {
                    var state = (InverseColumnState)((Item)dlg.lbColumns.Items[i]).State;
                    state.Visibility = !dlg.lbColumns.GetItemChecked(i) ? InverseColumnState.Hidden
                        : dlg._boldRows[state] ? InverseColumnState.Bold : InverseColumnState.Normal;
                    ordered.Add(state);
                }
                states.Clear();
                states.AddRange(ordered);
                return true;
            }
        }
    }
}
