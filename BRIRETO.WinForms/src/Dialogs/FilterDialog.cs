/*
 * Edits a list filter: its conditions (field, operation, value as text), whether all or any must
 * hold, and the saved filters of the item type (load one, save the edited filter under a name,
 * delete one). Execute returns a new filter, or null when cancelled; the given filter is not changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Filtering;

namespace BRIRETO.WinForms.Dialogs
{
    public static class FilterDialog
    {
        public static FilterDescription<T> Execute<T>(FilterDescriptionList<T> saved, FilterDescription<T> current, T prototype, bool readOnly, string title)
        {
            using (var dialog = new FilterDialog<T>(saved ?? new FilterDescriptionList<T>(), current, prototype, readOnly, title))
                return dialog.ShowDialog(Form.ActiveForm) == DialogResult.OK ? dialog.Result : null;
        }
    }

    internal class FilterDialog<T> : Form
    {
        private readonly FilterDescriptionList<T> _saved;
        private readonly T _prototype;
        private readonly bool _readOnly;
        private readonly FilterDescription<T> _edited = new FilterDescription<T>();
        private readonly ComboBox _savedCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };
        private readonly ComboBox _logical = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
        private readonly TextBox _name = new TextBox { Width = 260 };
        private readonly TableLayoutPanel _rows = new TableLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, ColumnCount = 4 };

        public FilterDialog(FilterDescriptionList<T> saved, FilterDescription<T> current, T prototype, bool readOnly, string title)
        {
            _saved = saved;
            _prototype = prototype;
            _readOnly = readOnly;
            Text = Resources.Localize("Filter") + (string.IsNullOrEmpty(title) ? "" : " - " + Resources.Localize(title));
            ClientSize = new Size(620, 360);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;

            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64 };
            var delete = new Button { Text = Resources.Localize("Delete"), AutoSize = true };
            var add = new LinkLabel { Text = Resources.Localize("Add..."), AutoSize = true, Enabled = !readOnly };
            _logical.Items.AddRange(new object[] { LogicalOperation.And, LogicalOperation.Or });
            top.Controls.AddRange(new Control[] { new Label { Text = Resources.Localize("Saved filters"), AutoSize = true }, _savedCombo, delete, add,
                new Label { Text = Resources.Localize("Match"), AutoSize = true }, _logical, new Label { Text = Resources.Localize("Name"), AutoSize = true }, _name });
            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = Resources.Localize("OK") };
            bottom.Controls.AddRange(new Control[] { cancel, ok });
            Controls.AddRange(new Control[] { _rows, top, bottom });
            AcceptButton = ok;
            CancelButton = cancel;

            ReloadSaved();
            _savedCombo.SelectedIndexChanged += (s, e) => { if (_savedCombo.SelectedItem is FilterDescription<T> fd) Load(fd); };
            delete.Click += (s, e) =>
            {
                if (_savedCombo.SelectedItem is FilterDescription<T> fd)
                {
                    _saved.Remove(fd);
                    ReloadSaved();
                }
            };
            add.LinkClicked += (s, e) => AddRow(null);
            ok.Click += (s, e) => Accept();
            Load(current);
        }

        public FilterDescription<T> Result { get; private set; }

        private void ReloadSaved()
        {
            _savedCombo.Items.Clear();
            _savedCombo.Items.AddRange(_saved.Filters.Cast<object>().ToArray());
        }

        private void Load(FilterDescription<T> filter)
        {
            _rows.Controls.Clear();
            _rows.RowStyles.Clear();
            _logical.SelectedItem = filter?.LogicalOperation ?? LogicalOperation.And;
            _name.Text = filter != null && filter.IsNamed ? filter.Name : string.Empty;
            foreach (var condition in filter?.Conditions ?? new List<ICondition<T>>())
                AddRow(condition);
        }

        private IEnumerable<IFieldWrapper<T>> Fields => _edited.FieldProvider?.All ?? (IEnumerable<IFieldWrapper<T>>)new IFieldWrapper<T>[0];

        /// <summary>One row: field, operation, value text and a remove button; the row's Tag holds its condition.</summary>
        private void AddRow(ICondition<T> condition)
        {
            var field = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 180, Enabled = !_readOnly };
            var operation = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140, Enabled = !_readOnly };
            var value = new TextBox { Width = 200, ReadOnly = _readOnly };
            var remove = new Button { Text = "x", Width = 24, Enabled = !_readOnly };
            var fields = Fields.ToList();
            field.Items.AddRange(fields.Select(f => (object)f.FullTitle).ToArray());
            field.SelectedIndexChanged += (s, e) =>
            {
                var holder = fields[field.SelectedIndex];
                if (value.Tag is ICondition<T> old && old.Field == holder.FullTitle)
                    return;
                var created = holder.CreateCondition(_edited);
                if (_prototype != null)
                    created.SetDefaultValue(_prototype);
                SetCondition(operation, value, created);
            };
            remove.Click += (s, e) =>
            {
                foreach (var c in new Control[] { field, operation, value, remove })
                    _rows.Controls.Remove(c);
            };
            _rows.Controls.AddRange(new Control[] { field, operation, value, remove });
            if (condition != null)
            {
                SetCondition(operation, value, condition);
                field.SelectedIndex = fields.FindIndex(f => f.FullTitle == condition.Field);
            }
            else if (fields.Count > 0)
                field.SelectedIndex = 0;
        }

        private static void SetCondition(ComboBox operation, TextBox value, ICondition<T> condition)
        {
            value.Tag = condition;
            operation.Items.Clear();
            operation.Items.AddRange(condition.Operations.Cast<object>().ToArray());
            operation.SelectedItem = condition.Operation ?? condition.Operations.FirstOrDefault();
            value.Text = condition.RightExpression;
        }

        private void Accept()
        {
            var result = new FilterDescription<T> { LogicalOperation = (LogicalOperation)(_logical.SelectedItem ?? LogicalOperation.And) };
            var controls = _rows.Controls.Cast<Control>().ToList();
            for (var i = 0; i + 2 < controls.Count; i += 4)
            {
                var operation = (ComboBox)controls[i + 1];
                var value = (TextBox)controls[i + 2];
                if (!(value.Tag is ICondition<T> condition))
                    continue;
                try
                {
                    condition.Operation = operation.SelectedItem as Operation ?? condition.Operation;
                    condition.RightExpression = value.Text;
                }
                catch (Exception ex)
                {
                    MessageDialog.AlertLocalized(this, "Wrong value '{0}': {1}", value.Text, ex.Message);
                    value.Focus();
                    return;
                }
                result.Conditions.Add(condition);
            }
            if (!string.IsNullOrWhiteSpace(_name.Text))
            {
                result.Name = _name.Text.Trim();
                _saved.Add(result);
            }
            Result = result;
            DialogResult = DialogResult.OK;
        }
    }
}
