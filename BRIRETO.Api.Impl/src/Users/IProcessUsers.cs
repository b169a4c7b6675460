using System.Collections.Generic;
using BRIRETO.Api.Msgs.Order.Received.Users;
using BRIRETO.Api.Msgs.Users;
using LanguageExt;

namespace BRIRETO.Api.Impl.Users
{
    internal interface IProcessUsers
    {
        Validation<string, Unit> Process(UsersMsg msg);
        Validation<string, Unit> ProcessInit(IReadOnlyList<UserMsg> relations);
    }
}
