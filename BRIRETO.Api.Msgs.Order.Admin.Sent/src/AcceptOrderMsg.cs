/*
 * Admin request to accept one order, identified only by OrderID.
 */
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Admin.Sent {
    [TopMsgTypeTag(AdminOrderMsgIDs.AcceptOrderMsg)]
    public class AcceptOrderMsg: IOrderRequestMsg {
        [Tag(1)]
        public int OrderID;
    }
}
