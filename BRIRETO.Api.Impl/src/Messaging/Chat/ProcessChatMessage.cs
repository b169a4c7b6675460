/*
 * Turns incoming chat messages into stored ChatMessage objects and raises an event for each live
 * one. Process first requires a current order-server user. If the message names a sender, that
 * sender must be the current user or a known relation. Only when both checks pass is the message
 * stored and the event raised. The initial load path replaces the stored list without the sender
 * check, and senders and recipients are resolved by the same rule: current user first, then
 * relations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Users;
using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Api.Msgs.Order.Received.Messages;
using BRIRETO.Api.Users;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Messaging.Chat
{
    internal class ProcessChatMessage : IProcessChatMessage
    {
        private readonly IUserRelations _userRelations;
        private readonly IChatMessages _chatMessages;
        private readonly IRaiseChatMessageEvent _raiseChatMessageEvent;
        private readonly IGetCurrentUser _getCurrentUser;

        public ProcessChatMessage(
            IUserRelations userRelations,
            IChatMessages chatMessages,
            IRaiseChatMessageEvent raiseChatMessageEvent, 
            IGetCurrentUser getCurrentUser)
        {
            _userRelations = userRelations;
            _chatMessages = chatMessages;
            _raiseChatMessageEvent = raiseChatMessageEvent;
            _getCurrentUser = getCurrentUser;
        }

        public Option<string> Process(ChatMsg response)
        {
            // The first SelectMany pairs the current user with the validated sender. The second
            // wraps the real work in an Action, so storing and raising happen only when both steps
            // are Right.
            return GetCurrentUser()
                .SelectMany(currentUser => ValidateFromUser(response, currentUser), (currentUser, optionFromUser) => (currentUser, optionFromUser))
                .SelectMany(a =>
                    Right<string, Action>(() => Process(a.currentUser, a.optionFromUser, response)), (a, process) => process)
                .ConsumeRight(process => { process(); });
        }

        private Either<string, CurrentUser> GetCurrentUser()
        {
            return _getCurrentUser.GetCurrentUser(ServerType.Order).ToEither("Chat message could not be processed; no current user found.");
        }

        private Either<string, Option<User>> ValidateFromUser(ChatMsg response, CurrentUser currentUser)
        {
            // A message with no sender ID is valid and has no sender (Right None). A sender ID
            // that resolves to nobody is Left, with text naming the ID and the message.
            var optionalFromUserID = Optional(response.FromUserID);
            return optionalFromUserID.Match(fromUserID =>
                    from user in GetFromUser(response, currentUser).ToEither(
                        () => $"User {fromUserID} not found. Message: {response.Message}")
                    select Option<User>.Some(user),
                () => Right<string, Option<User>>(Option<User>.None));
        }


        private void Process(CurrentUser currentUser, Option<User> fromUser, ChatMsg response)
        {
            var chatMessage = ToDomain(response, currentUser, fromUser);
            _chatMessages.Add(chatMessage);
            _raiseChatMessageEvent.Raise(chatMessage);
        }

        private Option<User> GetFromUser(ChatMsg response, CurrentUser currentUser)
        {
            return Optional(response.FromUserID).Bind(id => GetCurrentUserOrRelation(currentUser, UserID.Create(id)));
        }

        /// <summary>
        /// Senders that cannot be resolved here become None and end up as a null sender. A
        /// recipient that cannot be resolved throws, which aborts the whole batch.
        /// </summary>
        public void ProcessInit(IEnumerable<ChatMsg> chatMsgs, CurrentUser currentUser)
        {
            _chatMessages.Set(chatMsgs.Select(msg => ToDomain(msg, currentUser, GetFromUser(msg, currentUser))).ToList());
        }

        public ChatMessage ToDomain(ChatMsg msg, User currentUser, Option<User> fromUser)
        {
            return new ChatMessage(
                msg.Message,
                fromUser.ValueUnsafe(),
                GetCurrentUserOrRelationExceptional(msg, UserID.Create(msg.ToUserID), currentUser),
                msg.Timestamp,
                msg.IsAlert);
        }

        private Option<User> GetCurrentUserOrRelation(User currentUser, UserID userID)
        {
            return GetCurrentUserMatch(currentUser, userID).OrElse(() => _userRelations.Get(userID));
        }

        private User GetCurrentUserOrRelationExceptional(ChatMsg msg, UserID userID, User currentUser)
        {
            return GetCurrentUserOrRelation(currentUser, userID).IfNone(
                () =>
                    throw new InvalidOperationException("Chat message sender not found. " + msg.Fields()));
        }

        /// <summary>
        /// Gives Some only when the current user's ID equals the requested ID. The User argument is
        /// converted to an Option on the way in.
        /// </summary>
        private Option<User> GetCurrentUserMatch(Option<User> currentUser, UserID userID)
        {
            return currentUser.Where(cu => cu.ID == userID);
        }
    }
}
