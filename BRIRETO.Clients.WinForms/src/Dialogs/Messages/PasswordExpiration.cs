/*
 * Warns that the password is expiring or has expired. The static Show methods build the localized
 * text and choose between this form, when a change-password link is configured, and a plain alert.
 * Pressing Change Now closes the form with OK, and OnClosing then opens the link. Clicking the
 * link text only copies the link to the clipboard.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.Api.Users;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.WinForms.Dialogs.Messages
{
    public partial class PasswordExpiration : DialogBase
    {
        private readonly CurrentUser _currentUser;

        /// <summary>
        /// The constructor is private, so instances come only from ShowExpired, which sets the
        /// title text after construction.
        /// </summary>
        private PasswordExpiration(CurrentUser currentUser)
        {
            InitializeComponent();
            _currentUser = currentUser;
        }

        private static void ShowExpired(CurrentUser currentUser, string msg)
        {
            if (IsChangePasswordPageAvailable())
            {
                // A form shown with ShowDialog is not disposed when it closes, hence the using
                // block.
                using (var expiration = new PasswordExpiration(currentUser))
                {
                    expiration.lbTitle.Text = msg;
                    expiration.ShowDialog();
                }
            }
            else
                MessageDialog.Alert(OwnerStyle.MainForm, msg);
        }

        public static void ShowExpiredMessage(CurrentUser currentUser)
        {
            ShowExpired(currentUser,
                Resources.Localize("Your password has been expired. We encourage you to change it."));
        }

        public static void ShowAboutToExpire(CurrentUser currentUser, int daysToExpire)
        {
            ShowExpired(currentUser,
                Resources.Localize("Your password will expire in {0} days. We encourage you to change it.",
                    Math.Max(0, daysToExpire)));
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Only Change Now, which is also the AcceptButton, yields OK; Cancel or closing the
            // window opens nothing.
            if (DialogResult == DialogResult.OK)
                ShowChangePasswordPage(_currentUser);
        }

        public static bool IsChangePasswordPageAvailable()
        {
            return !String.IsNullOrEmpty(BRIRETO.Clients.WinForms.Classes.Global.Global.Labeling.ChangePasswordLink);
        }

        public static void ShowChangePasswordPage(CurrentUser currentUser)
        {
            Tools.OpenLink(MakePasswordChangeLink(currentUser));
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Clipboard.SetData(DataFormats.StringFormat, MakePasswordChangeLink(_currentUser));
        }

        private static string MakePasswordChangeLink(CurrentUser currentUser)
        {
            // An unset link is returned as it is; otherwise currentUser is formatted into any {0}
            // placeholder of the configured link.
            return String.IsNullOrEmpty(BRIRETO.Clients.WinForms.Classes.Global.Global.Labeling.ChangePasswordLink)
                ? BRIRETO.Clients.WinForms.Classes.Global.Global.Labeling.ChangePasswordLink
                : String.Format(BRIRETO.Clients.WinForms.Classes.Global.Global.Labeling.ChangePasswordLink, currentUser);
        }
    }
}
