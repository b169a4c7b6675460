/*
 * Sets or clears the current user for each server type separately.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Users;

namespace BRIRETO.Api.Impl.Connection
{
    internal interface ISetCurrentUser
    {
        void Set(ServerType serverType, CurrentUser currentUser);
        void Clear(ServerType serverType);
    }
}
