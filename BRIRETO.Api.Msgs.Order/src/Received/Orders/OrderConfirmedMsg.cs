using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Order.Received.Orders
{

    [TopMsgTypeTag(TopMsgType.NewOrderVersionConfirmed)]
    /// <summary>
    /// creation of an original order version to nextversionid
    /// </summary>
    public class OrderConfirmedMsg : IOrderResponseMsg
    {

        /// <summary>
        /// The local Order ID to be replaced by the new one. This occurs in rare cases where API order validate order request was processed,
        /// a new order version message created, as the new order confirmed message is received
        /// client orderid is updated across the board
        /// api client must update for messages following this one
        /// typically this would happen with more than one API client sharing session peers
        /// </summary>
        [Tag(1)]
        public int ReplaceLocalID;

        /// <summary>
        /// order id
        /// </summary>
        [Tag(2)]
        public int OrderID;

        [Tag(3)]
        public int? StateID;

        [Tag(4)]
        public int? CustomCompoundContractID;

        [Tag(5)]
        public int? ParentOrderID;

        [Tag(6)]
        public int? OcoFirstOrderID;
          
        /// <summary>
        /// creation time timestamp
        /// </summary>
        [Tag(7)]
        public DateTime Timestamp;
    }
}
