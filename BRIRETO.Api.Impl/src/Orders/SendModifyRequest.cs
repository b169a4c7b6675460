/*
 * Sends a modify request for an order, building the message from a command and a version.
 */
namespace BRIRETO.Api.Impl.Orders
{
    using Contracts.Compounds;
    using LanguageExt;
    using LanguageExt.UnsafeValueAccess;
    using Messages;
    using Msgs.Order.Sent.Orders;
    using Utils;
    using Values.Orders;
    using Api.Orders;
    using Api.Orders.ExtendedData;
    using Api.Utils;
    using Impl.Orders.Commands;
    using Impl.Orders.Versions;

    internal class SendModifyRequest : ISendModifyRequest
    {
        private readonly ISendMsg _sendMsg;

        public SendModifyRequest(ISendMsg sendMsg)
        {
            _sendMsg = sendMsg;
        }

        /// <summary>
        /// For BasicTrailingOrder and RTrailingOrder, the version's trailing data is overwritten
        /// before the message is built. The reference price becomes the contract's last price and
        /// the delta is kept, or set to 0.0 if there was none. For example, delta 0.5 with a last
        /// price of 100.25 becomes (100.25, 0.5). The new data stays on the version after the call,
        /// and other order types keep their data unchanged.
        /// </summary>
        public void Send(OrderID orderID, Command cmd, Impl.Orders.Versions.Version version, Option<Location> senderLocation, Option<Tag50> tag50)
        {
            version.TrailingStopData = version.Type == OrderType.BasicTrailingOrder || 
                                       version.Type == OrderType.RTrailingOrder
                ? new TrailingStopData(
                    cmd.Order.Contract.LastPrice,
                    version.TrailingStopData.Map(trStop => trStop.Delta).IfNone(0.0))
                : version.TrailingStopData;

            // The extended data is unwrapped with ValueUnsafe, which yields null when the version
            // has no extended data.
            _sendMsg.Send(new ModifyOrderMsg
            {
                Command = cmd.ToMessage(senderLocation, tag50),
                Version = version.ToMessage(),
                OrderExtData = ToMessageFuncs.ToMessage(version).ValueUnsafe()
            });
        }
    }
}
