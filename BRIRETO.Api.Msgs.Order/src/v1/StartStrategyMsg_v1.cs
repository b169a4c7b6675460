/*
 * Has the same shape and tag numbers as StartStrategyMsg, except that the root order is a
 * CreateOrderMsg_v1 instead of a CreateSingleOrderMsg.
 */
using System;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.v1
{
    [TopMsgTypeTag(OrderMsgIDs.StartStrategyMsg_v1)]
    public class StartStrategyMsg_v1 : IOrderRequestMsg
    {
        [Tag(1)]
        public int ID;

        [Tag(2)]
        public string Type;

        [Tag(3)]
        public CreateOrderMsg_v1 RootOrder;

        [Tag(4)]
        public Msgs.Strategies.StrategyParamsMsg Params;
    }
}
