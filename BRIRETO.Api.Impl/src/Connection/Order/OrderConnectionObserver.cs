/*
 * Wires an order connection's events to session setup and message routing. When the connection
 * opens, it sends an OpenSessionMsg with protocol version "6.0". Each received message is handled
 * on the call that delivers it. While connecting, an auth challenge goes to the challenge
 * processor; while connected, it forces an invalid-state disconnect. A ping is answered at once
 * with the client's UTC time. Every other message is queued until a consumer drains it with
 * TakeAll. Observe stores the connection that the ping reply uses, so it must run before any
 * message arrives.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Msgs.Order;
using BRIRETO.Api.Msgs.Order.Received.Connection;
using BRIRETO.Api.Msgs.Order.Sent.Connection;

namespace BRIRETO.Api.Impl.Connection.Order
{
    internal class OrderConnectionObserver : IObserveOrderConnectionMessages, ITakeNextOrderMsg
    {
        private readonly IProcessOrderAuthChallenge _processOrderAuthChallenge;
        private readonly IOrderConnectionStateMachine _orderConnectionStateMachine;
        /// <summary>
        /// A concurrent queue, because messages are enqueued on the receive path while TakeAll may
        /// drain them from another thread.
        /// </summary>
        private readonly ConcurrentQueue<IOrderResponseMsg> _incomingQueue = new ConcurrentQueue<IOrderResponseMsg>();
        private IOrderConnection _connection;

        public OrderConnectionObserver(IProcessOrderAuthChallenge processOrderAuthChallenge, IOrderConnectionStateMachine orderConnectionStateMachine)
        {
            _processOrderAuthChallenge = processOrderAuthChallenge;
            _orderConnectionStateMachine = orderConnectionStateMachine;
        }

        public void Observe(IOrderConnection connection)
        {
            // The lambda captures this connection, so the session message goes to the connection
            // that opened.
            connection.Opened += () => ConnectionOnOpened(connection);
            connection.MessageReceived += HandleMsgSynchronously;
            _connection = connection;
        }

        private void ConnectionOnOpened(IOrderConnection connection)
        {
            connection.Write(new OpenSessionMsg
            {
                ProtocolVersion = "6.0"
            });
        }

        private void HandleMsgSynchronously(IOrderResponseMsg msg)
        {
            switch (msg)
            {
                case OrderAuthChallengeMsg m:
                    // A challenge that arrives when the machine is neither connecting nor
                    // connected is dropped without any action.
                    if (_orderConnectionStateMachine.IsConnecting)
                    {
                        _processOrderAuthChallenge.Process(m);
                    }
                    else if (_orderConnectionStateMachine.IsConnected)
                    {
                        _orderConnectionStateMachine.OnDisconnect(new InvalidStateDisconnectionContext());
                    }
                    break;
                    
                case PingMsg _:
                    _connection.Write(new PingReplyMsg {ClientUtcNow = DateTime.UtcNow});
                    break;
                default:
                    _incomingQueue.Enqueue(msg);
                    break;
            }
        }

        public IReadOnlyList<IOrderResponseMsg> TakeAll()
        {
            // ToList runs the lazy drain to the end; an empty queue gives an empty list, and
            // messages enqueued during the drain may be included.
            return DequeueAll().ToList();
        }

        private IEnumerable<IOrderResponseMsg> DequeueAll()
        {
            // Stops at the first failed TryDequeue, that is, as soon as the queue is seen empty.
            while (_incomingQueue.TryDequeue(out var msg))
            {
                yield return msg;
            }
        }
    }
}
