/*
 * Runs one pass of connection upkeep and message dispatch for the order server, then for the price
 * server. Each pass checks the connection timeout and sends a heartbeat if one is due, drains the
 * queued server messages and passes them down the server message layer unless that server's state
 * machine is closed. Messages the API layer sends further down come back through
 * ApiLayerMsgReceived and go to the order or price processor according to their type. The price
 * pass also processes pending price events.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Impl.Connection.Order;
using BRIRETO.Api.Impl.Connection.Price;
using BRIRETO.Api.Impl.Layers;
using BRIRETO.Api.Impl.Messages.Order;
using BRIRETO.Api.Impl.Messages.Price;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs;
using BRIRETO.Api.Msgs.Order;
using BRIRETO.Api.Msgs.Price;

namespace BRIRETO.Api.Impl.Connection
{
    class ProcessApi
    {
        private readonly IConnections _connections;
        private readonly ServerMessageLayer _serverMessageLayer;
        private readonly ApiMessageLayer _apiMessageLayer;
        private readonly ITakeNextOrderMsg _takeNextOrderMsg;
        private readonly ITakeNextPriceMsg _takeNextPriceMsg;
        private readonly IProcessOrderMessage _processOrderMessage;
        private readonly IProcessPriceMessage _processPriceMessage;
        private readonly IGetConnectionStateMachine _getConnectionStateMachine;
        private readonly IProcessPriceEvents _processPriceEvents;
        private readonly IOrderConnectionStateMachine _orderConnectionStateMachine;
        private readonly IPriceConnectionStateMachine _priceConnectionStateMachine;

        public ProcessApi(IConnections connections, ServerMessageLayer serverMessageLayer, ApiMessageLayer apiMessageLayer, ITakeNextOrderMsg takeNextOrderMsg, ITakeNextPriceMsg takeNextPriceMsg, IProcessOrderMessage processOrderMessage, IProcessPriceMessage processPriceMessage, IGetConnectionStateMachine getConnectionStateMachine, IProcessPriceEvents processPriceEvents, IOrderConnectionStateMachine orderConnectionStateMachine, IPriceConnectionStateMachine priceConnectionStateMachine)
        {
            _connections = connections;
            _serverMessageLayer = serverMessageLayer;
            _apiMessageLayer = apiMessageLayer;
            _takeNextOrderMsg = takeNextOrderMsg;
            _takeNextPriceMsg = takeNextPriceMsg;
            _processOrderMessage = processOrderMessage;
            _processPriceMessage = processPriceMessage;
            _getConnectionStateMachine = getConnectionStateMachine;
            _processPriceEvents = processPriceEvents;
            _orderConnectionStateMachine = orderConnectionStateMachine;
            _priceConnectionStateMachine = priceConnectionStateMachine;
            // Subscribes once, for the life of this object; each message the API layer sends
            // downstream from now on goes to ApiLayerMsgReceived.
            _apiMessageLayer.MessageSentDownstream += ApiLayerMsgReceived;
        }

        public void Process()
        {
            // Order is always handled before price within a single pass.
            ProcessOrder();
            ProcessPrice();
        }

        void ProcessOrder()
        {
            MaintainConnection(ServerType.Order);

            // Messages are taken out even when the state machine is closed, so they are dropped
            // instead of waiting for a later pass.
            var orderResponseMsgs = _takeNextOrderMsg.TakeAll();

            if (!_orderConnectionStateMachine.IsClosed)
            {
                orderResponseMsgs.ForEach(msg => _serverMessageLayer.SendDownstream(msg));
            }
        }

        void ProcessPrice()
        {
            MaintainConnection(ServerType.Price);

            var priceResponseMsgs = _takeNextPriceMsg.TakeAll();

            if (!_priceConnectionStateMachine.IsClosed)
            {
                priceResponseMsgs.ForEach(msg => _serverMessageLayer.SendDownstream(msg));
            }

            // Runs on every pass, whether or not the price connection is closed.
            _processPriceEvents.Process();
        }

        void MaintainConnection(ServerType serverType)
        {
            // The timeout is one minute when the state machine reports connected and ten minutes
            // otherwise, as set in ApiConnection.CheckTimeout.
            _connections.Get(serverType).CheckTimeout(_getConnectionStateMachine.Get(serverType).IsConnected);
            // This comes after the timeout check, so a connection that has just been closed for
            // timeout gets no heartbeat.
            _connections.Get(serverType).WriteHeartbeat();
        }

        private void ApiLayerMsgReceived(IMsg msg)
        {
            switch (msg)
            {
                case IOrderResponseMsg orderResponseMsg:
                    _processOrderMessage.Process(orderResponseMsg);
                    break;
                case IPriceResponseMsg priceResponseMsg:
                    _processPriceMessage.Process(priceResponseMsg);
                    break;
                default:
                    // Any message that is neither an order nor a price response throws.
                    throw new NonExhaustivePatternException(msg.GetType());
            }
        }
    }
}
