/*
 * Edits one chart alert: its condition (a comparison of chart values, or an expression), message,
 * sound, how often it fires, the trade action it carries out and whether to confirm it. The alert
 * changes only when OK is pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.WinForms.Dialogs;
using UIResources = BRIRETO.WinForms.Classes.Resources;

namespace BRIRETO.Clients.Charts.Alerts
{
    internal class AlertForm : OkCancelDialogBase
    {
        private readonly CompareExpressionControl _expression = new CompareExpressionControl { Dock = DockStyle.Fill };
        private readonly TextBox _message = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox _sound = new TextBox { Dock = DockStyle.Fill };
        private readonly CheckBox _soundOnly = new CheckBox { Text = UIResources.Localize("Play sound only"), AutoSize = true };
        private readonly AlertLifetimeCombo _lifetime = new AlertLifetimeCombo { Dock = DockStyle.Fill };
        private readonly NumericUpDown _maxIterations = new NumericUpDown { Minimum = 1, Maximum = 100000, Dock = DockStyle.Fill };
        private readonly NumericUpDown _timeout = new NumericUpDown { Minimum = 0, Maximum = 100000, Dock = DockStyle.Fill };
        private readonly CheckBox _cancel = new CheckBox { Text = UIResources.Localize("Cancel orders"), AutoSize = true };
        private readonly CheckBox _exit = new CheckBox { Text = UIResources.Localize("Exit position"), AutoSize = true };
        private readonly CheckBox _reverse = new CheckBox { Text = UIResources.Localize("Reverse position"), AutoSize = true };
        private readonly CheckBox _confirm = new CheckBox { Text = UIResources.Localize("Confirm the action"), AutoSize = true };
        private readonly CheckBox _enabled = new CheckBox { Text = UIResources.Localize("Enabled"), AutoSize = true };

        public static bool Execute(Alert alert, ChartControl chart)
        {
            using (var form = new AlertForm(alert, chart))
            {
                if (form.ShowDialog() != DialogResult.OK)
                    return false;
                form.Store(alert);
                return true;
            }
        }

        private AlertForm(Alert alert, ChartControl chart)
        {
            Text = UIResources.Localize("Alert");
            ClientSize = new Size(460, 420);
            var table = new TableLayoutPanel { Location = new Point(6, 6), Size = new Size(448, 372), ColumnCount = 2, Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            table.Controls.Add(_expression, 0, 0);
            table.SetColumnSpan(_expression, 2);
            AddRow(table, "Message:", _message);
            var browse = new Button { Text = "...", Width = 28, Anchor = AnchorStyles.Right };
            var sound = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Height = 26, Margin = Padding.Empty };
            sound.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            sound.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            sound.Controls.Add(_sound, 0, 0);
            sound.Controls.Add(browse, 1, 0);
            AddRow(table, "Sound:", sound);
            AddRow(table, string.Empty, _soundOnly);
            AddRow(table, "Lifetime:", _lifetime);
            AddRow(table, "Max. signals:", _maxIterations);
            AddRow(table, "Pause between signals, sec:", _timeout);
            var actions = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
            actions.Controls.AddRange(new Control[] { _cancel, _exit, _reverse });
            AddRow(table, "Trade action:", actions);
            AddRow(table, string.Empty, _confirm);
            AddRow(table, string.Empty, _enabled);
            Controls.Add(table);
            browse.Click += (s, e) =>
            {
                using (var dialog = new OpenFileDialog { Filter = "Wave files (*.wav)|*.wav|All files (*.*)|*.*", FileName = _sound.Text })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        _sound.Text = dialog.FileName;
            };

            _expression.Calculator = new ChartCalculator(chart.CurrentProfile);
            _expression.Expression = alert.Expression.Clone();
            _message.Text = alert.Message;
            _sound.Text = alert.Sound;
            _soundOnly.Checked = alert.PlaySoundOnly;
            _lifetime.SelectedValue = alert.Lifetime;
            _maxIterations.Value = Math.Max(_maxIterations.Minimum, Math.Min(_maxIterations.Maximum, alert.MaxIterations));
            _timeout.Value = Math.Max(_timeout.Minimum, Math.Min(_timeout.Maximum, alert.Timeout));
            _cancel.Checked = (alert.TradeAction & AlertTradeAction.Cancel) != 0;
            _exit.Checked = (alert.TradeAction & AlertTradeAction.Exit) != 0;
            _reverse.Checked = (alert.TradeAction & AlertTradeAction.Reverse) != 0;
            _confirm.Checked = alert.ActionConfirmation;
            _enabled.Checked = alert.Enabled;
        }

        private static void AddRow(TableLayoutPanel table, string caption, Control control)
        {
            var row = table.RowCount++;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(new Label { Text = UIResources.Localize(caption), AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            table.Controls.Add(control, 1, row);
        }

        private void Store(Alert alert)
        {
            alert.Expression = _expression.Expression;
            alert.Message = _message.Text;
            alert.Sound = _sound.Text;
            alert.PlaySoundOnly = _soundOnly.Checked;
            alert.Lifetime = _lifetime.SelectedValue;
            alert.MaxIterations = (int)_maxIterations.Value;
            alert.Timeout = (int)_timeout.Value;
            alert.TradeAction = (_cancel.Checked ? AlertTradeAction.Cancel : 0) | (_exit.Checked ? AlertTradeAction.Exit : 0) | (_reverse.Checked ? AlertTradeAction.Reverse : 0);
            alert.ActionConfirmation = _confirm.Checked;
            alert.Enabled = _enabled.Checked;
        }
    }
}
