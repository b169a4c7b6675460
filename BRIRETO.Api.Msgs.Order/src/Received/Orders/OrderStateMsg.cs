using BRIRETO.Api.Values.Orders;
using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Order.Received.Orders
{

    [TopMsgTypeTag(TopMsgType.StateMessage)]
    public class OrderStateMsg : IOrderResponseMsg
    {

        /// <summary>
        /// state id
        /// </summary>
        [Tag(1)]
        public int ID;

        /// <summary>
        /// order id
        /// </summary>
        [Tag(2)]
        public int OrderID;

        /// <summary>
        /// resulting state id
        /// </summary>
        [Tag(3)]
        public OrderState NewState;

        /// <summary>
        /// human readable note
        /// </summary>
        [Tag(4)]
        public string Comments;

        /// <summary>
        /// creation time timestamp
        /// </summary>
        [Tag(5)]
        public DateTime Timestamp;
    }
}
