/*
 * Admin request to reject a command on an order.
 */
using System;
using BRIRETO.Api.Values.Orders;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Admin.Sent {
    [TopMsgTypeTag(AdminOrderMsgIDs.RejectCommandMsg)]
    public class RejectCommandMsg : IOrderRequestMsg{
        [Tag(1)]
        public int ID;
        [Tag(2)]
        public int OrderID;
        [Tag(3)]
        public DateTime Timestamp;
        [Tag(4)]
        public CommandType Type;
        /// <summary>
        /// Tags 1 to 4 match AcceptCommandMsg's fields; State and ResultComments, at tags 5 and 6,
        /// exist only in this message.
        /// </summary>
        [Tag(5)]
        public CommandState  State;
        [Tag(6)]
        public string ResultComments;

    }
}
