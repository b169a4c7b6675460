/*
 * Maps a ServerType to the order or price connection state machine and exposes both together for
 * checks that span all connections.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Impl.Connection.Machine;
using System;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Connection
{
    class GetConnectionStateMachine : IGetConnectionStateMachine
    {
        private readonly IOrderConnectionStateMachine _order;
        private readonly IPriceConnectionStateMachine _price;
        /// <summary>
        /// Both state machines are received once here, so every lookup returns the same two
        /// instances.
        /// </summary>
        public GetConnectionStateMachine(IOrderConnectionStateMachine order, IPriceConnectionStateMachine price)
        {
            _order = order;
            _price = price;
        }

        public IConnectionStateMachine Get(ServerType serverType)
        {
            switch (serverType)
            {
                case ServerType.Order:
                    return _order;
                case ServerType.Price:
                    return _price;
                default:
                    // Only Order and Price are supported; any other value throws.
                    throw new ArgumentOutOfRangeException(nameof(serverType), serverType, null);
            }
        }

        public IConnectionStateMachine Order => _order;
        public IConnectionStateMachine Price => _price;

        /// <summary>
        /// Used by callers that need to check every connection at once, such as
        /// GreekCalculationEnablement.
        /// </summary>
        public IEnumerable<IConnectionStateMachine> All => new IConnectionStateMachine[] { _order, _price };
    }
}
