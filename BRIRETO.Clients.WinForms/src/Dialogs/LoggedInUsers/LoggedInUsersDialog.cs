/*
 * Shows the sessions the connection reports as logged in and refills the list from the connection
 * whenever it raises a sessions-changed event. It empties the list when the connection
 * disconnects. Handlers are attached in OnLoad and detached in OnClosed, so events reach the form
 * only while it is open. Each change to the list or its selection ends in UpdateButtons, which
 * keeps Disconnect enabled only while something is selected.
 */
using System;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Connection.Sessions;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs.LoggedInUsers
{
    public partial class LoggedInUsersDialog : DialogBase
    {
        public LoggedInUsersDialog()
        {
            InitializeComponent();
        }

        private ITalriTia Client => Global.Client;

        /// <summary>
        /// When failedLogin is true the dialog becomes view-only: Disconnect and the startup
        /// checkbox are hidden, the notice label is shown and OK takes Disconnect's place. The
        /// using block disposes the form once the modal call returns.
        /// </summary>
        public static void ShowLoggedUsers(bool failedLogin = false)
        {
            using (var dlg = new LoggedInUsersDialog())
            {
                if (failedLogin)
                {
                    dlg.btDisconnect.Visible = false;
                    dlg.labelForce.Visible = true;
                    dlg.btOk.Location = dlg.btDisconnect.Location;
                    dlg.chbShowOnStart.Visible = false;
                }
                dlg.ShowDialog();
            }
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Setting Checked here fires CheckedChanged, which writes the same value straight back
            // to the global configuration.
            chbShowOnStart.Checked = Global.GlobalConfig.ShowLoggedSessionsOnStartup;

            Client.Connection.Sessions.LoggedInUserSessionsChanged += TalriTia_OnLoggedInUserSessionsChanged;
            Client.Connection.Aggregate.Disconnected += TalriTia_OnDisconnected;
            Reload();
        }


        private void TalriTia_OnDisconnected(ITalriTia sender, DisconnectedEventArgs e)
        {
            if (listView == null)
            {
                return;
            }
            listView.List?.Clear();
            UpdateButtons();
        }

        protected override void OnClosed(EventArgs e)
        {
            Client.Connection.Sessions.LoggedInUserSessionsChanged -= TalriTia_OnLoggedInUserSessionsChanged;
            Client.Connection.Aggregate.Disconnected -= TalriTia_OnDisconnected;
            base.OnClosed(e);
        }


        private void Reload()
        {
            listView.List.Clear();
            foreach (var session in Client.Connection.Sessions.GetLoggedInUserSessions())
            {
                listView.List.Add(session);
            }

            UpdateButtons();
        }


        private void TalriTia_OnLoggedInUserSessionsChanged(ITalriTia sender, LoggedInUserSessionsChangedEventArgs e)
        {
            // Events can arrive after the form is torn down, and Reload would then touch disposed
            // controls.
            if (IsDisposed || Disposing)
            {
                return;
            }
            Reload();
        }


        private void btDisconnect_Click(object sender, EventArgs e)
        {
            // Rows are not removed here; the list changes when the connection raises its
            // sessions-changed event and Reload runs.
            foreach (var session in listView.SelectedObjects)
            {
                Client.Connection.Sessions.DisconnectSession(session.AppID);
            }
        }

        private void chbShowOnStart_CheckedChanged(object sender, EventArgs e)
        {
            Global.GlobalConfig.ShowLoggedSessionsOnStartup = chbShowOnStart.Checked;
        }

        private void listView_OnSelectedObjectsChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            var selectedSessions = listView.SelectedObjects;
            btDisconnect.Enabled = selectedSessions != null && selectedSessions.Count > 0;
        }
    }
}
