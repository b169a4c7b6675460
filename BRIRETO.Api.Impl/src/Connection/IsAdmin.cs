/*
 * Reports whether the current user for a server type has admin rights.
 */
using BRIRETO.Api.Connection;
using LanguageExt;
using static LanguageExt.Prelude;
namespace BRIRETO.Api.Impl.Connection
{
    class IsAdmin : IIsAdmin
    {
        private readonly IGetCurrentUser _currentUser;

        public IsAdmin(IGetCurrentUser currentUser)
        {
            _currentUser = currentUser;
        }

        /// <summary>
        /// False both when no user is set for that server and when the user is not an admin.
        /// </summary>
        public bool Get(ServerType serverType) => _currentUser.GetCurrentUser(serverType).Where(user => user.IsAdmin).IsSome;
    }
}
