using BRIRETO.Api.Connection;

namespace BRIRETO.Api.Impl.Connection.Order
{
    internal interface IOrderServerConnectionApi : IServerConnectionApi
    {
    }
}
