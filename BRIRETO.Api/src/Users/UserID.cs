/*
 * Typed integer user identifier built on the shared ID base; Create is a factory that just calls
 * the constructor.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Users
{
    /// <summary>
    ///     Represents user id.
    /// </summary>
    public sealed class UserID: ID<UserID>
    {
        public UserID(int id): base(id)
        {
        }

        public static UserID Create(int id) => new UserID(id);
    }
}
