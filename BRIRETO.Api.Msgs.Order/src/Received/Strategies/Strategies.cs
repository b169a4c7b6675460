/*
 * Responses about strategies. StrategyLinkMsg relates an order to a strategy through their IDs,
 * and StrategyResponseMsg reports a server action on a strategy, with a stop reason and parameters
 * alongside.
 */
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Received.Strategies
{
    [TopMsgTypeTag(OrderMsgIDs.StrategyLinkMsg)]
    public class StrategyLinkMsg : IOrderResponseMsg
    {
        [Tag(1)]
        public int ID;
        [Tag(2)]
        public int StrategyID;
        [Tag(3)]
        public int OrderID;
        [Tag(4)]
        public bool IsRootOrder;
    }

    [TopMsgTypeTag(OrderMsgIDs.StrategyResponseMsg)]
    public class StrategyResponseMsg : IOrderResponseMsg
    {
        /// <summary>
        /// Action holds a ServerStrategyResponseAction value, and StopReason travels in its own
        /// field rather than inside Strategy.
        /// </summary>
        [Tag(1)]
        public Values.Strategies.ServerStrategyResponseAction Action;

        [Tag(2)]
        public Msgs.Strategies.StrategyMsg Strategy;

        [Tag(3)]
        public Values.Strategies.ServerStrategyStopReason StopReason;

        [Tag(4)]
        public int LocalID;

        [Tag(5)]
        public Msgs.Strategies.StrategyParamsMsg Params;
    }
}
