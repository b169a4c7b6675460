using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api.Connection;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Values;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Dialogs.Startup
{
    /// <summary>
    /// Asks for the user name and password and starts the connection to the server named by the login
    /// settings. "Force login" ends the user's other sessions.
    /// </summary>
    public class LogonDialog : DialogBase
    {
        private readonly ApiReconnecter _reconnecter;
        private readonly TextBox tbUserName = new TextBox();
        private readonly TextBox tbPassword = new TextBox { UseSystemPasswordChar = true };
        private readonly CheckBox chbForceLogin = new CheckBox { AutoSize = true };
        private readonly CheckBox chbAutoReconnect = new CheckBox { AutoSize = true, Checked = true };
        private readonly Button btOk = new Button();

        public LogonDialog(ApiReconnecter reconnecter)
        {
            _reconnecter = reconnecter ?? throw new ArgumentNullException(nameof(reconnecter));
            Text = Resources.Localize("Logon") + " - " + UIGlobal.Labeling?.AppTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            ClientSize = new Size(330, 170);
            StoreParameters = false;

            Controls.Add(new Label { Text = Resources.Localize("User name:"), Location = new Point(12, 15), AutoSize = true });
            Controls.Add(new Label { Text = Resources.Localize("Password:"), Location = new Point(12, 45), AutoSize = true });
            tbUserName.SetBounds(110, 12, 205, 20);
            tbPassword.SetBounds(110, 42, 205, 20);
            chbForceLogin.Text = Resources.Localize("Force login (end my other sessions)");
            chbForceLogin.Location = new Point(110, 72);
            chbAutoReconnect.Text = Resources.Localize("Reconnect automatically");
            chbAutoReconnect.Location = new Point(110, 96);
            btOk.Text = Resources.Localize("Logon");
            btOk.SetBounds(159, 132, 75, 25);
            btOk.Click += btOk_Click;
            var btCancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel };
            btCancel.SetBounds(240, 132, 75, 25);
            Controls.AddRange(new Control[] { tbUserName, tbPassword, chbForceLogin, chbAutoReconnect, btOk, btCancel });
            AcceptButton = btOk;
            CancelButton = btCancel;

            tbUserName.Text = Global.LoginSettings.LastUserName;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            (string.IsNullOrEmpty(tbUserName.Text) ? tbUserName : tbPassword).Focus();
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            var userName = tbUserName.Text.Trim();
            if (userName.Length == 0 || tbPassword.Text.Length == 0)
            {
                Messages.MessageDialog.Alert(this, Resources.Localize(userName.Length == 0 ? "Please enter Username field" : "Please enter Password field"));
                return;
            }

            var settings = Global.LoginSettings;
            var context = new ConnectionContextBuilder()
                .WithHost(settings.ServerHost)
                .WithPort(settings.ServerPort)
                .WithUserName(userName)
                .WithPassword(tbPassword.Text)
                .WithUUID(UUID.TORLAFEN)
                .WithForceLogin(chbForceLogin.Checked)
                .Build();
            settings.LastUserName = userName;
            Global.LoggedUserName = userName;
            Global.LoggedUserPassword = tbPassword.Text;
            _reconnecter.Connect(context, chbAutoReconnect.Checked);
            DialogResult = DialogResult.OK;
        }
    }
}
