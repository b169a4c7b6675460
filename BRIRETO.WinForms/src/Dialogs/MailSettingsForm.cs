using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Classes.Mail;

namespace BRIRETO.WinForms.Dialogs
{
    /// <summary> Edits the mail server settings and the named address groups alerts are sent to </summary>
    public class MailSettingsForm : OkCancelDialogBase
    {
        private readonly CheckBox chbSendMail = new CheckBox { AutoSize = true };
        private readonly TextBox tbSender = new TextBox();
        private readonly TextBox tbHost = new TextBox();
        private readonly NumericUpDown nudPort = new NumericUpDown { Minimum = 1, Maximum = 65535 };
        private readonly CheckBox chbSsl = new CheckBox { AutoSize = true };
        private readonly CheckBox chbAuth = new CheckBox { AutoSize = true };
        private readonly TextBox tbUser = new TextBox();
        private readonly TextBox tbPassword = new TextBox { UseSystemPasswordChar = true };
        private readonly DataGridView dgvGroups = new DataGridView { AllowUserToAddRows = true, AllowUserToDeleteRows = true, RowHeadersWidth = 24 };

        public MailSettingsForm()
        {
            Text = Resources.Localize("E-mail Settings");
            ClientSize = new Size(440, 400);
            chbSendMail.Text = Resources.Localize("Send e-mail");
            chbSsl.Text = Resources.Localize("Use SSL");
            chbAuth.Text = Resources.Localize("Server requires authentication");
            chbAuth.CheckedChanged += (s, e) => tbUser.Enabled = tbPassword.Enabled = chbAuth.Checked;
            var y = 10;
            AddRow(null, chbSendMail, ref y);
            AddRow("Sender:", tbSender, ref y);
            AddRow("SMTP server:", tbHost, ref y);
            AddRow("Port:", nudPort, ref y);
            AddRow(null, chbSsl, ref y);
            AddRow(null, chbAuth, ref y);
            AddRow("User name:", tbUser, ref y);
            AddRow("Password:", tbPassword, ref y);
            Controls.Add(new Label { Text = Resources.Localize("Address groups:"), Location = new Point(10, y + 3), AutoSize = true });
            dgvGroups.Columns.Add("Name", Resources.Localize("Name"));
            dgvGroups.Columns.Add("Addresses", Resources.Localize("Addresses (separated by ;)"));
            dgvGroups.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgvGroups.SetBounds(10, y + 22, 420, ClientSize.Height - y - 22 - 46);
            dgvGroups.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(dgvGroups);
        }

        private void AddRow(string caption, Control editor, ref int y)
        {
            if (caption != null)
                Controls.Add(new Label { Text = Resources.Localize(caption), Location = new Point(10, y + 3), AutoSize = true });
            editor.Location = new Point(140, y);
            if (!(editor is CheckBox))
                editor.Width = 290;
            Controls.Add(editor);
            y += 26;
        }

        /// <summary> Shows the settings for editing; OK writes the changes into <paramref name="settings"/> </summary>
        public static bool Edit(MailSettings settings)
        {
            using (var dlg = new MailSettingsForm())
            {
                dlg.LoadSettings(settings);
                if (dlg.ShowDialog() != DialogResult.OK)
                    return false;
                dlg.SaveSettings(settings);
                return true;
            }
        }

        private void LoadSettings(MailSettings s)
        {
            chbSendMail.Checked = s.SendMail;
            tbSender.Text = s.Sender;
            tbHost.Text = s.SmtpHost;
            nudPort.Value = s.SmtpPort;
            chbSsl.Checked = s.SSL;
            chbAuth.Checked = s.UseAuth;
            tbUser.Text = s.Un;
            tbPassword.Text = s.Pwd;
            tbUser.Enabled = tbPassword.Enabled = s.UseAuth;
            foreach (var g in s.Groups)
                dgvGroups.Rows.Add(g.Name, g.Addresses);
        }

        private void SaveSettings(MailSettings s)
        {
            s.SendMail = chbSendMail.Checked;
            s.Sender = tbSender.Text;
            s.SmtpHost = tbHost.Text;
            s.SmtpPort = (int)nudPort.Value;
            s.SSL = chbSsl.Checked;
            s.UseAuth = chbAuth.Checked;
            s.Un = tbUser.Text;
            s.Pwd = tbPassword.Text;
            s.Groups = dgvGroups.Rows.Cast<DataGridViewRow>()
                .Where(r => !r.IsNewRow && !string.IsNullOrWhiteSpace(r.Cells[0].Value as string))
                .Select(r => new MailGroup { Name = (string)r.Cells[0].Value, Addresses = r.Cells[1].Value as string ?? string.Empty })
                .ToList();
        }
    }
}
