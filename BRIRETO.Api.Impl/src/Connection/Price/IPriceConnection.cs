using BRIRETO.Api.Msgs.Price;

namespace BRIRETO.Api.Impl.Connection.Price
{
    internal interface IPriceConnection : IConnection<IPriceRequestMsg, IPriceResponseMsg>
    {
    }
}
