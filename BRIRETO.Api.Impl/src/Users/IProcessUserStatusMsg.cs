using BRIRETO.Api.Msgs.Order.Received.Users;

namespace BRIRETO.Api.Impl.Users
{
    internal interface IProcessUserStatusMsg
    {
        void Process(UserStatusMsg response);
    }
}
