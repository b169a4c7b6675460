/*
 * Hard-cancels an order by sending the text "cancel" followed by the order ID through
 * ISendServerCommand, which performs the admin check and the send. The ID appears in whatever form
 * OrderID's string conversion produces.
 */
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Msgs.Order.Sent;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Msgs.Order.Admin.Sent;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Internal.Connection;
using BRIRETO.Api.Exceptions;
using BRIRETO.Api.Msgs;

namespace BRIRETO.Api.Internal.Impl.Commands
{
    class SendHardCancelCommand : ISendHardCancelCommand
    {
        private readonly ISendServerCommand _sendServerCommand;

        public SendHardCancelCommand(ISendServerCommand sendServerCommand)
        {
            _sendServerCommand = sendServerCommand;
        }

        public void HardCancel(OrderID orderID) =>
            _sendServerCommand.Send($"cancel {orderID}");
    }
}
