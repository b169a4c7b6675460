/*
 * A message layer that writes outgoing requests to the server. Order requests go to the order
 * connection and price requests go to the price connection, each only while its connection state
 * machine reports connected; otherwise a LostConnectionException is thrown.
 */
using BRIRETO.Api.Exceptions;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Internal.Layers;
using BRIRETO.Api.Msgs;
using BRIRETO.Api.Msgs.Order;
using BRIRETO.Api.Msgs.Price;

namespace BRIRETO.Api.Impl.Layers {
    internal class ServerMessageLayer : MessageLayer {
        private readonly IConnections _connections;
        private readonly IGetConnectionStateMachine _getConnectionStateMachine;

        /// <summary>
        /// int.MaxValue sorts this layer to the upstream end of the LayerStore chain, above every
        /// lower priority.
        /// </summary>
        public override int Priority => int.MaxValue;

        public ServerMessageLayer(IConnections connections,
                                  IGetConnectionStateMachine getConnectionStateMachine) {
            _connections = connections;
            _getConnectionStateMachine = getConnectionStateMachine;
        }

        public override void SendUpstream(IMsg msg) {
            // Order requests are tested first, so a message that is both kinds goes to the order
            // server. Any other message type throws.
            if (!(msg is IOrderRequestMsg order)) {
                if (!(msg is IPriceRequestMsg price)) {
                    throw new NonExhaustivePatternException(msg.GetType());
                }
                else {
                    if (!_getConnectionStateMachine.Price.IsConnected) throw
                            new LostConnectionException("Price server not connected");
                    _connections.Price.Write(price);
                }
            }
            else {
                if (!_getConnectionStateMachine.Order.IsConnected) throw
                        new LostConnectionException("Order server not connected");
                _connections.Order.Write(order);
            }
        }
    }
}
