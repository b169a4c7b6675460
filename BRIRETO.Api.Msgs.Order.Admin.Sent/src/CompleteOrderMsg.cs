/*
 * Admin request to complete the order named by OrderID, with a comments string.
 */
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Admin.Sent {
    [TopMsgTypeTag(AdminOrderMsgIDs.CompleteOrderMsg)]
    public class CompleteOrderMsg : IOrderRequestMsg {
        [Tag(1)]
        public int OrderID;
        [Tag(2)]
        public string Comments;
    }
}
