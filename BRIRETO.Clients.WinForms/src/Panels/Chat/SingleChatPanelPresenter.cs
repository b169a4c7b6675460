/*
 * Keeps a one-to-one chat view in step with the message store for the single counterpart named by
 * the view's ReceiverName. Attach stores the view, subscribes to message, login and user events,
 * and rebuilds the whole history. Detach removes those handlers and drops the view. New messages
 * from the counterpart are appended as they arrive, every message shown is marked read, and user
 * status or relation changes make the view refresh its status.
 */
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Api.Users;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Panels.Chat
{
    public class SingleChatPanelPresenter
    {
        private readonly IGetChatMessages _getChatMessages;
        private readonly IMarkChatMessageRead _markChatMessageRead;

        private readonly ILoginCompleteEvent _loginCompleteEvent;
        private readonly IChatMessageReceivedEvent _chatMessageReceivedEvent;
        private readonly IGetClient _getClient;

        /// <summary>
        /// Set by Attach and nulled by Detach. Every handler dereferences it, so handlers must only
        /// be subscribed while a view is attached.
        /// </summary>
        private ISingleChatPanelView _view;

        public SingleChatPanelPresenter(IGetChatMessages getChatMessages, IMarkChatMessageRead markChatMessageRead, ILoginCompleteEvent loginCompleteEvent, IChatMessageReceivedEvent chatMessageReceivedEvent, IGetClient getClient)
        {
            _getChatMessages = getChatMessages;
            _markChatMessageRead = markChatMessageRead;
            _loginCompleteEvent = loginCompleteEvent;
            _chatMessageReceivedEvent = chatMessageReceivedEvent;
            _getClient = getClient;
        }

        /// <summary>
        /// Resolved through the getter on every access rather than cached in a field.
        /// </summary>
        private ITalriTia Client => _getClient.Get();

        public void Attach(ISingleChatPanelView view)
        {
            _view = view;

            // Each subscription here has a matching removal in Detach. Adding one without the
            // other would leave a handler running against a null view after Detach.
            _chatMessageReceivedEvent.ChatMessageReceived += OnChatMessageReceived;
            _loginCompleteEvent.LoginCompleted += LoginCompleted;
            Client.Users.UserRelationsChanged += TalriTia_OnUserRelationsChanged;
            Client.Users.UserStatusChanged += TalriTia_OnUserStatusChanged;

            RestoreMessages();

            // When already connected, the history is rebuilt a second time through the login path.
            // ClearMessages at the start of RestoreMessages stops that second pass from doubling
            // the entries.
            if (Client.Connection.Aggregate.IsConnected)
                OnLoginComplete();
        }

        public void Detach()
        {
            _chatMessageReceivedEvent.ChatMessageReceived -= OnChatMessageReceived;
            _loginCompleteEvent.LoginCompleted -= LoginCompleted;
            Client.Users.UserRelationsChanged -= TalriTia_OnUserRelationsChanged;
            Client.Users.UserStatusChanged -= TalriTia_OnUserStatusChanged;

            _view = null;
        }

        private void TalriTia_OnUserRelationsChanged(ITalriTia api, ConfigChangedEventArgs e)
        {
            _view.RefreshStatus();
        }

        private void TalriTia_OnUserStatusChanged(ITalriTia api, UserStatusChangedEventArgs e)
        {
            // Only status changes of this panel's counterpart trigger a refresh, whereas relation
            // changes refresh unconditionally.
            if (e.User.Name == _view.ReceiverName)
                _view.RefreshStatus();
        }

        private void OnChatMessageReceived()
        {
            // Scans the whole unread set, not just the newest message. Messages from other senders
            // are skipped and not marked, so they stay unread.
            foreach (ChatMessage unreadMessage in _getChatMessages.GetUnread())
            {
                if (!IsRelevantIncomingMessage(unreadMessage.FromUser.Name))
                    continue;

                _view.AddNewMessage(unreadMessage.Message, unreadMessage.FromUser.Name);
                _markChatMessageRead.Mark(unreadMessage);
            }
        }

        private void LoginCompleted(ITalriTia api, GFApiEventArgs arg) => OnLoginComplete();

        private void OnLoginComplete()
        {
            RestoreMessages();
        }

        private void RestoreMessages()
        {
            _view.ClearMessages();
            foreach (ChatMessage message in _getChatMessages.GetAll())
            {
                // Outgoing means sent by the logged-in user to this counterpart, and the ?. avoids
                // throwing when there is no current user. Incoming means sent by the counterpart,
                // matched by name. Example: in the "ann" panel with current user 7, a message from
                // 7 to "ann" is outgoing, one from "ann" is incoming, and one from "bob" to 7 is
                // neither shown nor marked.
                if (message.FromUser.ID == Client.Connection.Order.CurrentUser?.ID && _view.ReceiverName == message.ToUser.Name)
                {
                    _view.AddOutgoingMessage(message);
                    _markChatMessageRead.Mark(message);
                }
                else if (_view.ReceiverName == message.FromUser.Name)
                {
                    _view.AddIncomingMessage(message);
                    _markChatMessageRead.Mark(message);
                }
            }

            _view.RefreshStatus();
        }

        private bool IsRelevantIncomingMessage(string fromName) => _view.ReceiverName == fromName;
    }
}
