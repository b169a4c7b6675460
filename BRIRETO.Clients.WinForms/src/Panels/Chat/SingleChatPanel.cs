/*
 * Chat window for one receiver, several of which can be open at once. The receiver is either a
 * user name, looked up anew through the users API on each access, or one of two localized
 * pseudo-receivers, All and Emergency. Submitting to All sends a separate message to every online
 * user and echoes the text once. Emergency sends a broadcast command only for an admin connection,
 * and any other receiver gets a direct message. Showing attaches the presenter and hiding detaches
 * it, so SetPresenter must come first.
 */
using System.Linq;
using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Api.Users;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Panels.Chat
{
    [BusinessPanel("Chat Window", SuperCategory = "Communications", MultipleMode = MultipleMode.Multiple)]
    public class SingleChatPanel : SingleMessagingPanel, ISingleChatPanelView, IView<SingleChatPanelPresenter>
    {
        private SingleChatPanelPresenter _presenter;

        public SingleChatPanel() { }

        public SingleChatPanel(string receiver) : base(receiver) { }

        private string ToAll => Resources.Localize("All");
        private string ToEmergency => Resources.Localize("Emergency");

        private IUsersApi Users => Client.Users;
        private User User => Users.Get(Receiver);

        protected override string Status
        {
            get
            {
                // The pseudo-receivers have no connection state, so they show no suffix.
                if (Receiver == ToAll || Receiver == ToEmergency)
                    return string.Empty;
                return " (" + Resources.Localize(IsConnected ? "Connected" : "Disconnected") + ")";
            }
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

        /// <summary>
        /// False when no user matches Receiver, and also when the user is offline.
        /// </summary>
        protected override bool IsRecipientAvailable => User?.IsOnline ?? false;

        public void AddIncomingMessage(ChatMessage chatMessage)
        {
            AddMessage(chatMessage.FromUser, chatMessage.Message, false, chatMessage.Timestamp.ToLocalTime());
        }

        public void AddOutgoingMessage(ChatMessage chatMessage)
        {
            AddMessage(chatMessage.ToUser, chatMessage.Message, true, chatMessage.Timestamp.ToLocalTime());
        }

        protected override void Submit()
        {
            if (Receiver == ToAll)
            {
                Users.Get().Where(user => user.IsOnline).ForEach(user => { Client.Messaging.Chat.SendMessage(user.ID, tbMessage.Text); });
                AddMessage(ToAll, tbMessage.Text, true);
            }
            else if (Receiver == ToEmergency)
            {
                // For a non-admin, nothing is sent and nothing is echoed.
                if (Client.Connection.Order.IsAdmin)
                {
                    Client.Commands.SendCommand($"broadcast ALERT: {tbMessage.Text}");
                    AddMessage(ToEmergency, tbMessage.Text, true);
                }
            }
            else
            {
                // Relies on Receiver naming an existing user; User is looked up once for the send
                // and again for the echo.
                Client.Messaging.Chat.SendMessage(User.ID, tbMessage.Text);
                AddMessage(User, tbMessage.Text, true);
            }
        }

        public void SetPresenter(SingleChatPanelPresenter presenter)
        {
            _presenter = presenter;
        }
    }
}
