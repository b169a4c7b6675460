/*
 * Requests that start a strategy by sending its ID, type, a root single-order request and
 * parameters, or that stop a strategy by ID.
 */
using System;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Sent.Strategies
{
    [TopMsgTypeTag(OrderMsgIDs.StartStrategyMsg)]
    public class StartStrategyMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public int ID;

        [Tag(2)]
        public string Type;

        /// <summary>
        /// The root order reuses the full CreateSingleOrderMsg request, including its allocation
        /// block.
        /// </summary>
        [Tag(3)]
        public Order.Sent.Orders.CreateSingleOrderMsg RootOrder;

        [Tag(4)]
        public Msgs.Strategies.StrategyParamsMsg Params;
    }

    [TopMsgTypeTag(OrderMsgIDs.StopStrategyMsg)]
    public class StopStrategyMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public int ID;
    }
}
