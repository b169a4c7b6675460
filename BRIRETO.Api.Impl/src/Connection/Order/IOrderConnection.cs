using BRIRETO.Api.Msgs.Order;

namespace BRIRETO.Api.Impl.Connection.Order
{
    internal interface IOrderConnection : IConnection<IOrderRequestMsg, IOrderResponseMsg>
    {
    }
}
