using BRIRETO.Api.Msgs.Orders;
using BRIRETO.Api.Values.Orders;
using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Order.Received.Orders
{

    [TopMsgTypeTag(TopMsgType.FillReport)]
    public class OrderFillMsg : IOrderResponseMsg
    {

        /// <summary>
        /// fill id
        /// </summary>
        [Tag(1)]
        public int ID;

        /// <summary>
        /// order id
        /// </summary>
        [Tag(2)]
        public int OrderID;

        /// <summary>
        /// quantity
        /// </summary>
        [Tag(3)]
        public int Quantity;

        /// <summary>
        /// price
        /// </summary>
        [Tag(4)]
        public double Price;

        /// <summary>
        /// fill type
        /// </summary>
        [Tag(5)]
        public FillType FillType;

        /// <summary>
        /// FP2: contract id
        /// </summary>
        [Tag(6)]
        public int ContractID;

        /// <summary>
        /// FP4: commission value
        /// </summary>
        [Tag(7)]
        public double Commission;

        /// <summary>
        /// FP4: currency of commission
        /// </summary>
        [Tag(8)]
        public int CommissionCurrencyID;

        /// <summary>
        /// fill comments
        /// </summary>
        [Tag(9)]
        public string Comments;

        /// <summary>
        /// is this fill number represented in all current order version
        /// </summary>
        [Tag(10)]
        public bool IsActive;

        /// <summary>
        /// optional extended data about commission origins and calculations
        /// </summary>
        [Tag(11)]
        public OrderFillExtendedDataMsg ExtData;

        /// <summary>
        /// creation time timestamp
        /// </summary>
        [Tag(12)]
        public DateTime Timestamp;
    }
}
