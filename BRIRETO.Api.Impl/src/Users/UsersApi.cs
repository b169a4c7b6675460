/*
 * Client-facing view of user relations. Reads go to the shared relation store, and event
 * subscriptions are forwarded to the event source objects, which hold the handlers.
 */
using System.Collections.Generic;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Users;
using BRIRETO.Api.Utils;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Users
{
    internal class UsersApi : IUsersApi
    {
        private readonly IUserRelations _userRelations;
        private readonly IUserRelationsChangedEvent _userRelationsChangedEvent;
        private readonly IUserStatusChangedEvent _userStatusChangedEvent;

        public UsersApi(IUserRelations userRelations, IUserRelationsChangedEvent userRelationsChangedEvent, IUserStatusChangedEvent userStatusChangedEvent)
        {
            _userRelations = userRelations;
            _userRelationsChangedEvent = userRelationsChangedEvent;
            _userStatusChangedEvent = userStatusChangedEvent;
        }

        public IReadOnlyList<User> Get()
        {
            return _userRelations.Get();
        }

        public User Get(UserID id)
        {
            // For an unknown ID, ValueUnsafe yields default(User) instead of throwing, so callers
            // must check the result rather than expect an exception.
            return _userRelations.Get(id).ValueUnsafe();
        }

        public User Get(string name)
        {
            // Works like the ID lookup but is keyed by the name under which Set stored the user.
            return _userRelations.Get(name).ValueUnsafe();
        }

        public event GFApiEventHandler<ConfigChangedEventArgs> UserRelationsChanged
        {
            add => _userRelationsChangedEvent.UserRelationsChanged += value;
            remove => _userRelationsChangedEvent.UserRelationsChanged -= value;
        }

        public event GFApiEventHandler<UserStatusChangedEventArgs> UserStatusChanged
        {
            add => _userStatusChangedEvent.UserStatusChanged += value;
            remove => _userStatusChangedEvent.UserStatusChanged -= value;
        }
    }
}
