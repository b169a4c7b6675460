/*
 * Wires the client's internal parts together right after the client is constructed. Init runs in a
 * fixed order: it registers the API and server message layers, starts the continuous subscription
 * machine, subscribes the API processing step to the API advance, hooks the order and price
 * connection messages to their processors, and initializes the connection state machines with the
 * client last. Dispose ends that lifetime. It stops subscriptions, closes every connection and
 * disposes the API message layer. All collaborators come in through the constructor and are only
 * referenced here.
 */
using System;
using System.Linq;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Impl.Connection.Order;
using BRIRETO.Api.Impl.Connection.Price;
using BRIRETO.Api.Impl.Layers;
using BRIRETO.Api.Impl.Messages.Order;
using BRIRETO.Api.Impl.Messages.Price;
using BRIRETO.Api.Impl.Options;
using BRIRETO.Api.Impl.Subscriptions.Continuous;
using BRIRETO.Api.Impl.Threading;
using BRIRETO.Api.Msgs.Order;
using BRIRETO.Api.Msgs.Price;

namespace BRIRETO.Api.Impl
{
    internal class InitTalriTia : IInitTalriTia, IDisposable
    {
        private readonly ApiMessageLayer _apiMessageLayer;
        private readonly ServerMessageLayer _serverMessageLayer;
        private readonly IAddLayer _addLayer;
        private readonly IContinuousSubscriptionMachine _continuousSubscriptionMachine;
        private readonly ISubscribeToApiAdvance _subscribeToApiAdvance;
        private readonly IProcessOrderMessage _processOrderMessage;
        private readonly IProcessPriceMessage _processPriceMessage;
        private readonly IInternalOrderMsgEvent _internalOrderMsgEvent;
        private readonly IInternalPriceMsgEvent _internalPriceMsgEvent;
        private readonly ProcessApi _processApi;

        private readonly IConnections _connections;
        private readonly IObserveOrderConnectionMessages _observeOrderConnectionMessages;
        private readonly IPriceConnectionMessages _priceConnectionMessages;
        private readonly IOrderConnectionStateMachine _orderConnectionStateMachine;
        private readonly IPriceConnectionStateMachine _priceConnectionStateMachine;
        private readonly AggregateConnectionStateMachine _aggregateConnectionStateMachine;
        private readonly ClientVolatilityCalculator _clientVolatilityCalculator;
        private readonly IHandleGFApiError _handleGFApiError;

        public InitTalriTia(
            ApiMessageLayer apiMessageLayer,
            ServerMessageLayer serverMessageLayer,
            IAddLayer addLayer,
            IContinuousSubscriptionMachine continuousSubscriptionMachine,
            ISubscribeToApiAdvance subscribeToApiAdvance,
            IProcessOrderMessage processOrderMessage,
            IProcessPriceMessage processPriceMessage,
            IInternalOrderMsgEvent internalOrderMsgEvent,
            IInternalPriceMsgEvent internalPriceMsgEvent,
            ProcessApi processApi,
            IConnections connections,
            IObserveOrderConnectionMessages observeOrderConnectionMessages,
            IPriceConnectionMessages priceConnectionMessages,
            IOrderConnectionStateMachine orderConnectionStateMachine,
            IPriceConnectionStateMachine priceConnectionStateMachine,
            AggregateConnectionStateMachine aggregateConnectionStateMachine,
            ClientVolatilityCalculator clientVolatilityCalculator,
            IHandleGFApiError handleGFApiError
        )
        {
            _apiMessageLayer = apiMessageLayer;
            _serverMessageLayer = serverMessageLayer;
            _addLayer = addLayer;
            _continuousSubscriptionMachine = continuousSubscriptionMachine;
            _subscribeToApiAdvance = subscribeToApiAdvance;
            _processOrderMessage = processOrderMessage;
            _processPriceMessage = processPriceMessage;
            _internalOrderMsgEvent = internalOrderMsgEvent;
            _internalPriceMsgEvent = internalPriceMsgEvent;
            _processApi = processApi;

            _connections = connections;
            _observeOrderConnectionMessages = observeOrderConnectionMessages;
            _priceConnectionMessages = priceConnectionMessages;
            _orderConnectionStateMachine = orderConnectionStateMachine;
            _priceConnectionStateMachine = priceConnectionStateMachine;
            _aggregateConnectionStateMachine = aggregateConnectionStateMachine;
            _clientVolatilityCalculator = clientVolatilityCalculator;
            _handleGFApiError = handleGFApiError;
        }

        /// <summary>
        /// The client's constructor calls this with the client itself, after every API property is
        /// assigned. The state machines receive the client only after layers, subscriptions and
        /// message handlers are registered.
        /// </summary>
        public void Init(ITalriTia client)
        {
            RegisterLayers();
            StartSubscriptions();
            RegisterApiThreadAction();
            RegisterMessageProcessing();
            InitStateMachines(client);
        }

        /// <summary>
        /// The order and price machines get a disconnect handler. The aggregate machine is only
        /// initialized.
        /// </summary>
        private void InitStateMachines(ITalriTia client)
        {
            InitStateMachine(client, _orderConnectionStateMachine);
            InitStateMachine(client, _priceConnectionStateMachine);
            _aggregateConnectionStateMachine.Initialize(client);
        }

        /// <summary>
        /// On a Disconnected event from either the order or the price state machine, volatility
        /// calculation stops and the API message layer disconnects. The handler ignores the context
        /// argument.
        /// </summary>
        private void InitStateMachine(ITalriTia client, IConnectionStateMachine stateMachine)
        {
            stateMachine.Initialize(client);
            stateMachine.Disconnected += context =>
            {
                _clientVolatilityCalculator.Stop();
                _apiMessageLayer.Disconnect();
            };
        }

        /// <summary>
        /// The API layer is added before the server layer, matching the order in which they are
        /// passed to the layer registry.
        /// </summary>
        private void RegisterLayers()
        {
            _addLayer.Add(_apiMessageLayer);
            _addLayer.Add(_serverMessageLayer);
        }

        private void StartSubscriptions()
        {
            _continuousSubscriptionMachine.Start();
        }

        /// <summary>
        /// Each API advance runs one ProcessApi pass, and the error handler is supplied as the
        /// callback for failures of that pass.
        /// </summary>
        private void RegisterApiThreadAction()
        {
            _subscribeToApiAdvance.Subscribe(() => _processApi.Process(), _handleGFApiError.Handle);
        }

        /// <summary>
        /// Starts observing messages on the order and price connections, and routes the internal
        /// order and price message events to their matching processors.
        /// </summary>
        private void RegisterMessageProcessing()
        {
            _observeOrderConnectionMessages.Observe(_connections.Order);
            _internalOrderMsgEvent.InternalOrderMsg += _processOrderMessage.Process;

            _priceConnectionMessages.Observe(_connections.Price);
            _internalPriceMsgEvent.InternalPriceMsg += _processPriceMessage.Process;
        }

        /// <summary>
        /// Shutdown order: subscriptions stop first, then every connection is closed, and the API
        /// message layer is disposed last.
        /// </summary>
        public void Dispose()
        {
            _continuousSubscriptionMachine.Stop();

            // Every connection in the collection is closed with the reason text "Disposing".
            _connections.All.ForEach(c => { c.Close("Disposing"); });

            _apiMessageLayer.Dispose();
        }
    }
}
