/*
 * Keeps the current user for each server type in a thread-safe dictionary, so it can be set,
 * cleared and read separately for each server.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Users;
using LanguageExt;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Connection
{
    class CurrentUserStore : ISetCurrentUser, IGetCurrentUser
    {
        public void Set(ServerType serverType, CurrentUser currentUser)
        {
            // Overwrites any user already stored for this server type.
            _currentUsers[serverType] = currentUser;
        }

        public void Clear(ServerType serverType)
        {
            // Removing a server type with no stored user does nothing.
            _currentUsers.Remove(serverType);
        }

        /// <summary>
        /// Returns None when no user has been set for the server type.
        /// </summary>
        public Option<CurrentUser> GetCurrentUser(ServerType serverType)
            => _currentUsers.Lookup(serverType);

        readonly IDictionary<ServerType, CurrentUser> _currentUsers = new ConcurrentDictionary<ServerType, CurrentUser>();
    }
}
