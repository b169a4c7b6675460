using BRIRETO.Api.Utils;
using System.Collections.Generic;

namespace BRIRETO.Api.Users
{
    public interface IUsersApi
    {
        /// <summary>
        /// Occurs when <c>UserContactsChanged</c> changed
        /// </summary>
        event GFApiEventHandler<ConfigChangedEventArgs> UserRelationsChanged;

        /// <summary>
        /// Occurs when a user ha changed their status.
        /// </summary>
        event GFApiEventHandler<UserStatusChangedEventArgs> UserStatusChanged;

        /// <summary>
        /// Gets a list of all users on the current sub-server (includes traders).
        /// </summary>
        IReadOnlyList<User> Get();

        /// <summary>
        /// Gets a user object by its primary identity (ID).
        /// </summary>
        /// <param name="id">
        /// The unique user identifier.
        /// </param>
        /// <returns>User object or null if a user with such identifier doesn't exist.</returns>
        User Get(UserID id);

        /// <summary>
        /// Gets a user object by its name (short string name)
        /// </summary>
        /// <param name="name">
        /// Name of the user.
        /// </param>
        /// <returns>User object or null if a user with such name doesn't exist.</returns>
        User Get(string name);
    }
}
