using BRIRETO.Api.Connection;

namespace BRIRETO.Api.Impl.Connection.Price
{
    internal interface IPriceServerConnectionApi : IServerConnectionApi
    {
    }
}
