/*
 * Connects a chat view to the client's chat messages. Attach subscribes to the login-complete and
 * message-received events and fills the view with stored history; Detach removes both handlers and
 * then drops the view. History is split into outgoing and incoming by comparing each sender's ID
 * with the current user's. Newly unread messages are appended as incoming, flag the view hot, play
 * a sound and are marked read. Sending goes through the client that IGetClient returns on each
 * access.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Api.Users;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Clients.WinForms.Panels.Chat
{
    public class ChatPanelPresenter
    {
        private readonly IGetClient _getClient;
        private readonly IGetChatMessages _getChatMessages;
        private readonly ILoginCompleteEvent _loginCompleteEvent;
        private readonly IMarkChatMessageRead _markMessageRead;
        private readonly IChatMessageReceivedEvent _chatMessageReceivedEvent;
        private readonly ICreateSingleChatPanel _createSingleChatPanel;

        /// <summary>
        /// Null until Attach and again after Detach. Both event handlers dereference it, so Detach
        /// removes them before clearing it.
        /// </summary>
        private IChatPanelView _view;

        public ChatPanelPresenter(
        IGetClient getClient,
        IGetChatMessages getChatMessages,
        ILoginCompleteEvent loginCompleteEvent,
        IMarkChatMessageRead markMessageRead,
        IChatMessageReceivedEvent chatMessageReceivedEvent,
        ICreateSingleChatPanel createSingleChatPanel)
        {
            _getClient = getClient;
            _getChatMessages = getChatMessages;
            _loginCompleteEvent = loginCompleteEvent;
            _markMessageRead = markMessageRead;
            _chatMessageReceivedEvent = chatMessageReceivedEvent;
            _createSingleChatPanel = createSingleChatPanel;
        }

        public bool IsAdmin => Client.Connection.Order.IsAdmin;
        public bool IsConnected => Client.Connection.Order.IsConnected;

        public void Attach(IChatPanelView view)
        {
            _view = view;
            // Login completion reuses the full restore, so the view is rebuilt after each login.
            // The direct call below fills it at once.
            _loginCompleteEvent.LoginCompleted += RestoreMessages;
            _chatMessageReceivedEvent.ChatMessageReceived += OnMessageReceived;
            RestoreMessages();
        }

        public void Detach()
        {
            _loginCompleteEvent.LoginCompleted -= RestoreMessages;
            _chatMessageReceivedEvent.ChatMessageReceived -= OnMessageReceived;
            _view = null;
        }

        public SingleChatPanel CreateSingleChatPanel(string receiver)
        {
            return _createSingleChatPanel.Create(receiver);
        }

        public void SendToAll(string text)
        {
            // Sends the same text as a separate message to each user that GetUserDests yields.
            GetUserDests().ForEach(user => Client.Messaging.Chat.SendMessage(user.ID, text));
        }

        public void SendMessage(UserID userID, string text)
        {
            Client.Messaging.Chat.SendMessage(userID, text);
        }

        public IEnumerable<User> GetUserDests()
        {
            // The query is deferred, so the client's user list and current user are read each time
            // it is enumerated. It yields online users except the one whose ID matches the current
            // user's.
            return Client.Users.Get()
                .Where(user => user.IsOnline)
                .Where(user => user.ID != CurrentUser?.ID);
        }

        public void SendCommand(string text)
        {
            Client.Commands.SendCommand(text);
        }

        /// <summary>
        /// Adapter with the event's signature; both arguments are ignored.
        /// </summary>
        private void RestoreMessages(BRIRETO.Api.ITalriTia _, GFApiEventArgs __)
        {
            RestoreMessages();
        }

        private void RestoreMessages()
        {
            // Clearing first keeps repeated restores, one per login, from duplicating the history.
            _view.ClearMessages();
            foreach (ChatMessage msg in _getChatMessages.GetAll())
            {
                if (msg.FromUser.ID == CurrentUser?.ID)
                {
                    _view.AddOutgoingMessage(msg);
                }
                else
                {
                    _view.AddIncomingMessage(msg);
                }
            }
            // Destinations are refreshed after the history is redrawn, because login can change
            // who is online.
            _view.RefreshDests();
        }

        private void OnMessageReceived()
        {
            // The hot flag and sound repeat for each unread message. Each message is marked read
            // only after it has been added to the view.
            foreach (ChatMessage msg in _getChatMessages.GetUnread())
            {
                _view.SetHot();
                Hub.PlaySound("Chat Message");
                _view.AddIncomingMessage(msg);
                _markMessageRead.Mark(msg);
            }
        }
        /// <summary>
        /// Resolved on every access, not cached, so a replaced client is picked up.
        /// </summary>
        private IGFAdminClient Client => _getClient.Get();
        private User CurrentUser => Client.Connection.Order.CurrentUser;
    }
}
