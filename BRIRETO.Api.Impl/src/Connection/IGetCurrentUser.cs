/*
 * Returns the current user for a server type, or None when none is set.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Users;
using LanguageExt;

namespace BRIRETO.Api.Impl.Connection
{
    internal interface IGetCurrentUser
    {
        Option<CurrentUser> GetCurrentUser(ServerType serverType);
    }
}
