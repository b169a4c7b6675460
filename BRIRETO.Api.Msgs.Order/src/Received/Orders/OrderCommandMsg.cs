using BRIRETO.Api.Values.Orders;
using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Order.Received.Orders

{

    [TopMsgTypeTag(TopMsgType.OrderCommand)]
    public class OrderCommandMsg : IOrderResponseMsg
    {

        /// <summary>
        /// command id
        /// </summary>
        [Tag(1)]
        public int ID;

        /// <summary>
        /// targeted order id
        /// </summary>
        [Tag(2)]
        public int OrderID;

        /// <summary>
        /// creation time timestamp
        /// </summary>
        [Tag(3)]
        public DateTime Timestamp;

        /// <summary>
        /// command type
        /// </summary>
        [Tag(4)]
        public CommandType Type;

        /// <summary>
        /// command state
        /// </summary>
        [Tag(5)]
        public CommandState State;

        /// <summary>
        /// result comments
        /// </summary>
        [Tag(6)]
        public string ResultComments;

        /// <summary>
        /// result timestamp
        /// </summary>
        [Tag(7)]
        public DateTime ResultTimestamp;

        /// <summary>
        /// exchange order id (e.g. ICE)
        /// </summary>
        [Tag(8)]
        public string ExchangeOrderID;

        /// <summary>
        /// Application software name in case of API clients
        /// </summary>
        [Tag(9)]
        public string AppSoftware;

        [Tag(10)]
        public SubmissionType SubmissionType;

        [Tag(11)]
        public string SenderLocation;

        /// <summary>
        /// Reference arbitrary value, allowing a API client to pass arbitrary information (up to 64 bytes).
        /// In case of order modification command, this field will be the replacement of current order Tag50
        /// </summary>
        [Tag(12)]
        public string Tag50;

    }
}
