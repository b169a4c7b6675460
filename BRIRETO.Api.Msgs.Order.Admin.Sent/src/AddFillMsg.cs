/*
 * Admin request adding a fill, with quantity, price and comments, to the order named by OrderID.
 */
using System;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Admin.Sent {
    [TopMsgTypeTag(AdminOrderMsgIDs.AddFillMsg)]
    public class AddFillMsg : IOrderRequestMsg {
        [Tag(1)]
        public int OrderID;
        [Tag(2)]
        public int Quantity;
        [Tag(3)]
        public double Price;
        [Tag(4)]
        public string Comments;
        /// <summary>
        /// If left unset, this stays default(DateTime) rather than taking the current time.
        /// </summary>
        [Tag(5)]
        public DateTime Timestamp;

    }
}
