/*
 * Single-instance docking panel that shows notification messages and sends new ones to a chosen
 * channel, with the work delegated to NotificationPanelPresenter. SetPresenter must run before the
 * panel is shown: showing attaches the presenter, which replays stored notifications into this
 * view, and hiding detaches it. Submit sends the text to the selected channel through the
 * presenter. Opening a single-channel window reuses an open SingleNotificationPanel for that
 * receiver, or asks the presenter to create one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Panels.Chat
{
    [BusinessPanel("Notifications", SuperCategory = "Communications", MultipleMode = MultipleMode.Single)]
    public class NotificationPanel : MessagingPanel, INotificationPanelView, IView<NotificationPanelPresenter>
    {
        private NotificationPanelPresenter _presenter;

        public NotificationPanel()
        {
            HeaderText = Resources.Localize("Notifications");
        }

        public void SetPresenter(NotificationPanelPresenter presenter)
        {
            _presenter = presenter;
        }

        public void AddIncomingMessage(NotificationMessage message)
        {
            AddMessage(message.Channel, message.Message, false);
        }

        public void AddOutgoingMessage(string channel, string message)
        {
            AddMessage(channel, message, true);
        }

        private void AddMessage(object channel, string message, bool isOutgoing)
        {
            // The text gets a newline and two spaces before it and a newline after it, is drawn in
            // blue, and is stamped with the local time of display rather than any time carried by
            // the notification.
            AddMessage(channel, "\n  " + message + "\n", isOutgoing, Color.Blue, DateTime.Now);
        }

        protected override void OnShow()
        {
            _presenter.Attach(this);
            base.OnShow();
        }

        protected override void OnHide()
        {
            _presenter.Detach();
            base.OnHide();
        }

        protected override bool IsReadOnly
        {
            get { return true; }
        }

        protected override void Submit()
        {
            // Assumes the selected item in lbDest is a NotificationChannel, as supplied by
            // GetDestinations from the presenter's channels.
            var channel = (NotificationChannel)lbDest.SelectedItem;
            _presenter.SendNotification(channel.ID, tbMessage.Text);

            base.Submit();
        }

        protected override IReadOnlyList<object> GetDestinations()
            => _presenter.GetChannels().Where(FilterChannel).Cast<object>().ToList();

        /// <summary>
        /// Matches open panels on the exact receiver string; when none matches, a new panel comes
        /// from the presenter.
        /// </summary>
        protected override SingleMessagingPanel GetSingleChatPanel(string receiver)
            =>
                ViewManager
                    .Manager.GetPanels<SingleNotificationPanel>()
                    .Find(panel => panel.Receiver == receiver)
                    .IfNone(()=> (SingleNotificationPanel)CreateSingleMessagingPanel(receiver));

        protected override string GetReceiver()
        {
            return ((NotificationChannel)lbDest.SelectedItem).Name;
        }

        protected override SingleMessagingPanel CreateSingleMessagingPanel(string receiver)
        {
            return _presenter.CreateSingleChatPanel(receiver);
        }
    }
}
