using System.Collections.Generic;
using BRIRETO.Api.Users;
using LanguageExt;

namespace BRIRETO.Api.Impl.Users
{
    internal interface IUserRelations
    {
        IReadOnlyList<User> Get();
        Option<User> Get(UserID id);
        Option<User> Get(string name);
        void Set(User user);
        bool ContainsKey(UserID id);
        void Clear();
    }
}
