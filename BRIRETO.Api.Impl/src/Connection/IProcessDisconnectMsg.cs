/*
 * Handles disconnect messages from the order server and the price server, which arrive as distinct
 * message types.
 */
using BRIRETO.Api.Msgs.Order.Received.Connection;

namespace BRIRETO.Api.Impl.Connection
{
    internal interface IProcessDisconnectMsg
    {
        void ProcessOrder(DisconnectMsg msg);
        void ProcessPrice(Msgs.Price.Received.Connection.DisconnectMsg msg);
    }
}
