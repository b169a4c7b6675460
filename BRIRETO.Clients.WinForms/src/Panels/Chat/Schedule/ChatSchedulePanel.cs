/*
 * Edits a list of chat schedule items, each aimed at either a notification channel or a user and
 * holding a message plus the fields handled by scheduleItemEditor. Choosing a row in lvSchedule
 * fills the edit controls through FillEditPanel, and the Set action writes the controls back into
 * the selected item, or into a new item when no row is selected. OnShow subscribes to connection
 * and user-status events and OnHide removes them; each event refreshes the channel and user combo
 * boxes. The ScheduleItems setter loads clones of the given items, so edits here do not touch the
 * caller's objects.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Api.Users;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Utils;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Panels.Chat.Schedule
{
    [BusinessPanel("Schedule", MultipleMode = default(MultipleMode), TabHeader = "Schedule", SuperCategory = "Setup")]
    public partial class ChatSchedulePanel : BasePanel
    {
        bool _onlineOnly;

        public ChatSchedulePanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Placeholder for tbMessage; the key and mouse handlers compare the box text to it exactly
        /// to tell the placeholder from real input.
        /// </summary>
        string EmptyMessage => "<enter a new message>".Localize();

        public List<ChatScheduleItem> ScheduleItems
        {
            // Returns a new list holding the same item objects, so adding to or removing from it
            // does not change the view.
            get => new List<ChatScheduleItem>(lvSchedule.List);
            set
            {
                // A null value throws here from Select.
                List<ChatScheduleItem> items = value.Select(item => (ChatScheduleItem) item.Clone()).ToList();
                lvSchedule.List.Load(items);
            }
        }

        BRIRETO.Api.ITalriTia Client => Global.Client;

        IServerConnectionApi ConnectionApi => Client.Connection.Aggregate;

        IUsersApi Users => Client.Users;

        protected override void OnShow()
        {
            base.OnShow();
            ConnectionApi.LoginCompleted += TalriTia_OnLoginCompleted;
            ConnectionApi.Disconnected += this.TalriTia_OnDisconnected;
            Client.Users.UserStatusChanged += this.TalriTia_OnUserStatusChanged;
            // When offline, the combos stay as they are until LoginCompleted fills them.
            if (ConnectionApi.IsConnected)
            {
                RefreshChannels();
                RefreshUsers();
                FillEditPanel(null);
                RefreshActions();
            }
        }

        protected void TalriTia_OnLoginCompleted(BRIRETO.Api.ITalriTia _, LoginCompleteEventArgs __)
        {
            RefreshChannels();
            RefreshUsers();
        }

        protected override void OnHide()
        {
            ConnectionApi.LoginCompleted -= TalriTia_OnLoginCompleted;
            ConnectionApi.Disconnected -= this.TalriTia_OnDisconnected;
            Client.Users.UserStatusChanged -= this.TalriTia_OnUserStatusChanged;
            base.OnHide();
        }

        private void TalriTia_OnDisconnected(BRIRETO.Api.ITalriTia client, DisconnectedEventArgs disconnectedEventArgs)
        {
            RefreshChannels();
            RefreshUsers();
        }

        private void TalriTia_OnUserStatusChanged(BRIRETO.Api.ITalriTia _, UserStatusChangedEventArgs __)
        {
            RefreshUsers();
        }

        protected bool OnlineOnly
        {
            get => _onlineOnly;

            set
            {
                _onlineOnly = value;
                RefreshUsers();
            }
        }

        protected void RefreshUsers()
        {
            // The text of the current choice is saved before Items.Clear and written back
            // afterwards, so a rebuild keeps the same choice by its text.
            string selectedItem = cbUser.Text;
            cbUser.Items.Clear();
            foreach (User user in Users.Get())
            {
                // This reduces to !_onlineOnly || user.IsOnline: with the filter on, an offline
                // user is left out; with it off, every user is listed.
                if (!_onlineOnly || (_onlineOnly && user.IsOnline))
                {
                    cbUser.Items.Add(user);
                }
            }
            cbUser.Text = selectedItem;

            // A selected schedule item wins over the restored text. The user is set last, and
            // cbUser_SelectedIndexChanged then clears the channel if that user was found.
            if (lvSchedule.SelectedObject != null)
            {
                ChatScheduleItem item = lvSchedule.SelectedObject;
                cbChannel.SelectedItem = Client.GetNotificationChannel(item.Channel);
                cbUser.SelectedItem = Users.Get(item.User);
            }
        }

        protected void RefreshChannels()
        {
            string selectedItem = cbChannel.Text;
            cbChannel.Items.Clear();
            foreach (NotificationChannel channel in Client.Messaging.Notifications.Channels.Get())
            {
                cbChannel.Items.Add(channel);
            }
            cbChannel.Text = selectedItem;
        }

        private void RefreshActions()
        {
            actDelete.Enabled = lvSchedule.SelectedObject != null;
            // Set needs a target; the two combo handlers keep at most one of channel or user
            // selected.
            actSet.Enabled = cbChannel.SelectedItem != null || cbUser.SelectedItem != null;
        }

        /// <summary>
        /// A null item resets the editor, clears both targets and shows the placeholder message.
        /// </summary>
        private void FillEditPanel(ChatScheduleItem item)
        {
            scheduleItemEditor.Fill(item);

            if (item != null)
            {
                // Channel first, then user: a found user clears the channel through the combo
                // handlers, so the item's user takes precedence.
                cbChannel.SelectedItem = Client.GetNotificationChannel(item.Channel);
                cbUser.SelectedItem = Users.Get(item.User);
                tbMessage.Text = item.Message;
            }
            else
            {
                cbChannel.SelectedIndex = -1;
                cbUser.SelectedIndex = -1;
                tbMessage.Text = EmptyMessage;
            }
        }

        private void lvSchedule_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshActions();
            FillEditPanel(lvSchedule.SelectedObject);
        }

        private void actNew_Click(object sender, EventArgs e)
        {
            // With no row selected, the next Set adds a new item instead of overwriting one.
            lvSchedule.SelectedIndices.Clear();
            FillEditPanel(null);
        }

        private void actDelete_Click(object sender, EventArgs e)
        {
            lvSchedule.List.Remove(lvSchedule.SelectedObject);
        }

        private void actSet_Click(object sender, EventArgs e)
        {
            // No selection means a new item is appended before its fields are filled in.
            ChatScheduleItem item = lvSchedule.SelectedObject;
            if (item == null)
            {
                item = new ChatScheduleItem();
                lvSchedule.List.Add(item);
            }
            scheduleItemEditor.Gather(item);
            // The combo text is resolved back to a channel and stored in string form; an empty
            // string is stored when nothing matches, so normally only one of Channel and User is
            // non-empty.
            item.Channel = Client.GetNotificationChannel(cbChannel.Text)?.ToString() ?? "";
            item.User = Users.Get(cbUser.Text)?.ToString() ?? "";
            item.Message = tbMessage.Text;
            // Changed lets the view redraw the edited item; reselecting it then keeps the edit
            // panel and Delete bound to it.
            lvSchedule.List.Changed(item);
            lvSchedule.SelectedIndices.Clear();
            lvSchedule.SelectedIndices.Add(lvSchedule.List.IndexOf(item));
        }

        private void actOK_Click(object sender, EventArgs e)
        {
        }

        private void actCancel_Click(object sender, EventArgs e)
        {
        }

        private void actionList_Update(object sender, EventArgs e)
        {
            RefreshActions();
        }

        private void tbMessage_Enter(object sender, EventArgs e)
        {
            tbMessage.SelectAll();
        }

        /// <summary>
        /// The first keystroke on the placeholder clears it, so the typed character lands in an
        /// empty box.
        /// </summary>
        private void tbMessage_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (tbMessage.Text == EmptyMessage)
            {
                tbMessage.Clear();
            }
        }

        /// <summary>
        /// Selecting the whole placeholder on click lets typing replace it.
        /// </summary>
        private void tbMessage_MouseClick(object sender, MouseEventArgs e)
        {
            if (tbMessage.Text == EmptyMessage)
            {
                tbMessage.SelectAll();
            }
        }

        /// <summary>
        /// Channel and user are mutually exclusive targets: choosing one clears the other.
        /// </summary>
        private void cbChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbChannel.SelectedIndex != -1)
            {
                cbUser.SelectedIndex = -1;
            }
        }

        private void cbUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbUser.SelectedIndex != -1)
            {
                cbChannel.SelectedIndex = -1;
            }
        }


        private void chkOnlineOnly_CheckedChanged(object sender, EventArgs e)
        {
            OnlineOnly = chkOnlineOnly.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A panel disposed while still shown runs OnHide first, so its handlers come off
                // the client events, which outlive the panel.
                if (ShowStatus)
                {
                    OnHide();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

    }
}
