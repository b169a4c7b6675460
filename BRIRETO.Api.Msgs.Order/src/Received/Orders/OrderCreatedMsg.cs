using BRIRETO.Api.Values.Orders;
using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Order.Received.Orders

{

    [TopMsgTypeTag(TopMsgType.OrderCreated)]
    public class OrderCreatedMsg : IOrderResponseMsg
    {

        /// <summary>
        /// order id
        /// </summary>
        [Tag(1)]
        public int OrderID;

        /// <summary>
        /// contract id
        /// </summary>
        [Tag(2)]
        public int ContractID;

        /// <summary>
        /// user id
        /// </summary>
        [Tag(4)]
        public int UserID;

        /// <summary>
        /// account id
        /// </summary>
        [Tag(5)]
        public int AccountID;

        /// <summary>
        /// this order systems uses references to create posionkeepers
        /// </summary>
        [Tag(6)]
        public int RefOrderID;

        /// <summary>
        /// (optional) a child of order can be set
        /// the parent order will cancel this order if it is cancelled
        /// </summary>
        [Tag(7)]
        public int? ParentOrderID;

        /// <summary>
        /// (optional) the current oco order
        /// if empty and oco instructions are sent, it will default to the current orderid
        /// </summary>
        [Tag(8)]
        public int? OcoFirstOrderID;

        /// <summary>
        /// (optional) the root order of ab instructions
        /// </summary>
        [Tag(9)]
        public int? RootABOrderID;

        /// <summary>
        /// order side
        /// </summary>
        [Tag(10)]
        public OrderSide Side;

        /// <summary>
        /// is the position marked as short, this effects the position keepers
        /// the default position keeper will seek a position with this flag with the same order side
        /// </summary>
        [Tag(11)]
        public bool IsShort;

        /// <summary>
        /// An optional note that a trader might wish to include with the order.
        /// Not meant to be used by the matching engine
        /// </summary>
        [Tag(12)]
        public string Comments;

        /// <summary>
        /// creation time timestamp
        /// </summary>
        [Tag(13)]
        public DateTime Timestamp;
    }
}
