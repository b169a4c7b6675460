/*
 * Window for one notification channel, several of which can be open at once. Receiver holds the
 * channel name and is resolved to a channel through the client on each use. Submit posts the text
 * to that channel and echoes it. Incoming notifications are shown with their own timestamp
 * converted to local time. The presenter is attached on show and detached on hide.
 */
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Clients.WinForms.Utils;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Panels.Chat
{
    [BusinessPanel("Notifications Window", SuperCategory = "Communications", MultipleMode = MultipleMode.Multiple)]
    public class SingleNotificationPanel : SingleMessagingPanel, ISingleNotificationPanelView, IView<SingleNotificationPanelPresenter>
    {
        private SingleNotificationPanelPresenter _presenter;

        public SingleNotificationPanel() { }

        public SingleNotificationPanel(string receiver) : base(receiver) { }

        protected override string Status => " (" + Resources.Localize(IsConnected ? "Connected" : "Disconnected") + ")";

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

        /// <summary>
        /// Reports the channel as always available, unlike the chat window, which checks whether
        /// the user is online.
        /// </summary>
        protected override bool IsRecipientAvailable => true;

        protected override void Submit()
        {
            Client.Messaging.Notifications.Send(tbMessage.Text, NotificationChannel.ID);
            AddMessage(this.NotificationChannel, tbMessage.Text, true);
        }

        /// <summary>
        /// Looked up anew on every access, so Submit resolves the channel twice.
        /// </summary>
        private NotificationChannel NotificationChannel => Client.GetNotificationChannel(Receiver);

        public void AddMessage(NotificationMessage notification)
        {
            AddMessage(notification.Channel, notification.Message, false, notification.Timestamp.ToLocalTime());
        }

        public void SetPresenter(SingleNotificationPanelPresenter presenter) => _presenter = presenter;
    }
}
