/*
 * Wires a price connection's events to session setup and message routing. When the connection
 * opens, it sends an OpenSessionMsg with protocol version "2.0". Each received message is handled
 * on the call that delivers it. While connecting, an auth challenge goes to the challenge
 * processor; while connected, it triggers an invalid-state disconnect. A ping is answered at once
 * with the client's UTC time. Any other message is queued until TakeAll drains it. Observe must
 * run before messages arrive, because the ping reply writes through the connection it stores.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Msgs.Price;
using BRIRETO.Api.Msgs.Price.Received.Connection;
using BRIRETO.Api.Msgs.Price.Sent.Connection;

namespace BRIRETO.Api.Impl.Connection.Price
{
    internal class PriceConnectionObserver : IPriceConnectionMessages, ITakeNextPriceMsg
    {
        private readonly IProcessPriceAuthChallenge _processPriceAuthChallenge;
        private readonly IPriceConnectionStateMachine _priceConnectionStateMachine;
        /// <summary>
        /// A concurrent queue lets the receive path enqueue while a consumer drains through TakeAll
        /// on another thread.
        /// </summary>
        private readonly ConcurrentQueue<IPriceResponseMsg> _incomingQueue = new ConcurrentQueue<IPriceResponseMsg>();
        private IPriceConnection _connection;

        public PriceConnectionObserver(IProcessPriceAuthChallenge processPriceAuthChallenge, IPriceConnectionStateMachine priceConnectionStateMachine)
        {
            _processPriceAuthChallenge = processPriceAuthChallenge;
            _priceConnectionStateMachine = priceConnectionStateMachine;
        }

        public void Observe(IPriceConnection connection)
        {
            connection.Opened += () => ConnectionOnOpened(connection);
            connection.MessageReceived += ProcessMsgSynchronously;
            _connection = connection;
        }

        private void ConnectionOnOpened(IPriceConnection connection)
        {
            connection.Write(new OpenSessionMsg
            {
                ProtocolVersion = "2.0"
            });
        }

        public IReadOnlyList<IPriceResponseMsg> TakeAll()
        {
            // Drains the queue fully; with nothing queued it returns an empty list.
            return DequeueAll().ToList();
        }

        private void ProcessMsgSynchronously(IPriceResponseMsg msg)
        {
            switch (msg)
            {
                case PriceAuthChallengeMsg m:
                    // A challenge in any state other than connecting or connected is ignored.
                    if (_priceConnectionStateMachine.IsConnecting)
                    {
                        _processPriceAuthChallenge.Process(m);
                    }
                    else if (_priceConnectionStateMachine.IsConnected)
                    {
                        _priceConnectionStateMachine.OnDisconnect(new InvalidStateDisconnectionContext());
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
        
        private IEnumerable<IPriceResponseMsg> DequeueAll()
        {
            // Ends at the first failed TryDequeue, when the queue is seen empty.
            while (_incomingQueue.TryDequeue(out var msg))
            {
                yield return msg;
            }
        }
    }
}
