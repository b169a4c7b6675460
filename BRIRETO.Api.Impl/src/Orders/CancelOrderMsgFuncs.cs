/*
 * Maps a cancel Command onto the outgoing CancelOrderMsg, copying the command ID, the owning
 * order's ID, the timestamp and the state.
 */
using BRIRETO.Api.Impl.Orders.Commands;
using BRIRETO.Api.Msgs.Order.Sent.Orders;
using BRIRETO.Api.Utils;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Orders
{
    internal static class CancelOrderMsgFuncs
    {
        public static CancelOrderMsg ToCancelOrderMsg(this Command command, Option<Location> senderLocation,
            Option<Tag50> tag50)
        {
            return new CancelOrderMsg
            {
                ID = command.ID.Value,
                OrderID = command.Order.ID.Value,
                Timestamp = command.Timestamp,
                State = command.State,
                SenderLocation = senderLocation.Map(l => l.ToString()).ValueUnsafe(),
                Tag50 = tag50.Map(t => t.Value).ValueUnsafe()
            };
        }
    }
}
