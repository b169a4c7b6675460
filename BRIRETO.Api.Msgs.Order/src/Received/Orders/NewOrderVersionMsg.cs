using BRIRETO.Api.Values.Orders;
using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Order.Received.Orders
{

    [TopMsgTypeTag(TopMsgType.VersionMessage)]
    public class NewOrderVersionMsg : IOrderResponseMsg
    {

        /// <summary>
        /// version id
        /// </summary>
        [Tag(1)]
        public int ID;

        /// <summary>
        /// original order id
        /// </summary>
        [Tag(2)]
        public int OrderID;

        /// <summary>
        /// quantity
        /// </summary>
        [Tag(3)]
        public int Quantity;

        /// <summary>
        /// order type
        /// </summary>
        [Tag(4)]
        public OrderType Type;

        /// <summary>
        /// price 1 (limit,
        /// stop part of Stop-limit, 
        /// trail distance part of trailing stop 
        /// </summary>
        [Tag(5)]
        public double? Price;

        /// <summary>
        /// Price 2:
        /// Order with Stop Limit type has the following semantics:
        /// Price - stop price
        /// Price2 - limit price
        /// please note: an order can have Stop Limit instructions with empty Price2
        /// and may switch into current Stop Limit semantic when recived
        /// </summary>
        [Tag(6)]
        public double? Price2;

        /// <summary>
        /// order flags (visible, pegged, ...)
        /// </summary>
        [Tag(7)]
        public OrderFlags Flags;

        /// <summary>
        /// An optional note that a trader might wish to include with the order.
        /// Not meant to be used by the matching engine
        /// </summary>
        [Tag(8)]
        public string Comments = string.Empty;

        /// <summary>
        /// optional start time (GTD)
        /// </summary>
        [Tag(9)]
        public DateTime? Start;

        /// <summary>
        /// optional expiration time (GTD)
        /// </summary>
        [Tag(10)]
        public DateTime? End;

        /// <summary>
        /// order execution instructions
        /// </summary>
        [Tag(11)]
        public ExecInst ExecInst;

        /// <summary>
        /// price anchor enforcement
        /// </summary>
        [Tag(13)]
        public int? DeltaTicks;

        /// <summary>
        /// price2 anchor enforncement
        /// some order types do not have price2, 
        /// to deal with this only send deltaticks2 when price2 is not null
        /// </summary>
        [Tag(14)]
        public int? DeltaTicks2;

    }
}
