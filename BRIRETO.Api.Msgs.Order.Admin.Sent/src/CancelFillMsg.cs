/*
 * Admin request to cancel a fill, naming it by ID and order and repeating its quantity, price,
 * fill type, contract and time.
 */
using System;
using BRIRETO.Api.Values.Orders;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Admin.Sent {
    [TopMsgTypeTag(AdminOrderMsgIDs.CancelFillMsg)]
    public class CancelFillMsg : IOrderRequestMsg {
        [Tag(1)]
        public int ID;
        [Tag(2)]
        public int OrderID;
        [Tag(3)]
        public int Quantity;
        [Tag(4)]
        public double Price;
        [Tag(5)]
        public FillType FillType;

        [Tag(6)]
        public int ContractID;
        [Tag(7)]
        public DateTime Timestamp;
    }
}
