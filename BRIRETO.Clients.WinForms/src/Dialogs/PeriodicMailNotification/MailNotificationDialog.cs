using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.WinForms.Dialogs.PeriodicMailNotification
{
    /// <summary>
    /// Edits one mail notification: what it reports, which address group gets it, and when it is sent
    /// (right after a change, at most once per timeout, or on a schedule).
    /// </summary>
    public class MailNotificationDialog : OkCancelDialogBase
    {
        private readonly MailNotification _item;
        private readonly CheckedListBox clbTypes = new CheckedListBox { CheckOnClick = true };
        private readonly EmailSelector cbEmail = new EmailSelector { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly RadioButton rbImmediate = new RadioButton { AutoSize = true };
        private readonly RadioButton rbSchedule = new RadioButton { AutoSize = true };
        private readonly NumericUpDown edTimeout = new NumericUpDown { Minimum = 1, Maximum = 1440, Value = 5 };
        private readonly Controls.Scheduler.Scheduler scheduler = new Controls.Scheduler.Scheduler();

        private MailNotificationDialog(MailNotification item)
        {
            _item = item;
            Text = Resources.Localize("Mail Notification");
            ClientSize = new Size(380, 600);
            Controls.Add(new Label { Text = Resources.Localize("Send:"), Location = new Point(10, 10), AutoSize = true });
            clbTypes.SetBounds(10, 28, 360, 84);
            foreach (NotificationType type in Enum.GetValues(typeof(NotificationType)))
                clbTypes.Items.Add(new TypeItem(type), item.MailNotificationTypes?.Contains(type) ?? false);
            Controls.Add(new Label { Text = Resources.Localize("To:"), Location = new Point(10, 122), AutoSize = true });
            cbEmail.SetBounds(60, 119, 310, 21);
            cbEmail.MailSettings = item.MailSettings;
            if (!string.IsNullOrEmpty(item.MailNotificationGroup))
            {
                cbEmail.Items.Add(item.MailNotificationGroup);
                cbEmail.SelectedItem = item.MailNotificationGroup;
            }
            rbImmediate.Text = Resources.Localize("On changes, at most once in (minutes):");
            rbImmediate.Location = new Point(10, 152);
            edTimeout.SetBounds(270, 150, 60, 20);
            if (item.ImmediateTimeout > 0)
                edTimeout.Value = Math.Min(edTimeout.Maximum, item.ImmediateTimeout);
            rbSchedule.Text = Resources.Localize("On schedule:");
            rbSchedule.Location = new Point(10, 178);
            scheduler.SetBounds(20, 200, 339, 272);
            scheduler.Caption = Resources.Localize("Schedule");
            scheduler.ShowStopTime = true;
            scheduler.SetSchedule(item.MailSchedule);
            rbSchedule.Checked = item.MailSchedule != null;
            rbImmediate.Checked = !rbSchedule.Checked;
            rbImmediate.CheckedChanged += (s, e) => UpdateEnabled();
            Controls.AddRange(new Control[] { clbTypes, cbEmail, rbImmediate, edTimeout, rbSchedule, scheduler });
            UpdateEnabled();
        }

        private void UpdateEnabled()
        {
            edTimeout.Enabled = rbImmediate.Checked;
            scheduler.Enabled = rbSchedule.Checked;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                var error = clbTypes.CheckedItems.Count == 0 ? "Choose at least one notification type"
                    : string.IsNullOrEmpty(cbEmail.SelectedItem as string) ? "Choose the e-mail group"
                    : rbSchedule.Checked && !scheduler.IsValid ? "The schedule is not valid: " + scheduler.GetInvalidPart()
                    : null;
                if (error != null)
                {
                    MessageDialog.Alert(this, Resources.Localize(error));
                    e.Cancel = true;
                }
                else
                {
                    _item.MailNotificationTypes = clbTypes.CheckedItems.Cast<TypeItem>().Select(t => t.Type).ToList();
                    _item.MailNotificationGroup = (string)cbEmail.SelectedItem;
                    _item.ImmediateTimeout = (int)edTimeout.Value;
                    _item.MailSchedule = rbSchedule.Checked ? scheduler.GetSchedule() : null;
                }
            }
            base.OnFormClosing(e);
        }

        /// <summary> Shows the editor; OK writes the choices into <paramref name="item"/> </summary>
        public static bool EditNotificationItem(MailNotification item)
        {
            using (var dlg = new MailNotificationDialog(item))
                return dlg.ShowDialog() == DialogResult.OK;
        }

        private class TypeItem
        {
            public readonly NotificationType Type;
            public TypeItem(NotificationType type) { Type = type; }
            public override string ToString() => BRIRETO.Domain.Common.Tools.ExpandCamelCasing(Type.ToString()).Localize();
        }
    }
}
