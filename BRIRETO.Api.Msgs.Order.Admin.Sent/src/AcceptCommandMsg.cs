/*
 * Admin request to accept a command on an order, carrying the command's ID, its order, its time
 * and its kind.
 */
using System;
using BRIRETO.Api.Values.Orders;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Admin.Sent {
    [TopMsgTypeTag(AdminOrderMsgIDs.AcceptCommandMsg)]
    public class AcceptCommandMsg : IOrderRequestMsg {
        [Tag(1)]
        public int ID;
        [Tag(2)]
        public int OrderID;
        [Tag(3)]
        public DateTime Timestamp;
        [Tag(4)]
        public CommandType Type;
    }
}
