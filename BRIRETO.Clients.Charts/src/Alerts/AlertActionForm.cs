/*
 * Asks, without blocking the chart, whether to carry out the trade action of a fired alert (cancel
 * the working orders, exit or reverse the position of the contract for the account); Execute runs
 * the given action, Ignore only closes.
 */
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.WinForms.Dialogs;
using UIResources = BRIRETO.WinForms.Classes.Resources;

namespace BRIRETO.Clients.Charts.Alerts
{
    internal class AlertActionForm : DialogBase
    {
        public static void ShowModeless(string message, IAccountOrBlock account, IContract contract, AlertTradeAction action, Alert.ExecuteAlertTradeAction execute)
        {
            new AlertActionForm(message, account, contract, action, execute).Show(LastActiveForm);
        }

        private AlertActionForm(string message, IAccountOrBlock account, IContract contract, AlertTradeAction action, Alert.ExecuteAlertTradeAction execute)
        {
            Text = UIResources.Localize("Chart Alert");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 130);
            var text = new Label
            {
                Dock = DockStyle.Fill, Padding = new Padding(8),
                Text = message + "\n\n" + UIResources.Localize("Execute {0} for {1} in {2}?", action, contract?.Symbol, account?.DisplayName)
            };
            var run = new Button { Text = UIResources.Localize("Execute"), AutoSize = true };
            var ignore = new Button { Text = UIResources.Localize("Ignore"), AutoSize = true, DialogResult = DialogResult.Cancel };
            run.Click += (s, e) =>
            {
                Close();
                execute(message, action);
            };
            ignore.Click += (s, e) => Close();
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.AddRange(new Control[] { ignore, run });
            Controls.Add(text);
            Controls.Add(buttons);
            CancelButton = ignore;
        }
    }
}
