// Part of the plain stand-in for the trading server, which can't be had here (see Program.cs): a user's relations, sessions,
// notification channel and chat. The relations are the other users of the command line; each user has one notification
// channel under its name (written by it, read by all); a chat message goes to the addressee's session and is kept for both
// users' next logins.
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Msgs.Connection;
using BRIRETO.Api.Msgs.Messaging;
using BRIRETO.Api.Msgs.Order.Received.Connection;
using BRIRETO.Api.Msgs.Order.Received.Messages;
using BRIRETO.Api.Msgs.Order.Sent.Messages;
using BRIRETO.Api.Msgs.Users;

namespace TradingServer
{
    internal sealed partial class Trader
    {
        /// <summary>The logged-in session (one a user: a new login closes the old one).</summary>
        public LoggedInUserSessionMsg Login;
        public readonly List<ChatMsg> Chats = new List<ChatMsg>();
        public readonly List<NotificationStatusMsg> Posted = new List<NotificationStatusMsg>();

        public NotificationChannelMsg Channel => new NotificationChannelMsg { ID = Self.ID, Name = Self.Name };

        private List<UserMsg> Relations() => _server.Traders.Values.Where(t => t != this).Select(t => t.Self).ToList();

        private List<NotificationChannelMsg> Channels() => _server.Traders.Values.Select(t => t.Channel).ToList();

        private List<NotificationStatusMsg> Notifications() => _server.Traders.Values.SelectMany(t => t.Posted).ToList();

        public void Chat(SendChatMsg m)
        {
            var to = _server.Traders.Values.FirstOrDefault(t => t.Self.ID == m.ToUserID);
            if (to == null)
            {
                Send(new ErrorMsg { Message = $"Unknown user {m.ToUserID}", UserID = Self.ID });
                return;
            }

            var chat = new ChatMsg { FromUserID = Self.ID, ToUserID = to.Self.ID, Message = m.Message, IsAlert = m.IsAlert, Timestamp = DateTime.UtcNow };
            Chats.Add(chat);
            if (to != this) to.Chats.Add(chat);
            to.Send(chat);
        }

        /// <summary>Posts to the user's own channel: every logged-in user reads it.</summary>
        public void Notify(SendNotificationMsg m)
        {
            var n = new NotificationStatusMsg { ID = _server.NextId(), ChannelID = Self.ID, Message = m.Message, IsAlert = m.IsAlert, Expiration = m.Expiration, Timestamp = DateTime.UtcNow };
            Posted.Add(n);
            foreach (var t in _server.Traders.Values) t.Send(n);
        }
    }
}
